/*
 * Lets the user choose a registered toolbar action in a dialog, runs it with a chosen pressed
 * state, and can report its result and timing. The four fields hold the last dialog choices, so
 * each later run on the same instance opens the form pre-filled with them. They are written back
 * only when the dialog ends with OK. Cancelling runs nothing and changes nothing, yet Execute
 * still returns true.
 */
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;

using galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.Base;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Attributes;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Enums;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Interfaces;

namespace galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.BuiltIn.DynamicToolbar
{
    [ExecuteOnly]
    public class DynamicToolbarExecuteActionAction : Action, ISystemAction, IDefaultImage
    {
        #region Constructors

        public DynamicToolbarExecuteActionAction()
            : base("System.DynamicToolbar.ExecuteAction")
        {
        }

        #endregion Constructors

        #region Fields

        /// <summary>
        /// Id of the last chosen action; null until the first confirmed dialog.
        /// </summary>
        private string _actionId;
        private string _actionFilter;
        /// <summary>
        /// Pressed state passed to the chosen action; starts true and then keeps the last choice.
        /// </summary>
        private bool _actionPressed = true;
        private bool _showActionResult = true;

        #endregion Fields

        #region Properties

        public SystemActionType ActionType
        {
            get { return SystemActionType.DynamicToolbarExecuteAction; }
        }

        public override ActionCacheLevel CacheLevel
        {
            get { return ActionCacheLevel.None; }
        }

        public string DefaultImage
        {
            get { return "galvato"; }
        }

        #endregion Properties

        #region Methods

        public override bool Execute(bool pressed)
        {
            // The list excludes this action's own Id, so the dialog cannot pick itself and open a
            // second copy of the same dialog from inside it.
            using (var form = new galvato.MicrosoftOfficeAddin.Forms.ExecuteActionForm(OfficeAddin.Instance.DynamicToolbar.GetRegisteredActions().Where(a=>a!=Id)))
            {
                form.ActionId = _actionId;
                form.ActionFilter = _actionFilter;
                form.ActionPressed = _actionPressed;
                form.ShowActionResult = _showActionResult;
                if (form.ShowDialog() == DialogResult.OK)
                {
                    _actionId = form.ActionId;
                    _actionFilter = form.ActionFilter;
                    _actionPressed = form.ActionPressed;
                    _showActionResult = form.ShowActionResult;

                    // The stopwatch covers only the ExecuteActionValue call, not the time spent in
                    // the dialog.
                    Stopwatch stopwatch = Stopwatch.StartNew();
                    bool result = OfficeAddin.Instance.DynamicToolbar.ExecuteActionValue(_actionId, _actionPressed);
                    stopwatch.Stop();

                    if (_showActionResult)
                    {
                        // Produces text such as "Some.Action.Id = True", a blank line, then
                        // "Executed in 12ms".
                        MessageBox.Show(string.Format("{0} = {1}\n\nExecuted in {2}ms", form.ActionId, result, stopwatch.ElapsedMilliseconds), "galvato", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    }
                }
            }

            return true;
        }

        #endregion Methods
    }
}
