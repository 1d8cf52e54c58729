using galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.Base;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Attributes;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Enums;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Interfaces;

namespace galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.BuiltIn.Outlook
{
    /// <summary>
    /// Action that replies mail.
    /// </summary>
    [ExecuteOnly, SupportedHosts(Outlook = true)]
    public class OutlookReplyMailAction : Action, ISystemAction
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="OutlookReplyMailAction"/> class.
        /// </summary>
        public OutlookReplyMailAction() : base("System.Outlook.ReplyMail")
        {
        }
        
        /// <summary>
        /// Gets the system action type.
        /// </summary>
        public SystemActionType ActionType
        {
            // Ids and SupportedHosts tie this action to Outlook only.
            get { return SystemActionType.OutlookReplyMail; } 
        }

        /// <inheritdoc />
        public override ActionCacheLevel CacheLevel
        {
            // Never cached, so each press creates a new reply.
            get { return ActionCacheLevel.None; }
        }
        
        /// <summary>
        /// Executes specified action.
        /// </summary>
        /// 
        /// <param name="pressed">Should be <c>null</c> if action is not a toggle button.</param>
        public override bool Execute(bool pressed)
        {            
            // The pressed flag is ignored; the add-in's built-in handler performs the reply.
            return OfficeAddin.Instance.ExecuteBuiltInAction(BuiltInActionType.OutlookReplyMail);
        }
    }
}
