/*
 * Extension helpers for Outlook mail attachments. They read and write MAPI properties through each
 * attachment's property accessor, and release the COM objects they obtain in finally blocks.
 * CleanupAttachments scans the mail's HTML body for cid: image references and deletes attachments
 * whose content id is set but not referenced. AttachmentExists checks whether an attachment
 * carries a given content id. Both loops read the content-id tag through GetProperty.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Microsoft.Office.Interop.Outlook;

namespace galvato.MicrosoftOfficeAddin.OfficeOutlook;

public static class OutlookExtensions
{
    /// <summary>
    /// Check whether or not the attachment is listed.
    /// </summary>
    /// <param name="attachments">Attachments list.</param>
    /// <param name="cid">Content Id</param>
    public static bool AttachmentExists(this Attachments attachments, string cid)
    {
        if (attachments is null || string.IsNullOrEmpty(cid))
            return false;

        // The Outlook Attachments collection is 1-based, so loop index i addresses item i + 1.
        for (var i = 0; i < attachments.Count; i++)
        {
            Attachment attachment = null;

            try
            {
                attachment = attachments[i + 1];

                var val = attachment.GetProperty(AttachmentTypes.PR_ATTACH_CONTENT_ID) as string;
                // The comparison ignores case, and a null property value never equals the
                // non-empty cid.
                if (string.Compare(cid, val, true) == 0) return true;
            }
            finally
            {
                // Runs on every iteration, including the one that returns early with a match.
                attachment.TryReleaseComObject();
            }
        }

        return false;
    }

    /// <summary>
    /// Remove unused attachments.
    /// </summary>
    /// <param name="item">MailItem</param>
    public static void CleanupAttachments(this MailItem item)
    {
        if (item is null)
            return;

        Attachments attachments = null;

        try
        {
            attachments = item.Attachments;
            // Collects the cid values referenced by img and v:imagedata tags in the HTML body.
            var cids = GetAttachmentCids(item.HTMLBody);

            CleanupAttachments(attachments, cids);
        }
        finally
        {
            // Released even when reading the body or deleting attachments throws.
            attachments.TryReleaseComObject();
        }
    }

    /// <summary>
    /// Gets a property of the interface.
    /// </summary>
    /// <param name="attachment">Attachment</param>
    public static object GetProperty(this Attachment attachment, string schemaName)
    {
        if (attachment is null || string.IsNullOrEmpty(schemaName))
            return null;

        PropertyAccessor pa = null;

        try
        {
            pa = attachment.PropertyAccessor;
            return pa.GetProperty(schemaName);
        }
        finally
        {
            pa.TryReleaseComObject();
        }
    }

    /// <summary>
    /// Sets a property of the interface.
    /// </summary>
    /// <param name="attachment">Attachment</param>
    public static void SetProperty(this Attachment attachment, string schemaName, object value)
    {
        if (attachment is null || string.IsNullOrEmpty(schemaName))
            return;

        PropertyAccessor pa = null;

        try
        {
            pa = attachment.PropertyAccessor;
            pa.SetProperty(schemaName, value);
        }
        finally
        {
            pa.TryReleaseComObject();
        }
    }

    /// <summary>
    /// Remove unused attachments.
    /// </summary>
    /// <param name="attachments">Attachments</param>
    /// <param name="cids">CIDs</param>
    private static void CleanupAttachments(Attachments attachments, List<string> cids)
    {
        // When no cid references are found nothing is deleted, so a body without inline images
        // keeps all of its attachments.
        if (attachments is null || cids is null || cids.Count == 0)
            return;

        // Walks from last to first so that a deletion does not shift the indexes still to visit;
        // with 3 items it reads items 3, 2, 1.
        for (var i = attachments.Count - 1; i >= 0; i--)
        {
            Attachment attachment = null;

            try
            {
                attachment = attachments[i + 1];

                var cid = attachment.GetProperty(AttachmentTypes.PR_ATTACH_CONTENT_ID) as string;
                // Attachments without a content id are always kept; the lookup in the cid list is
                // case-sensitive, unlike AttachmentExists.
                if (!string.IsNullOrEmpty(cid) && !cids.Contains(cid))
                    attachment.Delete();
            }
            finally
            {
                attachment.TryReleaseComObject();
            }
        }
    }

    /// <summary>
    /// Return the attachment cid from the specified content.
    /// </summary>
    /// <param name="content">Content</param>
    private static List<string> GetAttachmentCids(string content)
    {
        // Group 4 captures the text after "cid:" up to the first closing quote, e.g. <img
        // src="cid:logo@x"> yields "logo@x".
        var regex = new Regex(@"<(img|v:imagedata)[^>]+(src\s*=\s*[""'](cid:(.*?))[""'])", RegexOptions.IgnoreCase);
        var mcs = regex.Matches(content);
        var result = new List<string>();

        foreach (Match match in mcs)
        {
            var group = match.Groups[4];
            result.Add(group.Value);
        }

        return result;
    }
}
