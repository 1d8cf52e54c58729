/*
 * Checks byte arrays and files against expected hash strings. Bytes are hashed with the supplied
 * HashAlgorithm, turned into text by an IHashConverter, and compared without regard to case. File
 * reads and writes are retried on IOException. Empty data, all-zero data and hash mismatches are
 * reported through events that carry the file path. VerifyWrite ties these together: it checks the
 * data, writes it, then reads the file back and verifies its hash.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Threading;

namespace galvato
{
    /// <summary>
    /// Represents hashes as Base64 text. GetBytes lets Convert.FromBase64String throw on malformed
    /// input.
    /// </summary>
    public class Base64HashConverter : IHashConverter
    {
        #region Methods

        public byte[] GetBytes(string text)
        {
            if (text == null)
            {
                throw new ArgumentNullException("text");
            }
            return Convert.FromBase64String(text);
        }

        public string GetString(byte[] bytes)
        {
            if (bytes == null)
            {
                throw new ArgumentNullException("bytes");
            }
            return Convert.ToBase64String(bytes);
        }

        #endregion Methods
    }

    public class FileResourceVerifier
    {
        #region Fields

        /// <summary>
        /// The same HashAlgorithm instance is used for every ComputeHash call made by this
        /// verifier.
        /// </summary>
        protected readonly HashAlgorithm _hashAlgorithm;
        protected readonly IHashConverter _hashConverter;

        #endregion Fields

        #region Constructors

        public FileResourceVerifier(HashAlgorithm hashAlgorithm, IHashConverter hashConverter)
        {
            if (hashAlgorithm == null)
            {
                throw new ArgumentNullException("hashAlgorithm");
            }
            if (hashConverter == null)
            {
                throw new ArgumentNullException("hashConverter");
            }

            this._hashAlgorithm = hashAlgorithm;
            this._hashConverter = hashConverter;
            // With these defaults a file action gets up to 11 attempts, with about 2 seconds of
            // sleeping before the last IOException is rethrown.
            this.FileActionRetryCount = 10;
            this.FileActionRetryDelayInMilliseconds = 200;
        }

        #endregion Constructors

        #region Events

        public event EventHandler<FileResourceVerifierEventArgs> ByteArrayEmpty;

        public event EventHandler<FileResourceVerifierEventArgs> ByteArrayHashMismatch;

        public event EventHandler<FileResourceVerifierEventArgs> ByteArrayZeroedOut;

        public event EventHandler<FileResourceVerifierEventArgs> FileHashMismatch;

        #endregion Events

        #region Properties

        public int FileActionRetryCount { get; set; }

        public int FileActionRetryDelayInMilliseconds { get; set; }

        #endregion Properties

        #region Methods

        public static bool IsEmptyByteArray(byte[] bytes)
        {
            return bytes.Length == 0;
        }

        /// <summary>
        /// All returns true for an empty array, so an empty file also counts as zeroed out here.
        /// </summary>
        public static bool IsZeroedOutByteArray(byte[] bytes)
        {
            return bytes.All(b => (b == 0));
        }

        public string ComputeHash(byte[] bytes)
        {
            var hash = this._hashAlgorithm.ComputeHash(bytes);
            return this._hashConverter.GetString(hash);
        }

        /// <summary>
        /// FileShare.ReadWrite allows the read while other handles have the file open for writing.
        /// A locked file is retried through ExecuteFileAction.
        /// </summary>
        public byte[] GetFileBytes(string path)
        {
            return this.ExecuteFileAction(
                () =>
                {
                    using (var output = new MemoryStream())
                    using (var input = File.Open(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                    {
                        input.CopyTo(output);
                        return output.ToArray();
                    }
                })
                ;
        }

        /// <summary>
        /// Length is tested before content because an empty array would also pass the all-zero
        /// test. This way empty data raises ByteArrayEmpty, not ByteArrayZeroedOut.
        /// </summary>
        public bool HasData(string path, byte[] bytes, bool raiseEvent = true)
        {
            if (bytes.Length == 0)
            {
                if (raiseEvent)
                {
                    this.OnByteArrayEmpty(path);
                }
                return false;
            }

            if (bytes.All(b => b == 0))
            {
                if (raiseEvent)
                {
                    this.OnByteArrayZeroedOut(path);
                }
                return false;
            }

            return true;
        }

        public bool IsEmptyFile(string path)
        {
            var bytes = this.GetFileBytes(path);
            return IsEmptyByteArray(bytes);
        }

        public bool IsZeroedOutFile(string path)
        {
            var bytes = this.GetFileBytes(path);
            return IsZeroedOutByteArray(bytes);
        }

        public bool VerifyBytes(string path, byte[] bytes, string hash, bool raiseEvent = true)
        {
            // The case-insensitive comparison lets an expected hex hash in upper case match the
            // lower-case text that HexHashConverter produces.
            var hashMatched = string.Equals(this.ComputeHash(bytes), hash, StringComparison.InvariantCultureIgnoreCase);
            if (!hashMatched && raiseEvent)
            {
                this.OnByteArrayHashMismatch(path);
            }
            return hashMatched;
        }

        public bool VerifyFile(string path, string hash, bool raiseEvent = true)
        {
            byte[] bytes;
            return this.VerifyFile(path, hash, out bytes, raiseEvent);
        }

        public bool VerifyFile(string path, string hash, out byte[] bytes, bool raiseEvent)
        {
            bytes = this.GetFileBytes(path);
            // Passing false keeps VerifyBytes from raising ByteArrayHashMismatch, so a bad file
            // raises only FileHashMismatch.
            var hashMatched = this.VerifyBytes(path, bytes, hash, false);

            if (!hashMatched && raiseEvent)
            {
                this.OnFileHashMismatch(path);
            }
            return hashMatched;
        }

        /// <summary>
        /// When checkForEmptyBytes is false, empty or zeroed data is written and hashed like any
        /// other data. The hash is checked against the bytes read back from disk, not against the
        /// array in memory.
        /// </summary>
        public bool VerifyWrite(string path, byte[] bytes, string hash, bool checkForEmptyBytes, bool raiseEvent)
        {
            if (checkForEmptyBytes)
            {
                if (!this.HasData(path, bytes, raiseEvent))
                {
                    return false;
                }
            }

            this.ExecuteFileAction(
                () =>
                {
                    File.WriteAllBytes(path, bytes);
                    return true;
                });

            return this.VerifyFile(path, hash, raiseEvent);
        }

        /// <summary>
        /// Only IOException is retried. Other exceptions propagate at once. With
        /// FileActionRetryCount 10, the eleventh IOException makes retryAttempt 11, which exceeds
        /// the count, so it is rethrown. A count of 0 allows a single attempt.
        /// </summary>
        protected T ExecuteFileAction<T>(Func<T> action)
        {
            var retryAttempt = 0;

            while (true)
            {
                try
                {
                    return action();
                }
                catch (IOException)
                {
                    retryAttempt++;
                    if (retryAttempt > this.FileActionRetryCount)
                    {
                        throw;
                    }
                    Thread.Sleep(this.FileActionRetryDelayInMilliseconds);
                }
            }
        }

        protected void OnByteArrayEmpty(string path)
        {
            // Handlers run synchronously on the calling thread before the verifying method returns
            // its result.
            if (this.ByteArrayEmpty != null)
            {
                this.ByteArrayEmpty(this, new FileResourceVerifierEventArgs(path));
            }
        }

        protected void OnByteArrayHashMismatch(string path)
        {
            if (this.ByteArrayHashMismatch != null)
            {
                this.ByteArrayHashMismatch(this, new FileResourceVerifierEventArgs(path));
            }
        }

        protected void OnByteArrayZeroedOut(string path)
        {
            if (this.ByteArrayZeroedOut != null)
            {
                this.ByteArrayZeroedOut(this, new FileResourceVerifierEventArgs(path));
            }
        }

        protected void OnFileHashMismatch(string path)
        {
            if (this.FileHashMismatch != null)
            {
                this.FileHashMismatch(this, new FileResourceVerifierEventArgs(path));
            }
        }

        #endregion Methods
    }

    public class FileResourceVerifierEventArgs : EventArgs
    {
        #region Constructors

        public FileResourceVerifierEventArgs(string path)
        {
            this.Path = path;
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// This is the path passed to the verifying method. For VerifyBytes and HasData it is only
        /// a label, and no file is read.
        /// </summary>
        public string Path { get; private set; }

        #endregion Properties
    }
}
