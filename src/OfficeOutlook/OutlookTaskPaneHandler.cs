/*
 * Adapts the shared task pane handler to Outlook. Content can be inserted only while an explorer
 * window exists, and the pane shows only for unsent mail in an inspector. Pasting and picture
 * insertion go through the active inspector's Word editor, and pictures keep their aspect ratio
 * when only one size is given.
 */
using Microsoft.Office.Interop.Outlook;
using galvato.MicrosoftOfficeAddin.OfficeShared;
using Microsoft.Office.Core;

namespace galvato.MicrosoftOfficeAddin.OfficeOutlook
{
    public class OutlookTaskPaneHandler : OfficeTaskPaneHandler
    {
        public OutlookTaskPaneHandler(OfficeAddin officeAddin) : base(officeAddin)
        {
        }

        public override bool BeforeInsertContent(OMLibraryContentType contentType)
        {
            return OfficeAddin.OutlookApplication.ActiveExplorer() != null;
        }

        /// <summary>
        /// Uses the given inspector or falls back to the active one, which the finally block
        /// releases because this method fetched that COM object itself.
        /// </summary>
        public override bool GetTaskPaneVisible(object target)
        {
            var inspector = target as Inspector;
            bool cleanUp = false;

            try
            {
                if (inspector == null)
                {
                    inspector = OfficeAddin.OutlookApplication.ActiveInspector();
                    cleanUp = true;
                }

                if (inspector == null)
                    return false;

                if (inspector.CurrentItem is MailItem mailItem)
                {
                    return mailItem.Sent == false;
                }

                return false;
            }
            finally
            {
                if (cleanUp)
                    inspector.TryReleaseComObject();
            }
        }


        public override bool PasteData(string format)
        {
            OfficeAddin.OutlookApplication.ActiveInspector().WordEditor.Windows[1].Selection.Paste();
            return true;
        }

        protected override bool InsertPicture(string fileName, float width, float height)
        {
            dynamic inlineShape = OfficeAddin.OutlookApplication.ActiveInspector().WordEditor.InlineShapes.AddPicture(fileName, false, true);
            {
                inlineShape.LockAspectRatio = MsoTriState.msoTrue;

                // A size of zero or less becomes -1, which means that dimension keeps the
                // picture's own size.
                width = width <= 0 ? -1 : width;
                height = height <= 0 ? -1 : height;

                // When exactly one size is given, the other is scaled from the picture's size; for
                // example, width 200 on a 400x300 picture gives height 200/400*300 = 150.
                if ((MsoTriState)inlineShape.LockAspectRatio == MsoTriState.msoTrue && (height < 0) ^ (width < 0))
                {
                    if (height < 0)
                        height = width / inlineShape.Width * inlineShape.Height;
                    else
                        width = height / inlineShape.Height * inlineShape.Width;
                }

                if (height > -1)
                    inlineShape.Height = height;

                if (width > -1)
                    inlineShape.Width = width;

                inlineShape.Select();
            }

            return true;
        }
    }
}
