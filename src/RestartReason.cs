using System;

namespace galvato.MicrosoftOfficeAddin
{
    /// <summary>
    /// Reason(s) why the add-in should or has been restarted
    /// </summary>
    [Flags]
    public enum RestartReason
    {
        /// <summary>
        /// No reason
        /// </summary>
        None = 0,
        /// <summary>
        /// Add-ins were disabled by the dynamic toolbar
        /// </summary>
        DynamicToolbarDisabledAddins = 1 << 0,
        /// <summary>
        /// The dynamic toolbar was updated
        /// </summary>
        DynamicToolbarUpdate = 1 << 1,
        /// <summary>
        /// The active Outlook reply signature
        /// </summary>
        OutlookActiveReplySignature = 1 << 2,
        /// <summary>
        /// The active Outlook signature
        /// </summary>
        OutlookActiveSignature = 1 << 3,
        /// <summary>
        /// The active Outlook stationery
        /// </summary>
        OutlookActiveStationery = 1 << 4,
        /// <summary>
        /// The active Outlook theme
        /// </summary>
        OutlookActiveTheme = 1 << 5,
        /// <summary>
        /// The Outlook environment options
        /// </summary>
        OutlookEnvironmentOptions = 1 << 6,
        /// <summary>
        /// The PowerPoint environment options
        /// </summary>
        PowerPointEnvironmentOptions = 1 << 7,
    }
}
