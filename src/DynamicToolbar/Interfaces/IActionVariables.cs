/*
 * Internal contract that exposes a settable Variables string on an action.
 */
namespace galvato.MicrosoftOfficeAddin.DynamicToolbar.Interfaces
{
    internal interface IActionVariables
    {
        string Variables { get; set; }
    }
}
