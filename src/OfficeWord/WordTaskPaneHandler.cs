/*
 * Word task pane actions. Paste puts the clipboard into the active window's selection. Inserting a
 * picture uses it as the fill of the selected shapes when the toolbar option asks for that and
 * shapes are selected; otherwise it adds the picture as a new inline shape and selects it.
 */
using System.Linq;
using System.Windows;
using Microsoft.Office.Interop.Word;
using galvato.MicrosoftOfficeAddin.OfficeShared;

namespace galvato.MicrosoftOfficeAddin.OfficeWord
{
    public class WordTaskPaneHandler : OfficeTaskPaneHandler
    {
        #region Constructors

        public WordTaskPaneHandler(OfficeAddin officeAddin)
            : base(officeAddin)
        {
        }

        #endregion

        #region Methods

        #region Public

        #region Overrides

        public override bool PasteData(string format)
        {
            // Without an active window, nothing is pasted and false is returned.
            if (OfficeAddin.WordDispatcher.ActiveWindow != null)
            {
                OfficeAddin.WordDispatcher.ActiveWindow.Selection.Paste();

                return true;
            }

            return false;
        }

        #endregion

        #endregion

        #region Protected

        #region Overrides

        protected override bool InsertPicture(string fileName, float width, float height)
        {
            // The && means the fill is tried only when the option is on; if the option is off or
            // the fill reports no selected shape, the code falls through to an inline insertion.
            if (OfficeAddin.DynamicToolbar.Options.WordInsertPictureFillSelectedShape && InsertPictureFillSelectedShape(fileName))
            {
                return true;
            }

            // This path always reports success, and the new inline shape becomes the selection.
            OfficeAddin.WordDispatcher.InsertInlineShape(fileName, width, height, true).Select();

            return true;
        }

        #endregion

        #endregion

        #region Private

        /// <summary>
        /// Fills the selected shapes with the picture; false when no shape is selected.
        /// </summary>
        private bool InsertPictureFillSelectedShape(string fileName)
        {
            var selection = OfficeAddin.WordDispatcher.ActiveWindow?.Selection;
            // The null-conditional leaves selection null when there is no window; returning false
            // then sends the caller to the inline insertion.
            if (selection == null || selection.ShapeRange.Count == 0)
            {
                return false;
            }

            // Every selected shape gets the same picture file as its fill.
            foreach (Shape shape in selection.ShapeRange)
            {
                shape.Fill.UserPicture(fileName);
            }

            return true;
        }

        #endregion

        #endregion
    }
}
