using galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.Base;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Attributes;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Enums;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Interfaces;

namespace galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.BuiltIn.Outlook
{
    /// <summary>
    /// Action that updates mail settings.
    /// </summary>
    [ExecuteOnly, SupportedHosts(Outlook = true)]
    public class OutlookUpdateSettingsAction : Action, ISystemAction
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="OutlookUpdateSettingsAction"/> class.
        /// </summary>
        public OutlookUpdateSettingsAction() : base("System.Outlook.UpdateSettings")
        {
        }
        
        /// <summary>
        /// Gets the system action type.
        /// </summary>
        public SystemActionType ActionType
        {
            // Limited to Outlook through SupportedHosts; the class name differs from the file
            // name.
            get { return SystemActionType.OutlookUpdateSettings; } 
        }
        
        /// <inheritdoc />
        public override ActionCacheLevel CacheLevel
        {
            // Never cached, so each press reloads the settings again.
            get { return ActionCacheLevel.None; }
        }
        
        /// <summary>
        /// Executes specified action.
        /// </summary>
        /// 
        /// <param name="pressed">Should be <c>null</c> if action is not a toggle button.</param>
        public override bool Execute(bool pressed)
        {   
            // The pressed flag is ignored; the add-in's built-in handler applies the settings
            // refresh.
            return OfficeAddin.Instance.ExecuteBuiltInAction(BuiltInActionType.OutlookUpdateSettings);
        }
    }
}
