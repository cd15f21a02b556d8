namespace TestRunnerState.shared
{
    /// <summary>
    /// One entry of the opened document's info list.
    /// </summary>
    public class DocumentItem
    {
        public string name { get; set; }
        public string value { get; set; }
    }
}
