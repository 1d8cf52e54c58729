/*
 * Works as a switch over configured actions: each case pairs a condition action with an action to
 * run. The first case whose condition is true runs its action, and that result is returned. If no
 * case matches, the optional default action runs; with no default, the result is false. Cases are
 * rebuilt from the settings' case child elements on every load.
 */
using System.Collections.Generic;
using System.Linq;

using galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.Base;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Enums;

namespace galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.Configurable
{
    public class SelectAction : ConfigurableAction
    {
        #region Structs

        /// <summary>
        /// Immutable pair of action ids for one case; it is filled only by LoadSettings.
        /// </summary>
        private struct CaseActionSettings
        {
            #region Constructors

            public CaseActionSettings(string conditionAction, string executeAction)
                : this()
            {
                ConditionAction = conditionAction;
                ExecuteAction = executeAction;
            }

            #endregion Constructors

            #region Properties

            public string ConditionAction { get; }
            public string ExecuteAction { get; }

            #endregion Properties
        }

        #endregion Structs

        #region Constructors

        public SelectAction(string id)
            : base(id)
        {
        }

        #endregion Constructors

        #region Fields

        /// <summary>
        /// Cases are kept in document order, and that order sets evaluation priority.
        /// </summary>
        private readonly List<CaseActionSettings> _caseActions = new List<CaseActionSettings>();

        #endregion Fields

        #region Properties

        public string DefaultAction { get; private set; }

        protected override ActionCacheLevel DefaultCacheLevel
        {
            get { return ActionCacheLevel.None; }
        }

        #endregion Properties

        #region Methods

        public override bool Execute(bool pressed)
        {
            // Example: with cases A→X and B→Y, if A gives false and B gives true, Y runs and its
            // result is returned. X never runs, and no later condition is checked.
            foreach (CaseActionSettings caseAction in _caseActions)
            {
                if (OfficeAddin.Instance.DynamicToolbar.ExecuteActionValue(caseAction.ConditionAction))
                {
                    return OfficeAddin.Instance.DynamicToolbar.ExecuteActionValue(caseAction.ExecuteAction);
                }
            }

            // A blank DefaultAction makes a no-match evaluation return false without running
            // anything.
            if (string.IsNullOrWhiteSpace(DefaultAction))
            {
                return false;
            }

            return OfficeAddin.Instance.DynamicToolbar.ExecuteActionValue(DefaultAction);
        }

        protected override void LoadSettings(XmlSettingsReader settings)
        {
            DefaultAction = settings.GetActionSetting("defaultaction", ActionType.Execute, false);

            // Clearing first keeps a repeated load from appending duplicate cases.
            _caseActions.Clear();

            // Only case elements that carry both attributes are selected; others are skipped
            // without error.
            var caseElements = settings.SettingsElement.SelectNodes("case[@conditionaction and @executeaction]");
            if (caseElements == null)
            {
                return;
            }

            foreach (var caseElement in caseElements.OfType<System.Xml.XmlElement>())
            {
                // Each case is read with its own reader over that element, sharing the parent's
                // culture.
                var caseSettings = new XmlSettingsReader(caseElement, settings.Culture);
                // Conditions resolve as Enabled-type actions, while the actions they trigger
                // resolve as Execute-type.
                string conditionAction = caseSettings.GetActionSetting("conditionaction", ActionType.Enabled, false);
                string executeAction = caseSettings.GetActionSetting("executeaction", ActionType.Execute, false);
                _caseActions.Add(new CaseActionSettings(conditionAction, executeAction));
            }
        }

        #endregion Methods
    }
}
