using System;
using Microsoft.Office.Interop.Word;

namespace galvato.MicrosoftOfficeAddin.OfficeWord
{
    /// <summary>
    /// Document settings that are switched off around automated edits.
    /// </summary>
    [Flags]
    public enum DocumentOptions
    {
        Protection = 1,
        TrackRevisions = 2
    }

    /// <summary>
    /// Where the protection password comes from: the document's meta information or the caller.
    /// </summary>
    public enum ProtectionPasswordType
    {
        MetaInformation,
        Property
    }

    /// <summary>
    /// What SetDocumentOptions switched off, so RestoreDocumentOptions can switch it on again.
    /// </summary>
    public class DocumentOptionValues
    {
        public DocumentOptions Options { get; set; }

        public string ProtectionPassword { get; set; }

        public ProtectionPasswordType ProtectionPasswordType { get; set; }

        public WdProtectionType ProtectionType { get; set; }
    }
}
