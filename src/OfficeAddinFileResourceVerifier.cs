/*
 * Sets up the base file verifier with SHA-1 and the supplied hash converter. It routes the
 * verifier's four failure events to the add-in event helper, each with its own event id and the
 * affected path.
 */
using System.Security.Cryptography;

namespace galvato.MicrosoftOfficeAddin
{
    public class OfficeAddinFileResourceVerifier : FileResourceVerifier
    {
        public OfficeAddinFileResourceVerifier(IHashConverter hashConverter)
            : base(SHA1.Create(), hashConverter)
        {
            // Empty and zeroed-out arrays pass false as the extra argument; the two hash
            // mismatches use the helper's default.
            ByteArrayEmpty += (s, e) =>
                OfficeAddinEventHelper.HandleEvent(OfficeAddinEventId.SystemWarningReceivedFileByteArrayEmpty, new[] { e.Path }, false);

            ByteArrayHashMismatch += (s, e) =>
                OfficeAddinEventHelper.HandleEvent(OfficeAddinEventId.SystemErrorReceivedFileByteArrayHashMismatch, new[] { e.Path });

            ByteArrayZeroedOut += (s, e) =>
                OfficeAddinEventHelper.HandleEvent(OfficeAddinEventId.SystemWarningReceivedFileByteArrayZeroedOut, new[] { e.Path }, false);

            FileHashMismatch += (s, e) =>
                OfficeAddinEventHelper.HandleEvent(OfficeAddinEventId.SystemErrorReceivedFileDiskHashMismatch, new[] { e.Path });
        }
    }
}
