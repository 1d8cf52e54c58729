/*
 * Carries one byte payload through RSA encryption and signing with an RSAEncryptor and a KeyPair,
 * and packs the result into an XML envelope. Value holds the plaintext before Encrypt and the
 * ciphertext after it, and the reverse for Decrypt. A separate signature, made from the plaintext
 * before encryption, is kept so that it can be checked after decryption. Text enters and leaves
 * through Encoding.Default, and the envelope holds base64 message and signature elements. KeyPair
 * keeps the raw private and public key bytes, with base64 helpers.
 */
using System;
using System.IO;
using System.Xml;
using System.Text;

namespace galvaTo.Encryption
{
    public class EncryptedMessage
    {
        /// <summary>
        /// All cryptographic work is delegated to this encryptor; the message only orders the calls
        /// and holds the state.
        /// </summary>
        private RSAEncryptor fEncryptor;
        private KeyPair fKey;
        /// <summary>
        /// Null means unsigned; IsSigned and the Decrypt overloads branch on it, and the AsXml
        /// setter resets it for each envelope it loads.
        /// </summary>
        private byte[] fSignature;
        private byte[] fValue;

        public EncryptedMessage(RSAEncryptor encryptor, KeyPair key)
        {
            fEncryptor = encryptor;
            fKey = key;
        }

        public EncryptedMessage(RSAEncryptor encryptor, byte[] privateKey, byte[] publicKey)
            : this(encryptor, new KeyPair(privateKey, publicKey)) { }
        /// <summary>
        /// Generates a fresh key pair of the given size instead of accepting one.
        /// </summary>
        public EncryptedMessage(RSAEncryptor encryptor, Int32 keySize)
            : this(encryptor, RSAEncryptor.MakeKeyPair(keySize)) { }
        /// <summary>
        /// Defaults to a freshly generated 2048-bit key pair.
        /// </summary>
        public EncryptedMessage(RSAEncryptor encryptor)
            : this(encryptor, 2048) { }

        public String AsText
        {
            get
            {
                // Encoding.Default is used in both directions, and Encrypt(String) uses it too, so
                // text round-trips only when both sides share the same default encoding.
                return (Value == null) ? null : Encoding.Default.GetString(Value);
            }
            set
            {
                Value = (value == null) ? null : Encoding.Default.GetBytes(value);
            }
        }

        public String AsXml
        {
            get
            {
                XmlWriterSettings settings = new XmlWriterSettings() { Encoding = Encoding.UTF8 };
                using (StringWriter stream = new StringWriter())
                using (XmlWriter writer = XmlWriter.Create(stream, settings))
                {
                    writer.WriteStartDocument();
                    writer.WriteStartElement("envelope");

                    writer.WriteStartElement("message");
                    // Value must be set before AsXml is read, because a null Value makes
                    // Value.Length throw.
                    writer.WriteBase64(Value, 0, Value.Length);
                    writer.WriteEndElement();

                    if (fSignature != null)
                    {
                        writer.WriteStartElement("signature");
                        writer.WriteBase64(fSignature, 0, fSignature.Length);
                        writer.WriteEndElement();
                    }

                    writer.WriteEndElement();
                    writer.WriteEndDocument();
                    writer.Flush();

                    return stream.ToString();
                }
            }
            set
            {
                XmlDocument document = new XmlDocument();
                document.LoadXml(value);

                // SelectSingleNode on the document matches only a root element named envelope.
                XmlNode node = document.SelectSingleNode("envelope");

                if (node == null)
                    throw new NullReferenceException("ImportXml: envelope not found.");

                XmlNode property = node.SelectSingleNode("message");
                if (property == null)
                    throw new NullReferenceException("ImportXml: message not found.");

                fValue = Convert.FromBase64String(property.InnerXml);

                property = node.SelectSingleNode("signature");
                if (property != null)
                {
                    fSignature = Convert.FromBase64String(property.InnerXml);
                }
                else
                {
                    // Resetting the signature here means an unsigned envelope loaded after a
                    // signed one is not checked against the earlier signature.
                    fSignature = null;
                }
            }

        }

        public Boolean IsSigned { get { return (fSignature != null); } }

        public KeyPair Key
        {
            get { return fKey; }
            set { fKey = value; }
        }

        public byte[] Value
        {
            get { return fValue; }
            set { fValue = value; }
        }

