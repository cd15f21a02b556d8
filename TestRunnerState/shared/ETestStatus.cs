namespace TestRunnerState.shared
{
    /// <summary>
    /// The state of one test: not run yet, waiting for its result, passed or failed.
    /// </summary>
    public enum ETestStatus
    {
        NONE,
        WAIT,
        SUCCESS,
        FAIL
    }
}
