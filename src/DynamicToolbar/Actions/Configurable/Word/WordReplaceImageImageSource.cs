/*
 * Two image sources for replacing an image: File is 0 and Library is 1.
 */
namespace galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.Configurable.Word
{
    public enum WordReplaceImageImageSource
    {
        File,
        Library
    }
}
