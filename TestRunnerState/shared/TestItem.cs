namespace TestRunnerState.shared
{
    /// <summary>
    /// One test of the run, as the window's test list shows it.
    /// </summary>
    public class TestItem
    {
        public string name { get; set; }
        public ETestStatus status { get; set; }
    }
}
