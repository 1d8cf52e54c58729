namespace galvato.MicrosoftOfficeAddin.OfficeWord
{
    /// <summary>
    /// Describes dynamic content: the server sends it as JSON with the content, and the content
    /// control that holds the content keeps it in a document variable.
    /// </summary>
    public class DynamicContentInformation
    {
        public string ContentId { get; set; }

        public string DocumentId { get; set; }

        public bool InsertParagraphAfter { get; set; }

        public bool InsertParagraphBefore { get; set; }

        public bool LockContentControl { get; set; }

        public bool LockContents { get; set; }

        public string Title { get; set; }
    }
}
