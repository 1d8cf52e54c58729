/*
 * Runs a built-in Office control by its Mso name, but only when the host reports that control as
 * enabled, and returns whether it ran. It also supplies a companion action that answers the
 * Enabled state for the same control.
 */
namespace galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.Configurable.Office
{
    using System.Collections.Generic;
    using galvato.MicrosoftOfficeAddin.DynamicToolbar.Attributes;
    using galvato.MicrosoftOfficeAddin.DynamicToolbar.Enums;
    using galvato.MicrosoftOfficeAddin.DynamicToolbar.Interfaces;
    using Microsoft.Office.Core;

    [ExecuteOnly]
    public class MsoExecuteAction : MsoAction, IDynamicActions
    {
        public MsoExecuteAction(string id) : base(id) { }

        protected override ActionCacheLevel DefaultCacheLevel => ActionCacheLevel.None;

        public IEnumerable<IAction> CreateDynamicActions()
        {
            // The companion's id is derived from this Id with ActionType.Enabled. Name is copied
            // when the companion is created, so a later change to this Name does not reach it.
            return new[]
            {
                new MsoGetEnabledAction(DynamicAction.FormatActionId(Id, ActionType.Enabled)) { Name = this.Name }
            };
        }

        protected override bool ExecuteMsoAction(CommandBars commandBars)
        {
            // A disabled control is not run, and the action returns false.
            if (commandBars.GetEnabledMso(Name))
            {
                commandBars.ExecuteMso(Name);
                return true;
            }

            return false;
        }
    }
}
