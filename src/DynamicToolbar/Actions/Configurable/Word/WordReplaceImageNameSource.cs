/*
 * Four sources an image name can come from, numbered 0 to 3 in the order declared.
 */
namespace galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.Configurable.Word
{
    public enum WordReplaceImageNameSource
    {
        Bookmark,
        DocumentVariable,
        Shape,
        Variable
    }
}
