namespace Sage.PL.Common.Metadata.API.DTO
{
    /// <summary>A message of a data operation, bound to the data field it concerns.</summary>
    public class DataFieldMessage
    {
        public DataFieldMessage()
        {
        }

        public DataFieldMessage(string message, string xPath, MessageSeverity severity)
        {
            Message = message;
            XPath = xPath;
            Severity = severity;
        }

        public string Message { get; set; }

        public string XPath { get; set; }

        public MessageSeverity Severity { get; set; }

        public override string ToString()
        {
            return Message;
        }
    }
}
