/*
 * Image replacement modes Auto, Fill and Inline, numbered 0 to 2 in the order declared.
 */
namespace galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.Configurable.Word
{
    public enum WordReplaceImageMode
    {
        Auto,
        Fill,
        Inline
    }
}
