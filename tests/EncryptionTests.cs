/*
 * Exercises the add-in's encryption classes directly, with no host. The tests cover signed RSA
 * messages, the two-round certificate challenge that a CertificateManager answers and saves to a
 * file, and the once-only, time-limited checks of a ChallengeCollection.
 */
using System.IO;
using galvaTo.Encryption;
using Xunit;

namespace galvato.MicrosoftOfficeAddin.Tests
{
    public class EncryptionTests
    {
        [Fact]
        public void SignedMessageRoundTripsAndRefusesAnotherSigner()
        {
            var encryptor = new RSAEncryptor();
            // The recipient and signer key pairs are distinct, so a correct decryption shows that
            // both roles were used.
            var recipient = RSAEncryptor.MakeKeyPair();
            var signer = RSAEncryptor.MakeKeyPair();

            var sent = encryptor.CreateMessage(recipient);
            sent.Encrypt("hello", signer);
            Assert.NotEqual("hello", sent.AsText);

            var received = encryptor.CreateMessage(recipient);
            // The receiver verifies with a KeyPair that holds only the signer's public key, as a
            // real receiver would have it.
            Assert.True(received.DecryptFromXml(sent.AsXml, new KeyPair(null, signer.PublicKey)));
            Assert.Equal("hello", received.AsText);

            var forged = encryptor.CreateMessage(recipient);
            // A freshly made key pair stands in for the expected signer, so the signature check
            // must fail.
            Assert.False(forged.DecryptFromXml(sent.AsXml, RSAEncryptor.MakeKeyPair()));

            // A certificate's ciphertext as text decrypts back to the text.
            var certificate = Certificate.New("client");
            Assert.Equal("hello", certificate.Decrypt(certificate.EncryptAsText("hello")));
        }

        [Fact]
        public void ChallengeIsAnsweredOnlyByTheCertifiedClient()
        {
            var server = Certificate.New("server");
            var client = Certificate.New("client");
            // A random file name gives the store its own file, so runs do not share saved
            // certificates.
            var file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            var certificates = new CertificateManager(file);
            certificates.Add(client);

            string challenge = null;
            var sent = certificates.Challenge("client", ref challenge, server);
            // The client answers with a server certificate rebuilt from its XML, as it would
            // receive it over the wire.
            var response = client.CreateResponse(sent, Certificate.Create(server.AsXml));
            Assert.True(certificates.Response("client", response, challenge, server));

            // An answer signed by another key pair is refused.
            var impostor = Certificate.New("client");
            // The impostor has the same name as the client but a different key.
            Assert.False(certificates.Response("client", server.EncryptAsXml(challenge, impostor), challenge, server));

            // The store saved itself with the private keys, encrypted, so a new manager answers the same way.
            Assert.DoesNotContain("privatekey", File.ReadAllText(file));
            var reloaded = new CertificateManager(file);
            Assert.True(reloaded.Response("client", client.CreateResponse(sent, server), challenge, server));
        }

        [Fact]
        public void ChallengesAreValidOnceAndExpire()
        {
            var challenges = new ChallengeCollection();
            challenges.Add("client", "abc");
            // This item was issued six minutes ago, one minute past the limit checked below.
            challenges.Add("old", new galvaTo.Threading.ChallengeItem { Challenge = "x", IssueDate = System.DateTime.Now.AddMinutes(-6) });

            string value = null;
            Assert.True(challenges.IsValid("client", ref value, 5));
            Assert.Equal("abc", value);
            // The first successful check used up the challenge, so asking again fails.
            Assert.False(challenges.IsValid("client", ref value, 5));
            Assert.False(challenges.IsValid("old"));
        }
    }
}
