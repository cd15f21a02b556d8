using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace TestRunnerState.shared
{
    /// <summary>
    /// The state of a test run that the plug-in sends. One pipe message is one TesterStateData
    /// as XmlSerializer writes it. A state without a document or without tests keeps the empty
    /// DocumentInfo and list, so the window never reads null.
    /// </summary>
    public class TesterStateData
    {
        public string connectedAppName { get; set; }
        public DocumentInfo openedDocumentInfo { get; set; } = new DocumentInfo();
        public List<TestItem> tests { get; set; } = new List<TestItem>();
        public int numberOfDoneTests { get; set; }

        /// <summary>
        /// Reads one message. A malformed message throws InvalidOperationException.
        /// </summary>
        public static TesterStateData ParseMessage(string message)
        {
            using (StringReader reader = new StringReader(message))
            {
                return (TesterStateData)serializer.Deserialize(reader);
            }
        }

        private static readonly XmlSerializer serializer = new XmlSerializer(typeof(TesterStateData));
    }
}
