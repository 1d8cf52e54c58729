/*
 * Inserts a formatted field placeholder after the text selection in PowerPoint's active window. It
 * returns false when there is no window or the selection is not text.
 */
using System;
using Microsoft.Office.Interop.PowerPoint;
using galvato.MicrosoftOfficeAddin.OfficeShared;
using Serilog;

namespace galvato.MicrosoftOfficeAddin.OfficePowerPoint
{
    public class PowerPointTextFieldHandler : TextFieldHandler
    {
        ///<inheritdoc/>
        public override bool InsertField(string fieldName)
        {            
            var dispatcher = OfficeAddin.Instance.PowerPointDispatcher;
            dispatcher.SetWorkDocument();

            // The && short-circuit keeps Selection from being read when there is no active window.
            if (dispatcher.HasActiveWindow() && dispatcher.ActiveWindow.Selection.Type == PpSelectionType.ppSelectionText)
            {
                dispatcher.ActiveWindow.Selection.TextRange.InsertAfter(TextFieldReplacer.FormatField(fieldName));
                return true;
            }

            return false;
        }       
    }
}
