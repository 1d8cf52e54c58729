/*
 * Lets the user pick any other registered toolbar action, run it with a chosen pressed flag, and
 * see its result and run time. Execute fills an ExecuteActionForm from the three fields and opens
 * it as a modal dialog. On OK it copies the choices back into the fields, times the
 * ExecuteActionValue call with a Stopwatch and, if asked, shows the result in a message box.
 * Because the fields persist on this instance, the next run of this action opens the form
 * prefilled with the last confirmed choices.
 */
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.Base;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Attributes;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Enums;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Interfaces;
using galvato.MicrosoftOfficeAddin.Forms;

namespace galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.System.DynamicToolbar
{
		[ExecuteOnly]
    public class DynamicToolbarExecuteActionAction : Action, ISystemAction, IAction, IDefaultImage
    {
        /// <summary>
        /// Last confirmed action id; null until the dialog has been confirmed once.
        /// </summary>
        private string _actionId;
        private bool _actionPressed = true;
        private bool _showActionResult = true;

        public DynamicToolbarExecuteActionAction()
            : base("System.DynamicToolbar.ExecuteAction")
        {
        }

        public SystemActionType ActionType
        {
            get { return SystemActionType.DynamicToolbarExecuteAction; }
        }

        public string DefaultImage
        {
            get { return "galvato"; }
        }

        public override ActionCacheLevel CacheLevel
        {
            get { return ActionCacheLevel.None; }
        }

        public override bool Execute(bool pressed)
        {
            // The list leaves out this action's own Id, so the dialog cannot select itself and
            // open a nested copy of the same dialog.
            using (var executeActionForm = new ExecuteActionForm(OfficeAddin.Instance.DynamicToolbar.GetRegisteredActions()
                .Where(a => a != Id)))
            {
                executeActionForm.ActionId = _actionId;
                executeActionForm.ActionPressed = _actionPressed;
                executeActionForm.ShowActionResult = _showActionResult;

                // On Cancel the fields keep their previous values and nothing runs, but Execute
                // still returns true.
                if (executeActionForm.ShowDialog() == DialogResult.OK)
                {
                    _actionId = executeActionForm.ActionId;
                    _actionPressed = executeActionForm.ActionPressed;
                    _showActionResult = executeActionForm.ShowActionResult;

                    // Only the ExecuteActionValue call is timed, not the dialog, so a 12 ms action
                    // shows "Executed in 12ms".
                    var stopwatch = Stopwatch.StartNew();
                    var result = OfficeAddin.Instance.DynamicToolbar.ExecuteActionValue(_actionId, _actionPressed);
                    stopwatch.Stop();

                    if (_showActionResult)
                    {
                        MessageBox.Show(string.Format("{0} = {1}\n\nExecuted in {2}ms",
                            executeActionForm.ActionId, result, stopwatch.ElapsedMilliseconds), "galvato",
                            MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    }
                }
            }

            return true;
        }
    }
}
