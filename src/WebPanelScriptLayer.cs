/*
 * Script-facing layer for the add-in task pane, exposed to COM so the page can drive smart-part
 * operations. Each call delegates to the presentation layer or its smart-part service, passing the
 * active document where content must be saved. View refreshes go back to the page by invoking an
 * UpdateView method on the window site, if it has one.
 */
using System.Windows.Forms;
using Microsoft.Office.Interop.Word;
using Document = Microsoft.Office.Interop.Word.Document;
using Application = Microsoft.Office.Interop.Word.Application;

namespace galvato.MicrosoftOfficeAddin
{
    [System.Runtime.InteropServices.ComVisible(true)]
    public class WebPanelScriptLayer : ScriptLayerBase
    {
        protected readonly OfficeAddinTaskPane _taskPane;
        public WebPanelScriptLayer(PresentationLayer presentationLayer, OfficeAddinTaskPane taskPane) : base (presentationLayer)
        {
            _taskPane = taskPane;
        }

        protected override OfficeAddinTaskPane GetTaskPane()
        {
            return _taskPane;
        }

        public string SessionToken
        {
            get { return PresentationLayer.ServiceLayer.SessionToken; }
            set { PresentationLayer.ServiceLayer.SessionToken = value; }
        }       
        public void CreateSmartPart(string targetSmartLibraryPath)
        {
            PresentationLayer.OfficeAddin.SmartParts.CreateSmartPart(targetSmartLibraryPath);
        }        
        public void EditSmartPart(string path, string culture = "")
        {
            // A null or empty path falls back to the currently active smart part.
            if (string.IsNullOrEmpty(path))
                path = PresentationLayer.OfficeAddin.SmartParts.ActiveSmartPartPath;

            PresentationLayer.OfficeAddin.SmartParts.EditSmartPart(path, culture);
            // Refreshes the page for the active smart part once the edit has been opened.
            UpdateView();
        }
        public bool SaveSmartPart(string path, string culture = "", bool close = false)
        {
            var result = PresentationLayer.OfficeAddin.SmartParts.SaveSmartPart(path, culture, GetActiveDocument());
            // The document is closed whether or not the save succeeded, and the save result is
            // still returned.
            if (close)
                closeDocument();
            return result;
        }
        public void DeleteSmartPartLanguage(string path, string culture)
        {
            PresentationLayer.OfficeAddin.SmartParts.DeleteSmartPartLanguage(path, culture);
        }


        public bool Delete(string path)
        {
            // Reports only the success flag of the presentation layer's delete result.
            return PresentationLayer.Delete(path).IsSuccess;
        }
        public override void TriggerConnectionError()
        {
            PresentationLayer.Reauthenticate();
        } 
        public bool Rename(string path)
        {
           return PresentationLayer.ShowRenameDialog(path);
        } 
        
        public bool Saved
        {
            get
            {
                var doc = GetActiveDocument();
                // With no active document there is nothing unsaved, so this reports true; the
                // setter likewise does nothing in that case.
                return doc == null || doc.Saved;
            }
            set
            {
                var doc = GetActiveDocument();
                if (doc != null)
                    doc.Saved = value;
            }
        }
        public void UpdateView()
        {
            UpdateView(PresentationLayer.OfficeAddin.SmartParts.ActiveSmartPartPath);
        }
        public void UpdateView(string path)
        {
            var updateView = GetSiteMethod("UpdateView");
            // Sites without an UpdateView method are silently skipped.
            if (updateView != null)
                updateView.Invoke(WindowSite, new object[]{path});
        }
        
    }
}
