using System;
using System.IO;
using System.Runtime.InteropServices;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.Configurable;

namespace galvato.MicrosoftOfficeAddin.Services
{
    [ComVisible(true)]
    [OfficeAddinService("Library")]
    public class LibraryService : OfficeAddinServiceBase
    {
        /// <summary>
        /// Opens the library of the toolbar's library action and waits for the content the user
        /// picks there: the page hands it to the script layer's CustomHandler as the stored result,
        /// which is written to fileName (a new temporary file when empty). Cancel when the action
        /// is no library action or nothing was picked.
        /// </summary>
        public ServiceActionResult DownloadContent(string libraryAction, ref string fileName, out string contentType)
        {
            contentType = null;
            if (!(OfficeAddin.DynamicToolbar.GetAction(libraryAction) is LibraryAction action))
            {
                return ServiceActionResult.Cancel;
            }

            string customHandler = action.CustomHandler;
            OfficeAddin.StoredLibraryResult = null;
            action.CustomHandler = LibraryAction.StoreResult;
            try
            {
                OfficeAddin.DynamicToolbar.ExecuteActionValue(libraryAction);
            }
            finally
            {
                action.CustomHandler = customHandler;
            }

            LibraryResult result = OfficeAddin.StoredLibraryResult;
            OfficeAddin.StoredLibraryResult = null;
            if (result == null)
            {
                return ServiceActionResult.Cancel;
            }

            if (string.IsNullOrEmpty(fileName))
            {
                // "image/png" gives ".png", "image/svg+xml" gives ".svg".
                string subType = result.ContentType?.Substring(result.ContentType.IndexOf('/') + 1).Split('+')[0];
                fileName = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + (string.IsNullOrEmpty(subType) ? string.Empty : "." + subType));
            }

            File.WriteAllBytes(fileName, result.Data);
            contentType = result.ContentType;
            return ServiceActionResult.OK;
        }
    }
}
