/*
 * Lists the kinds of print action available for Word.
 */
namespace galvato.MicrosoftOfficeAddin
{
    public enum WordPrintAction
    {
        Event,
        Normal,
        Prepare,
        Quick
    }
}
