/*
 * Holds a payload and its content type. The bytes are passed in directly or as a Base64 string
 * that is decoded once in the constructor.
 */
using System;

namespace galvato.MicrosoftOfficeAddin
{
    public class LibraryResult
    {
        #region Constructors

        /// <summary>
        /// Convert.FromBase64String throws on null or malformed input, so no object is created in
        /// that case.
        /// </summary>
        public LibraryResult(string base64, string contentType)
            : this(Convert.FromBase64String(base64), contentType)
        {
        }

        public LibraryResult(byte[] data, string contentType)
        {
            Data = data;
            ContentType = contentType;
        }

        #endregion Constructors

        #region Properties

        public string ContentType { get; private set; }
        public byte[] Data { get; private set; }

        #endregion Properties
    }
}
