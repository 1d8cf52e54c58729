/*
 * Acts as an if/else over configured actions: it runs a condition action, then exactly one of the
 * true or false actions. The result is either the condition's value or the chosen branch's value.
 * All three action ids come from settings as Execute-type actions.
 */
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.Base;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Enums;

namespace galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.Configurable
{
    public class ConditionalAction : ConfigurableAction
    {
        #region Constructors

        public ConditionalAction(string id)
            : base(id)
        {
        }

        #endregion Constructors

        #region Properties

        public string ConditionAction { get; set; }
        public string FalseAction { get; set; }
        public string TrueAction { get; set; }
        public bool ReturnConditionResult { get; set; }

        protected override ActionCacheLevel DefaultCacheLevel
        {
            get { return ActionCacheLevel.None; }
        }

        #endregion Properties

        #region Methods

        public override bool Execute(bool pressed)
        {
            bool conditionResult = OfficeAddin.Instance.DynamicToolbar.ExecuteActionValue(ConditionAction);
            // The branch runs even when ReturnConditionResult is set, so its side effects always
            // happen.
            bool result = conditionResult
                              ? OfficeAddin.Instance.DynamicToolbar.ExecuteActionValue(TrueAction)
                              : OfficeAddin.Instance.DynamicToolbar.ExecuteActionValue(FalseAction);
            // Example: the condition gives true and TrueAction gives false. The result is true
            // with ReturnConditionResult set and false without it.
            return ReturnConditionResult ? conditionResult : result;
        }

        protected override void LoadSettings(XmlSettingsReader settings)
        {
            ConditionAction = settings.GetActionSetting("conditionaction", ActionType.Execute, false);
            FalseAction = settings.GetActionSetting("falseaction", ActionType.Execute, false);
            TrueAction = settings.GetActionSetting("trueaction", ActionType.Execute, false);
            ReturnConditionResult = settings.GetBoolSetting("returnconditionresult", ReturnConditionResult);
        }

        #endregion Methods
    }
}