        public Boolean Authenticate(KeyPair authKey)
        {
            return Authenticate(authKey, Value);
        }

        public Boolean Authenticate(KeyPair authKey, byte[] value)
        {
            return fEncryptor.Authenticate(authKey, value, fSignature);
        }

        public Boolean Decrypt(byte[] value)
        {
            // Overwrites Value with the plaintext and leaves fSignature as it is, so Authenticate
            // can run afterwards on the recovered bytes.
            Value = fEncryptor.Decrypt(Key, value);
            return true;
        }

        public Boolean Decrypt(byte[] value, KeyPair authKey)
        {
            Decrypt(value);

            // An unsigned payload succeeds only when no authentication key was asked for. Example:
            // an unsigned envelope decrypted with a sender's KeyPair returns false, and the same
            // envelope with null returns true.
            if (IsSigned)
                return Authenticate(authKey);

            return (authKey == null);
        }

        public Boolean Decrypt(KeyPair authKey)
        {
            // Decrypts whatever Value holds at the time, which DecryptFromXml and Decrypt(String)
            // have just set to ciphertext.
            return Decrypt(Value, authKey);
        }

        public Boolean Decrypt(String value)
        {
            return Decrypt(value, null);
        }

        public Boolean Decrypt(String value, KeyPair authKey)
        {
            // Ciphertext travels as base64 text, as in AsXml, so that its bytes survive.
            Value = Convert.FromBase64String(value);
            return Decrypt(authKey);
        }

        public Boolean DecryptFromXml(String xml, KeyPair authKey)
        {
            // The setter replaces both Value and the signature before decryption starts.
            AsXml = xml;
            return Decrypt(authKey);
        }

        public Boolean DecryptFromXml(String xml)
        {
            return DecryptFromXml(xml, null);
        }

        public void Encrypt()
        {
            Encrypt((KeyPair)null);
        }

        public void Encrypt(KeyPair signKey)
        {
            // Signing comes before encryption so that the signature covers the plaintext, which is
            // what Authenticate sees after Decrypt.
            if (signKey != null)
                Sign(signKey);

            Value = fEncryptor.Encrypt(Key, Value);
        }

        public void Encrypt(byte[] value, KeyPair signKey)
        {
            Value = value;
            Encrypt(signKey);
        }

        public void Encrypt(String value, KeyPair signKey)
        {
            // A null or empty string leaves Value and the signature untouched instead of
            // encrypting nothing.
            if (!String.IsNullOrEmpty(value))
                Encrypt(Encoding.Default.GetBytes(value), signKey);
        }

        public void Encrypt(byte[] value)
        {
            Encrypt(value, null);
        }

        public void Encrypt(String value)
        {
            Encrypt(value, null);
        }

        public void Sign(byte[] privateKey)
        {
            fSignature = fEncryptor.Sign(privateKey, Value);
        }

        public void Sign(KeyPair key)
        {
            // Only the private half is used to sign; a later check takes the matching pair as
            // authKey.
            Sign(key.PrivateKey);
        }
    }

    /// <summary>
    /// Either half may be null; HasPrivateKey and HasPublicKey report which halves are set, and
    /// Certificate.WriteXml writes only those.
    /// </summary>
    public class KeyPair
    {
        public byte[] PrivateKey;
        public byte[] PublicKey;

        public KeyPair() { }

        public KeyPair(byte[] privateKey, byte[] publicKey)
            : this()
        {
            PrivateKey = privateKey;
            PublicKey = publicKey;
        }

        public Boolean HasPrivateKey { get { return PrivateKey != null; } }

        public Boolean HasPublicKey { get { return PublicKey != null; } }

        public void Clear()
        {
            PrivateKey = null;
            PublicKey = null;
        }

        public String GetKey(Boolean privateKey)
        {
            // Returns the chosen half as base64; Convert.ToBase64String throws
            // ArgumentNullException when that half is null.
            return Convert.ToBase64String(privateKey ? PrivateKey : PublicKey);
        }

        public void SetKey(String key, Boolean privateKey)
        {
            // Replaces only the chosen half and leaves the other as it was; the text must be valid
            // base64.
            if (privateKey)
                PrivateKey = Convert.FromBase64String(key);
            else
                PublicKey = Convert.FromBase64String(key);
        }
    }
}
