/*
 * Runs a configured list of other toolbar actions in order and combines their boolean results with
 * AND or OR. LoadSettings builds the list from the item child elements, and Execute runs each
 * entry through the dynamic toolbar, stopping early unless every action is set to run.
 */
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.Base;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Enums;
using System.Collections.Generic;
using System.Linq;

namespace galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.Configurable
{
    /// <summary>Defines an action that references another.</summary>
    public class LinkedAction : ConfigurableAction
    {
        /// <summary>
        /// Rebuilt on every settings load; execution order follows the order of the item elements.
        /// </summary>
        private readonly List<ActionSettings> _actions = new();

        /// <summary>Initializes a new instance of the LinkedAction class.</summary>
        public LinkedAction(string id)
            : base(id)
        {
        }

        /// <summary>Gets or sets a value indicating whether to execute all linked actions.</summary>
        public bool ExecuteAll { get; set; }

        /// <summary>Gets or sets the type of operator between actions.</summary>
        public Operator Operator { get; set; }

        /// <inheritdoc/>
        protected override ActionCacheLevel DefaultCacheLevel => ActionCacheLevel.None;

        /// <inheritdoc/>
        public override bool Execute(bool pressed)
        {
            // Starts from the neutral value of the operator, so an empty list gives true for And
            // and false for Or.
            bool result = this.Operator == Operator.And;
            foreach (ActionSettings action in _actions)
            {
                bool actionResult = OfficeAddin.Instance.DynamicToolbar.ExecuteActionValue(action.Action, pressed);
                // An unchecked entry still runs, but its result is replaced by the neutral value
                // so it cannot change the combined outcome.
                if (!action.CheckResult)
                    actionResult = this.Operator == Operator.And;
                if (this.Operator == Operator.And)
                {
                    result = result && actionResult;
                    // With And, the first false result stops the loop; for results true, false,
                    // true only the first two actions run.
                    if (!ExecuteAll && !result)
                        return false;
                }
                else
                {
                    result = result || actionResult;
                    // With Or, the first true result stops the loop, leaving the remaining actions
                    // unexecuted.
                    if (!ExecuteAll && result)
                        return true;
                }
            }
            return result;
        }

        /// <inheritdoc/>
        protected override void LoadSettings(XmlSettingsReader settings)
        {
            this.ExecuteAll = settings.GetBoolSetting("executeall", this.ExecuteAll);
            this.Operator = settings.GetEnumSetting<Operator>("operator", this.Operator);
            // Clearing first keeps a repeated load from appending duplicate entries.
            _actions.Clear();
            System.Xml.XmlNodeList actions = settings.SettingsElement.SelectNodes($"item[@action]");
            if (actions == null)
                return;
            foreach (System.Xml.XmlElement element in actions.OfType<System.Xml.XmlElement>())
            {
                // A separate reader per item makes the action and checkresult attributes come from
                // that item, using the parent's culture.
                XmlSettingsReader linkSettings = new(element, settings.Culture);
                string action = linkSettings.GetActionSetting("action", ActionType.Enabled, false);
                // Result checking defaults to true when the attribute is absent.
                bool checkResult = linkSettings.GetBoolSetting(element, "checkresult", true);
                _actions.Add(new ActionSettings(action, checkResult));
            }
        }

        /// <summary>
        /// Immutable pair of an action reference and whether its result takes part in the
        /// combination.
        /// </summary>
        private struct ActionSettings
        {
            public ActionSettings(string action, bool checkResult)
                : this()
            {
                this.Action = action;
                this.CheckResult = checkResult;
            }

            public string Action { get; }

            public bool CheckResult { get; }
        }
    }
}
