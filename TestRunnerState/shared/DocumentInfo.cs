using System.Collections.Generic;

namespace TestRunnerState.shared
{
    /// <summary>
    /// The document opened in the host application.
    /// </summary>
    public class DocumentInfo
    {
        public string documentPathname { get; set; }
        public string documentName { get; set; }
        public List<DocumentItem> documentItems { get; set; } = new List<DocumentItem>();
    }
}
