/*
 * Cache levels an action reports through IAction.CacheLevel: None is 0, Document is 1 and Run is
 * 2.
 */
namespace galvato.MicrosoftOfficeAddin.DynamicToolbar.Enums
{
    public enum ActionCacheLevel
    {
        None,
        Document,
        Run
    }
}
