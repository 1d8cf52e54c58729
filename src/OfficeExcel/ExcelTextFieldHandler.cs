/*
 * Writes a formatted field placeholder into the active cell of the Excel work document, declining
 * when no window is active or a cell is being edited.
 */
using galvato.MicrosoftOfficeAddin.OfficeShared;

namespace galvato.MicrosoftOfficeAddin.OfficeExcel
{
    public class ExcelTextFieldHandler : TextFieldHandler
    {
        public override bool InsertField(string fieldName)
        {
            var dispatcher = OfficeAddin.Instance.ExcelDispatcher;
            // Called before the checks below, which then read the dispatcher's state.
            dispatcher.SetWorkDocument();
            // Edit mode is excluded because Excel rejects object-model writes while a cell is
            // being edited.
            if (dispatcher.HasActiveWindow() && !dispatcher.IsEditMode())
            {
                dispatcher.ActiveWindow.ActiveCell.Value = TextFieldReplacer.FormatField(fieldName);
                return true;
            }
            else
            {
                return false;
            }
        }
    }
}
