using System;
using System.IO;
using galvato.DocumentBuilder.MicrosoftOfficeAddin.OfficeShared;
using galvato.MicrosoftOfficeAddin.DocumentBuilderApi;
using galvato.MicrosoftOfficeAddin.OfficeShared;
using Word = Microsoft.Office.Interop.Word;

namespace galvato.MicrosoftOfficeAddin.SmartParts
{
    /// <summary>
    /// The task pane's smart part jobs (pieces of Word content kept in the server's smart
    /// libraries, one per culture): create one from the active document, open one for editing,
    /// save a document back into one, and delete one of its cultures.
    /// </summary>
    public class SmartPartsClient
    {
        #region Fields

        private readonly OfficeAddin _officeAddin;

        #endregion Fields

        #region Constructors

        public SmartPartsClient(OfficeAddin officeAddin)
        {
            _officeAddin = officeAddin;
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// The smart part created or opened for editing last.
        /// </summary>
        public string ActiveSmartPartPath { get; private set; }

        #endregion Properties

        #region Methods

        /// <summary>
        /// The new smart part, named after the active document, holds that document's content.
        /// </summary>
        public void CreateSmartPart(string targetSmartLibraryPath)
        {
            string path = _officeAddin.PresentationLayer.CreateSmartPart(new CreateSmartPartOptions
            {
                Name = _officeAddin.WordDispatcher.GetDocumentName(),
                TargetLibraryName = targetSmartLibraryPath,
                FileData = Convert.FromBase64String(_officeAddin.WordDispatcher.GetActiveDocumentAsBase64(ExportFormat.Office)),
                FileFormat = FileFormat.Docx
            });
            if (path != null)
            {
                ActiveSmartPartPath = path;
            }
        }

        public void DeleteSmartPartLanguage(string path, string culture)
        {
            _officeAddin.PresentationLayer.DeleteSmartPartLanguage(new EditSmartPartOptions(path) { Culture = culture });
        }

        /// <summary>
        /// Opens the smart part's content in the culture (empty for its default) as a document.
        /// </summary>
        public void EditSmartPart(string path, string culture)
        {
            FileInformation file = _officeAddin.PresentationLayer.EditSmartPart(new EditSmartPartOptions(path) { Culture = culture });
            if (file == null)
            {
                return;
            }

            // A copy of its own, as the page's documents get, so saving it leaves the cached file be.
            file.Hash = $"{file.Hash}_{Guid.NewGuid():n}";
            _officeAddin.WordDispatcher.OpenDocument(file);
            ActiveSmartPartPath = path;
        }

        /// <summary>
        /// Saves the document and stores its file as the smart part's content in the culture.
        /// </summary>
        public bool SaveSmartPart(string path, string culture, Word._Document document)
        {
            document.Save();
            Enum.TryParse(Path.GetExtension(document.FullName).TrimStart('.'), true, out FileFormat fileFormat);
            return _officeAddin.PresentationLayer.SaveSmartPart(new SaveSmartPartOptions
            {
                Path = path,
                Culture = culture,
                FileData = FileHelper.GetContent(document.FullName),
                FileFormat = fileFormat
            });
        }

        #endregion Methods
    }
}
