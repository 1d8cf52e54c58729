/*
 * Four mail item signature action kinds, numbered 0 to 3 in the order declared.
 */
namespace galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.Configurable.Outlook
{
    public enum OutlookMailItemSignatureActionType
    {
        Forward,
        New,
        Reply,
        ReplyAll
    }
}
