// Stand-in for Office's reading of the system clipboard (shared by the hosts' paste): a stream put under a format is that format's content.
using System;
using System.Globalization;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using System.Windows.Forms;

namespace Microsoft.Office.Core
{
    /// <summary>
    /// The clipboard as Office reads it: a stream put there under a format is that format's bytes,
    /// under a text format its text. Mono hands such a stream back under a text format as its
    /// serialization, one character per byte, which is read back into the stream here.
    /// </summary>
    internal static class ClipboardContent
    {
        /// <summary>
        /// The clipboard's text, or the text of a stream put there under a text format.
        /// </summary>
        internal static string Text()
        {
            var serialized = Clipboard.GetData(DataFormats.Text) as string;
            return serialized != null && serialized.StartsWith("\0", StringComparison.Ordinal)
                ? AsText(new BinaryFormatter().Deserialize(new MemoryStream(Encoding.GetEncoding("iso-8859-1").GetBytes(serialized))))
                : Clipboard.GetText();
        }

        /// <summary>
        /// A stream's bytes as text (up to a closing nul), else the content as text.
        /// </summary>
        internal static string AsText(object data)
        {
            if (data is Stream stream)
            {
                using (var reader = new StreamReader(stream))
                {
                    return reader.ReadToEnd().TrimEnd('\0');
                }
            }
            return Convert.ToString(data, CultureInfo.InvariantCulture);
        }
    }
}
