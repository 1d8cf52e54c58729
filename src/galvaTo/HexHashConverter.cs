/*
 * Converts hashes to and from lower-case hexadecimal text, two digits per byte.
 */
using System;
using System.Globalization;
using System.Linq;

namespace galvato
{
    public class HexHashConverter : IHashConverter
    {
        #region Methods

        public byte[] GetBytes(string text)
        {
            if (text == null)
            {
                throw new ArgumentNullException("text");
            }

            var textLength = text.Length;
            var bytes = new byte[textLength / 2];

            // Each pair of characters becomes one byte. "0aff" gives {0x0A, 0xFF}. An odd-length
            // string makes the last Substring throw.
            for (var index = 0; index < textLength; index += 2)
            {
                bytes[index / 2] = Convert.ToByte(text.Substring(index, 2), 16);
            }

            return bytes;
        }

        public string GetString(byte[] bytes)
        {
            if (bytes == null)
            {
                throw new ArgumentNullException("bytes");
            }
            return string.Concat(bytes.Select(b => b.ToString("x2", CultureInfo.InvariantCulture)));
        }

        #endregion Methods
    }
}
