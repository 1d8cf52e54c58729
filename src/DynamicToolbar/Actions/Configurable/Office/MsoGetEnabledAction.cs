/*
 * Three read-only queries on a built-in Office control named by its Mso id: whether it is enabled,
 * whether it is pressed and whether it is visible. Each passes Name to the matching CommandBars
 * method and returns the answer. A missing CommandBars object or a failing call falls back to
 * false through the base Execute.
 */
namespace galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.Configurable.Office
{
    using galvato.MicrosoftOfficeAddin.DynamicToolbar.Enums;
    using Microsoft.Office.Core;

    public class MsoGetEnabledAction : MsoAction
    {
        public MsoGetEnabledAction(string id) : base(id) { }

        /// <summary>
        /// All three queries use Run as their default cache level, while the executing action uses
        /// None.
        /// </summary>
        protected override ActionCacheLevel DefaultCacheLevel => ActionCacheLevel.Run;

        protected override bool ExecuteMsoAction(CommandBars commandBars)
        {
            return commandBars.GetEnabledMso(Name);
        }
    }

    public class MsoGetPressedAction : MsoAction
    {
        public MsoGetPressedAction(string id) : base(id) { }

        protected override ActionCacheLevel DefaultCacheLevel => ActionCacheLevel.Run;

        protected override bool ExecuteMsoAction(CommandBars commandBars)
        {
            return commandBars.GetPressedMso(Name);
        }
    }

    public class MsoGetVisibleAction : MsoAction
    {
        public MsoGetVisibleAction(string id) : base(id) { }

        protected override ActionCacheLevel DefaultCacheLevel => ActionCacheLevel.Run;

        protected override bool ExecuteMsoAction(CommandBars commandBars)
        {
            return commandBars.GetVisibleMso(Name);
        }
    }
}
