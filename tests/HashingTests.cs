using System.IO;
using System.Security.Cryptography;
using System.Text;
using galvaTo;
using galvato;
using Xunit;

namespace galvato.MicrosoftOfficeAddin.Tests
{
    public class HashingTests
    {
        [Fact]
        public void GroupHashCoversFilesInPathOrderAndFileHashesMatchTheirContent()
        {
            var folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
            var a = Path.Combine(folder, "a.txt");
            var b = Path.Combine(folder, "B.txt");
            File.WriteAllText(a, "ab");
            File.WriteAllText(b, "c");

            string groupHash;
            var hashes = Hasher.CalculateFileHash(new[] { b, a }, "SHA1", out groupHash);

            var sha1 = SHA1.Create();
            var converter = new HexHashConverter();
            Assert.Equal(converter.GetString(sha1.ComputeHash(Encoding.ASCII.GetBytes("abc"))), groupHash);
            Assert.Equal(converter.GetString(sha1.ComputeHash(Encoding.ASCII.GetBytes("c"))), hashes[b]);
            Assert.True(Hasher.IsEqual(a, hashes[a].ToUpperInvariant(), "SHA1"));
            Assert.False(Hasher.IsEqual(b, hashes[a], "SHA1"));
            Assert.Equal(new byte[] { 0x0f, 0xa1 }, converter.GetBytes(converter.GetString(new byte[] { 0x0f, 0xa1 })));
        }

        [Fact]
        public void VerifierWritesChecksAndReportsMismatchedEmptyAndZeroedData()
        {
            var path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            var verifier = new FileResourceVerifier(SHA1.Create(), new Base64HashConverter());
            var reported = new System.Collections.Generic.List<string>();
            verifier.FileHashMismatch += (s, e) => reported.Add("file");
            verifier.ByteArrayEmpty += (s, e) => reported.Add("empty");
            verifier.ByteArrayZeroedOut += (s, e) => reported.Add("zeroed");
            var data = Encoding.UTF8.GetBytes("signature");
            var hash = verifier.ComputeHash(data);

            Assert.True(verifier.VerifyWrite(path, data, hash, true, true));
            Assert.False(verifier.VerifyFile(path, verifier.ComputeHash(new byte[] { 1 }), true));
            Assert.False(verifier.HasData(path, new byte[0], true));
            Assert.False(verifier.HasData(path, new byte[3], true));
            File.WriteAllBytes(path, new byte[4]);
            Assert.True(verifier.IsZeroedOutFile(path));
            Assert.Equal(new[] { "file", "empty", "zeroed" }, reported);
        }
    }
}
