/*
 * Three signature action kinds: Default is 0, Local is 1 and New is 2.
 */
namespace galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.Configurable.Outlook
{
    public enum OutlookSignatureActionType
    {
        Default,
        Local,
        New
    }
}
