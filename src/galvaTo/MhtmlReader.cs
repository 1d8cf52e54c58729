/*
 * Parses an MHTML byte array into parts. The reader splits the top-level headers from the body,
 * finds the multipart boundary and cuts the body into sections; each MhtmlPart then parses its own
 * headers and decodes its body by transfer encoding and charset. SplitHeaders serves both levels.
 * Parts are kept in archive order, and Content picks the HTML text.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace galvaTo
{
    /// <summary>
    /// Reads an MHTML archive (a MIME multipart/related message). Data without a multipart
    /// header is read as one HTML part.
    /// </summary>
    public class MhtmlReader : IEnumerable
    {
        private readonly List<MhtmlPart> _parts = new List<MhtmlPart>();

        public MhtmlReader(byte[] data)
        {
            // ISO-8859-1 maps each byte to exactly one char, so the text can be split as a string
            // and each part's bytes recovered unchanged with the same encoding; null data gives
            // empty text.
            string text = Encoding.GetEncoding("ISO-8859-1").GetString(data ?? new byte[0]);
            Dictionary<string, string> headers;
            string body = MhtmlPart.SplitHeaders(text, out headers);
            string contentType;
            headers.TryGetValue("content-type", out contentType);
            // Example: a Content-Type of multipart/related; boundary="abc" gives the group abc and
            // the delimiter --abc; an unquoted value ended by ";" also matches.
            Match boundary = Regex.Match(contentType ?? string.Empty, "boundary=\"?([^\";]+)\"?", RegexOptions.IgnoreCase);

            if (!boundary.Success)
            {
                // With headers but no boundary, the whole text, headers included, becomes the
                // single part; with no headers, a text/html header is prefixed so that part is
                // typed as HTML and its body is the original text.
                _parts.Add(new MhtmlPart(headers.Count > 0 ? text : "Content-Type: text/html\r\n\r\n" + text));
                return;
            }

            string delimiter = "--" + boundary.Groups[1].Value;
            string[] sections = body.Split(new[] { delimiter }, StringSplitOptions.None);
            // The text before the first delimiter is the preamble; "--" after the last ends the archive.
            foreach (string section in sections.Skip(1))
            {
                if (section.StartsWith("--"))
                    break;
                // The line break after the delimiter line is removed so the part begins with its
                // own headers.
                _parts.Add(new MhtmlPart(section.TrimStart('\r', '\n')));
            }
        }

        /// <summary>
        /// The text of the first HTML part, or of the first part when none is HTML.
        /// </summary>
        public string Content
        {
            get
            {
                // A part without Content-Type counts as text/plain here, so it is picked only as
                // the fallback.
                MhtmlPart part = _parts.FirstOrDefault(p => p.ContentType.StartsWith("text/html", StringComparison.OrdinalIgnoreCase)) ?? _parts.FirstOrDefault();
                return part == null ? string.Empty : part.Source;
            }
        }

        public int Count
        {
            get { return _parts.Count; }
        }

        public MhtmlPart this[int index]
        {
            get { return _parts[index]; }
        }

        public IEnumerator GetEnumerator()
        {
            return _parts.GetEnumerator();
        }
    }

    /// <summary>
    /// One part of an MHTML archive, with its body decoded.
    /// </summary>
    public class MhtmlPart
    {
        public MhtmlPart(string text)
        {
            Dictionary<string, string> headers;
            string body = SplitHeaders(text, out headers);
            string value;

            // Only the media type before ";" is kept, e.g. "text/html; charset=utf-8" gives
            // "text/html"; a missing header means text/plain.
            ContentType = headers.TryGetValue("content-type", out value) ? value.Split(';')[0].Trim() : "text/plain";
            // Angle brackets and spaces are stripped from Content-ID; an empty or missing one
            // falls back to Content-Location as given.
            ContentId = headers.TryGetValue("content-id", out value) ? value.Trim('<', '>', ' ') : null;
            if (string.IsNullOrEmpty(ContentId) && headers.TryGetValue("content-location", out value))
                ContentId = value;

            // Compared lower-cased, so "Base64" decodes too; any other value, such as 7bit, keeps
            // the body bytes as they are.
            string encoding = headers.TryGetValue("content-transfer-encoding", out value) ? value.ToLowerInvariant() : string.Empty;
            // Bodies end with the line break before the next delimiter.
            body = body.EndsWith("\r\n") ? body.Substring(0, body.Length - 2) : body.TrimEnd('\n');
            if (encoding == "base64")
                BinaryData = Convert.FromBase64String(Regex.Replace(body, @"\s", string.Empty));
            else if (encoding == "quoted-printable")
                BinaryData = DecodeQuotedPrintable(body);
            else
                BinaryData = Encoding.GetEncoding("ISO-8859-1").GetBytes(body);

            Match charset = Regex.Match(headers.TryGetValue("content-type", out value) ? value : string.Empty, "charset=\"?([^\";]+)\"?", RegexOptions.IgnoreCase);
            // Source is decoded with the part's charset, or UTF-8 when none is given or the name
            // is unknown.
            Source = GetEncoding(charset.Success ? charset.Groups[1].Value : "utf-8").GetString(BinaryData);
        }

        public byte[] BinaryData { get; private set; }

        public string ContentId { get; private set; }

        public string ContentType { get; private set; }

        /// <summary>
        /// The decoded body as text.
        /// </summary>
        public string Source { get; private set; }

        internal static string SplitHeaders(string text, out Dictionary<string, string> headers)
        {
            headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            // The first blank line, CRLF or LF style, ends the header block.
            Match end = Regex.Match(text, @"\r?\n\r?\n");
            string head = end.Success ? text.Substring(0, end.Index) : text;
            // Without a "Name: value" first line there are no headers.
            if (!Regex.IsMatch(head, @"^[A-Za-z-]+:"))
                return text;

            string name = null;
            foreach (string line in head.Split('\n').Select(l => l.TrimEnd('\r')))
            {
                // A line beginning with space or tab continues the previous header, joined with
                // one space: "Content-Type: text/html;" then "\tcharset=utf-8" gives "text/html;
                // charset=utf-8".
                if (name != null && (line.StartsWith(" ") || line.StartsWith("\t")))
                {
                    headers[name] += " " + line.Trim();
                    continue;
                }
                int colon = line.IndexOf(':');
                if (colon > 0)
                {
                    // A repeated header keeps only its last value; lines with no colon after the
                    // first character are skipped.
                    name = line.Substring(0, colon).Trim().ToLowerInvariant();
                    headers[name] = line.Substring(colon + 1).Trim();
                }
            }
            // With headers but no blank line, the body is empty.
            return end.Success ? text.Substring(end.Index + end.Length) : string.Empty;
        }

        private static byte[] DecodeQuotedPrintable(string body)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                // Builds bytes, not chars: "=3D" becomes the single byte 0x3D, "=" followed by
                // neither a line break nor two hex digits is kept literally, and every other char
                // is written as its low byte.
                for (int index = 0; index < body.Length; index++)
                {
                    char c = body[index];
                    if (c == '=' && index + 1 < body.Length && (body[index + 1] == '\r' || body[index + 1] == '\n'))
                    {
                        // A soft line break joins two lines.
                        index += body[index + 1] == '\r' && index + 2 < body.Length && body[index + 2] == '\n' ? 2 : 1;
                    }
                    else if (c == '=' && index + 2 < body.Length && Uri.IsHexDigit(body[index + 1]) && Uri.IsHexDigit(body[index + 2]))
                    {
                        stream.WriteByte(Convert.ToByte(body.Substring(index + 1, 2), 16));
                        index += 2;
                    }
                    else
                    {
                        stream.WriteByte((byte)c);
                    }
                }
                return stream.ToArray();
            }
        }

        private static Encoding GetEncoding(string name)
        {
            try
            {
                // An unknown name makes GetEncoding throw ArgumentException, which falls back to
                // UTF-8 below.
                return Encoding.GetEncoding(name);
            }
            catch (ArgumentException)
            {
                return Encoding.UTF8;
            }
        }
    }
}
