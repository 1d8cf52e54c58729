/*
 * Five action kinds, Enabled through Visible, numbered 0 to 4 in the order declared.
 */
namespace galvato.MicrosoftOfficeAddin.DynamicToolbar.Enums
{
    public enum ActionType
    {
        Enabled,
        Execute,
        Handle,
        Pressed,
        Visible
    }
}
