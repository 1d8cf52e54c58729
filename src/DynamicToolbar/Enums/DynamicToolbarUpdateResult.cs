/*
 * Toolbar update results numbered 0 to 4: three cases with no update applied, then
 * MajorUpdateApplied and MinorUpdateApplied.
 */
namespace galvato.MicrosoftOfficeAddin.DynamicToolbar.Enums
{
    public enum DynamicToolbarUpdateResult
    {
        NoConnection,
        NoServiceAvailable,
        NoUpdateAvailable,
        MajorUpdateApplied,
        MinorUpdateApplied
    }
}
