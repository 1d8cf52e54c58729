/*
 * Holds MAPI property-tag schema names for reading an attachment's content id and its hidden flag
 * through a property accessor.
 */
namespace galvato.MicrosoftOfficeAddin.OfficeOutlook;

public class AttachmentTypes
{
    /// <summary>Content id</summary>
    public const string PR_ATTACH_CONTENT_ID = "http://schemas.microsoft.com/mapi/proptag/0x3712001F";

    /// <summary>Hidden/Inline attachment</summary>
    public const string PR_ATTACHMENT_HIDDEN = "http://schemas.microsoft.com/mapi/proptag/0x7FFE000B";
}
