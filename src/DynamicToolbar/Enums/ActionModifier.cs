/*
 * Action modifiers: None is 0 and InvertResult is 1, numbered implicitly.
 */
namespace galvato.MicrosoftOfficeAddin.DynamicToolbar.Enums
{
    public enum ActionModifier
    {
        None,
        InvertResult
    }
}
