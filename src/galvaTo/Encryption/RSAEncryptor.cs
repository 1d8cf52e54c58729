using System;
using System.IO;
using System.Security.Cryptography;

namespace galvaTo.Encryption
{
    /// <summary>
    /// Provides RSA encryption.
    /// </summary>
    public class RSAEncryptor
    {
        #region Fields

        /// <summary>
        /// Provides access to a RSACryptoServiceProvider.
        /// </summary>
        private RSACryptoServiceProvider fRSA;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="RSAEncryptor"/> class.
        /// </summary>
        public RSAEncryptor()
        {
            // Every instance holds one provider, and each Sign, Authenticate, Encrypt or Decrypt
            // imports its key into it, replacing the previous one. Calls with different keys must
            // not overlap on one instance.
            this.fRSA = RSAEncryptor.GetRSA();
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Gets a RSA cryptographic service provider with a key size of
        /// 2048 bits.
        /// </summary>
        /// <returns>
        /// Returns a RSA cryptographic service provider with a key
        /// size of 2048 bits.
        /// </returns>
        public static RSACryptoServiceProvider GetRSA()
        {
            return RSAEncryptor.GetRSA(2048);
        }

        /// <summary>
        /// Gets a RSA cryptographic service provider.
        /// </summary>
        /// <param name="keySize">
        /// Size of the key in bits e.g. 512, 1024 or 2048.
        /// </param>
        /// <returns>
        /// Returns a RSA cryptographic service provider with a key
        /// size of <paramref name="keySize"/> bits.
        /// </returns>
        public static RSACryptoServiceProvider GetRSA(int keySize)
        {
            CspParameters cspParams = new CspParameters();
            // UseMachineKeyStore keeps the key container in the machine store rather than the user
            // profile. NoPrompt makes the provider fail instead of showing any UI.
            cspParams.Flags =
                CspProviderFlags.UseMachineKeyStore | CspProviderFlags.NoPrompt;
            // Constructing the provider with a key size generates a new random key pair of that
            // size.
            return new RSACryptoServiceProvider(keySize, cspParams);
        }

        /// <summary>
        /// Makes a random pair of RSA keys, with a key size of 2048 bits.
        /// </summary>
        /// <returns>
        /// Returns a <see cref="KeyPair"/> of random, unique RSA keys,
        /// with a key size of 2048 bits.
        /// </returns>
        public static KeyPair MakeKeyPair()
        {
            return RSAEncryptor.MakeKeyPair(2048);
        }

        /// <summary>
        /// Makes a random pair of RSA keys.
        /// </summary>
        /// <param name="keySize">The key size.</param>
        /// <returns>
        /// Returns a <see cref="KeyPair"/> of random, unique RSA keys.
        /// </returns>
        public static KeyPair MakeKeyPair(int keySize)
        {
            // false exports only the public parameters, and true also includes the private ones.
            // Both blobs come from the same generated pair.
            RSACryptoServiceProvider rsa = RSAEncryptor.GetRSA(keySize);
            return new KeyPair
            {
                PublicKey = rsa.ExportCspBlob(false),
                PrivateKey = rsa.ExportCspBlob(true)
            };
        }

        /// <summary>
        /// Authenticates the specified <paramref name="value"/> using the
        /// specified <paramref name="publicKey"/> to confirm that the
        /// <paramref name="signature"/> matches, and is valid.
        /// </summary>
        /// <param name="publicKey">
        /// A <see cref="byte[]"/> array of the public key that to import.
        /// </param>
        /// <param name="value">
        /// A <see cref="byte[]"/> array of data that is being authenticated.
        /// </param>
        /// <param name="signature">
        /// A <see cref="byte[]"/> array containing the signature for the
        /// specified <paramref name="value"/>.
        /// </param>
        /// <returns>
        /// Returns a value indicating whether the value is valid using the
        /// specified <paramref name="publicKey"/>, and if it matches the
        /// <paramref name="signature"/>.
        /// </returns>
        public bool Authenticate(byte[] publicKey, byte[] value, byte[] signature)
        {
            // Missing input is reported as a failed check rather than an exception.
            if (publicKey == null || value == null || signature == null)
            {
                return false;
            }
            this.fRSA.ImportCspBlob(publicKey);
            // Uses the default hash from HashAlgorithm.Create(), the same call Sign makes.
            // Signatures only verify while both sides resolve the same default.
            return this.fRSA.VerifyData(value, HashAlgorithm.Create(),
                signature);
        }

        /// <summary>
        /// Authenticates the specified <paramref name="value"/> using the
        /// specified <paramref name="key"/> to confirm that the
        /// <paramref name="signature"/> matches, and is valid.
        /// </summary>
        /// <param name="key">
        /// The <see cref="KeyPair"/> where the <see cref="KeyPair.PublicKey"/>
        /// will be imported.
        /// </param>
        /// <param name="value">
        /// A <see cref="byte[]"/> array of data that is being authenticated.
        /// </param>
        /// <param name="signature">
        /// A <see cref="byte[]"/> array containing the signature for the
        /// specified <paramref name="value"/>.
        /// </param>
        /// <returns>
        /// Returns a value indicating whether the value is valid using the
        /// specified <paramref name="key"/>, and if it matches the
        /// <paramref name="signature"/>.
        /// </returns>
        public bool Authenticate(KeyPair key, byte[] value, byte[] signature)
        {
            if (key == null)
            {
                return false;
            }
            // A null key gives false. A null PublicKey is caught by the null check in the
            // overload.
            return this.Authenticate(key.PublicKey, value, signature);
        }

        /// <summary>
        /// Creates a new encrypted message.
        /// </summary>
        /// <returns>Returns a new encrypted message.</returns>
        public EncryptedMessage CreateMessage()
        {
            return new EncryptedMessage(this);
        }

        /// <summary>
        /// Creates a new encrypted message.
        /// </summary>
        /// <param name="keySize">Key size in bits.</param>
        /// <returns>Returns a new encrypted message.</returns>
        public EncryptedMessage CreateMessage(int keySize)
        {
            return new EncryptedMessage(this, keySize);
        }

        /// <summary>
        /// Creates a new encrypted message.
        /// </summary>
        /// <param name="privateKey">A private RSA key.</param>
        /// <param name="publicKey">A public RSA key.</param>
        /// <returns>Returns a new encrypted message.</returns>
        public EncryptedMessage CreateMessage(
            byte[] privateKey, byte[] publicKey)
        {
            return new EncryptedMessage(this, privateKey, publicKey);
        }

        /// <summary>
        /// Creates a new encrypted message.
        /// </summary>
        /// <param name="key">A new <see cref="KeyPair"/> of RSA keys.</param>
        /// <returns>A new message.</returns>
        public EncryptedMessage CreateMessage(KeyPair key)
        {
            return new EncryptedMessage(this, key);
        }

        /// <summary>
        /// Decrypts the specified <paramref name="value"/> data using the
        /// <paramref name="key"/> provided.
        /// </summary>
        /// <param name="key">
        /// The <see cref="KeyPair"/> that <paramref name="value"/> was encrypted with.
        /// </param>
        /// <param name="value">Value to decrypt.</param>
        /// <returns>Returns the decrypted data.</returns>
        public byte[] Decrypt(KeyPair key, byte[] value)
        {
            // A null key returns null rather than throwing, like Encrypt and Sign.
            if (key == null)
            {
                return null;
            }
            // Decryption uses the private key blob, and Encrypt uses the public one.
            return this.EncryptDecrypt(key.PrivateKey, value, false);
        }

        /// <summary>
        /// Encrypts the specified <paramref name="value"/> data using the
        /// <paramref name="key"/> provided.
        /// </summary>
        /// <param name="key">
        /// The <see cref="KeyPair"/> that will be used to encrypt
        /// <paramref name="value"/>.
        /// </param>
        /// <param name="value">Value to encrypt.</param>
        /// <returns>Returns encrypted <paramref name="value"/>.</returns>
        public byte[] Encrypt(KeyPair key, byte[] value)
        {
            if (key == null)
            {
                return null;
            }
            return this.EncryptDecrypt(key.PublicKey, value, true);
        }

        /// <summary>
        /// Signs the specified <paramref name="value"/> with the specified
        /// <paramref name="privateKey"/>, and returns the digital signature.
        /// </summary>
        /// <param name="privateKey">A private RSA key.</param>
        /// <param name="value">A <see cref="byte[]"/> array of data to be signed.</param>
        /// <returns>
        /// Returns a <see cref="byte[]"/> array containing the digital
        /// signature of the specified <paramref name="value"/> for the
        /// specified <paramref name="privateKey"/>.
        /// </returns>
        public byte[] Sign(byte[] privateKey, byte[] value)
        {
            if (privateKey == null || value == null)
            {
                return null;
            }
            // Importing the private blob replaces whatever key the shared provider held.
            this.fRSA.ImportCspBlob(privateKey);
            return this.fRSA.SignData(value, HashAlgorithm.Create());
        }

        /// <summary>
        /// Signs the specified <paramref name="value"/> with the specified
        /// <paramref name="key"/>, and returns the digital signature.
        /// </summary>
        /// <param name="key">
        /// The <see cref="KeyPair"/> where the <see cref="KeyPair.PrivateKey"/>
        /// will be imported.
        /// </param>
        /// <param name="value">A <see cref="byte[]"/> array of data to be signed.</param>
        /// <returns>
        /// Returns a <see cref="byte[]"/> array containing the digital
        /// signature of the specified <paramref name="value"/> for the
        /// specified <paramref name="key"/>.
        /// </returns>
        public byte[] Sign(KeyPair key, byte[] value)
        {
            if (key == null)
            {
                return null;
            }
            return this.Sign(key.PrivateKey, value);
        }

        /// <summary>
        /// Decrypts or encrypts a specified <paramref name="value"/> 
        /// using the specified <paramref name="key"/>.
        /// </summary>
        /// <param name="key">
        /// A <see cref="byte[]"/> array containing the key used to 
        /// decrypt or encrypt the <paramref name="value"/>.
        /// </param>
        /// <param name="value">A <see cref="byte[]"/> array of data 
        /// to be decrypted or encrypted.</param>
        /// <param name="encrypt">
        /// A value indicating whether the <paramref name="value"/> 
        /// will be encrypted. Specify <see langword="false"/> in 
        /// order to decrypt the data.
        /// </param>
        /// <returns>
        /// Returns a <see cref="byte[]"/> array containing 
        /// the decrypted or encrypted data.
        /// </returns>
        protected byte[] EncryptDecrypt(
            byte[] key, byte[] value, bool encrypt)
        {
            // Null key or value returns null. An empty value skips the loop and returns an empty
            // array.
            if (key == null || value == null)
            {
                return null;
            }

            this.fRSA.ImportCspBlob(key);
            try
            {
                // PKCS#1 v1.5 padding costs 11 bytes, so with a 2048-bit key each encrypted block
                // holds at most 256 - 11 = 245 bytes of input and yields 256 bytes of output.
                // Decryption reads whole 256-byte blocks, matching that output. For example, 500
                // bytes of input gives blocks of 245, 245 and 10 bytes, which produce 768 bytes of
                // ciphertext.
                int blockSize = (this.fRSA.KeySize / 8) - (encrypt ? 11 : 0);
                using (MemoryStream ms = new MemoryStream())
                {
                    int position = 0;
                    while (position < value.Length)
                    {
                        int remaining = value.Length - position;
                        if (remaining > blockSize)
                        {
                            remaining = blockSize;
                        }
                        byte[] data = new byte[remaining];
                        Buffer.BlockCopy(value, position, data, 0, remaining);
                        // false selects PKCS#1 v1.5 padding instead of OAEP, and this fixes the
                        // 11-byte overhead above.
                        byte[] crypt = encrypt ?
                            this.fRSA.Encrypt(data, false) :
                            this.fRSA.Decrypt(data, false);
                        ms.Write(crypt, 0, crypt.Length);
                        position += remaining;
                    }

                    return ms.ToArray();
                }
            }
            catch (Exception e)
            {
                // Only failures inside the block loop are wrapped here. A bad blob passed to
                // ImportCspBlob above throws unwrapped.
                throw new CryptographicException(
                    "RSAEncryptor: invalid certificate.", e);
            }
        }

        #endregion Methods
    }
}
