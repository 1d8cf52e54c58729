namespace galvato.MicrosoftOfficeAddin.OfficeShared
{
    /// <summary>
    /// A dispatcher whose host keeps its content in document files (Word, Excel, PowerPoint).
    /// </summary>
    public interface IDocumentBasedDispatcher
    {
        /// <summary>
        /// The active document's file in the given format, as base64.
        /// </summary>
        string GetActiveDocumentAsBase64(ExportFormat exportFormat);

        string GetActiveDocumentFileName();

        string GetActiveDocumentFilePath();

        bool IsActiveDocumentSaved();
    }
}
