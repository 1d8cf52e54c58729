// Stand-in for Microsoft Outlook's interop library (Microsoft.Office.Interop.Outlook): mail items, their body, recipients and attachments.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Mail;
using System.Text;
using System.Text.RegularExpressions;

namespace Microsoft.Office.Interop.Outlook
{
    public interface _MailItem
    {
        Attachments Attachments { get; }

        string Body { get; set; }

        OlBodyFormat BodyFormat { get; }

        Inspector GetInspector { get; }

        string HTMLBody { get; set; }

        Recipients Recipients { get; }

        AddressEntry Sender { get; }

        Account SendUsingAccount { get; }

        bool Sent { get; }

        string SentOnBehalfOfName { get; }

        NameSpace Session { get; }

        string Subject { get; }

        void Display(object Modal = null);

        MailItem Forward();

        MailItem Reply();

        MailItem ReplyAll();
    }

    public delegate void ItemEvents_10_PropertyChangeEventHandler(string Name);

    /// <summary>
    /// An item's events: PropertyChange names the property that changed.
    /// </summary>
    public interface ItemEvents_10_Event
    {
        event ItemEvents_10_PropertyChangeEventHandler PropertyChange;
    }

    public interface MailItem : _MailItem, ItemEvents_10_Event
    {
    }

    /// <summary>
    /// A mail. Its body is its HTML; Body is the text of it. Once its inspector's Word editor
    /// exists, the editor holds that text: a change made in the editor is carried into the HTML at
    /// the same place, and setting the body rewrites the editor's text.
    /// </summary>
    public class MailItemClass : MailItem
    {
        private const string EmptyBody = "<html><body></body></html>";

        private readonly ApplicationClass _application;
        private string _html = EmptyBody;
        private InspectorClass _inspector;
        private string _editorText;
        private string _signature;
        private OlBodyFormat _bodyFormat = OlBodyFormat.olFormatHTML;
        private Account _sendUsingAccount;
        private string _sentOnBehalfOfName = string.Empty;
        private string _subject = string.Empty;

        internal MailItemClass(ApplicationClass application)
        {
            _application = application;
            _sendUsingAccount = ((NameSpaceClass)application.Session).DefaultAccount;
        }

        public event ItemEvents_10_PropertyChangeEventHandler PropertyChange;

        public Attachments Attachments { get; } = new AttachmentsClass();

        public string Body
        {
            get
            {
                return ToText(HTMLBody, null).Replace("\r", "\r\n");
            }

            set
            {
                string text = (value ?? string.Empty).Replace("\r\n", "\n").Replace('\r', '\n');
                string[] lines = (text.EndsWith("\n") ? text.Substring(0, text.Length - 1) : text).Split('\n');

                HTMLBody = "<html><body>" + string.Concat(lines.Select(l => "<p>" + WebUtility.HtmlEncode(l) + "</p>")) + "</body></html>";
            }
        }

        public OlBodyFormat BodyFormat
        {
            get { return _bodyFormat; }
            set { Set(ref _bodyFormat, value, nameof(BodyFormat)); }
        }

        public Inspector GetInspector => _inspector ?? (_inspector = new InspectorClass(_application, this));

        public string HTMLBody
        {
            get
            {
                string text = EditorText();

                if (text != null && text != _editorText)
                {
                    _html = Splice(_html, _editorText, text);
                    _editorText = text;
                }

                return _html;
            }

            set
            {
                // A whole document put inside the body (as the add-in puts generated HTML in place
                // of a placeholder) is read as Word reads it: its body's content takes its place,
                // and that of a paragraph it fills.
                _html = Regex.Replace(value ?? EmptyBody, @"(?<=<body\b[^>]*>.*)(<p\b[^>]*>\s*)?<html\b[^>]*>.*?<body\b[^>]*>(.*?)</body>\s*</html>(?(1)\s*</p>)", "$2", RegexOptions.Singleline | RegexOptions.IgnoreCase);
                _signature = null;
                WriteEditor();
                PropertyChange?.Invoke(nameof(HTMLBody));
            }
        }

        public Recipients Recipients { get; } = new RecipientsClass();

        public AddressEntry Sender { get; private set; }

        public Account SendUsingAccount
        {
            get { return _sendUsingAccount; }
            set { Set(ref _sendUsingAccount, value, nameof(SendUsingAccount)); }
        }

        public bool Sent { get; private set; }

        public string SentOnBehalfOfName
        {
            get { return _sentOnBehalfOfName; }
            set { Set(ref _sentOnBehalfOfName, value, nameof(SentOnBehalfOfName)); }
        }

        public NameSpace Session => _application.Session;

        public string Subject
        {
            get { return _subject; }
            set { Set(ref _subject, value, nameof(Subject)); }
        }

        public void Display(object Modal = null)
        {
            _application.Recorded.Add("Display " + Subject);
            _application.Show(GetInspector);
        }

        public MailItem Forward()
        {
            MailItemClass forward = Respond("FW: ");

            foreach (AttachmentClass attachment in (AttachmentsClass)Attachments)
            {
                ((AttachmentsClass)forward.Attachments).Add(attachment.Copy());
            }

            return forward;
        }

        public MailItem Reply()
        {
            MailItemClass reply = Respond("RE: ");

            if (Sender != null)
            {
                reply.Recipients.Add(Sender.Address);
            }

            return reply;
        }

        public MailItem ReplyAll()
        {
            MailItem reply = Reply();
            string self = ((NameSpaceClass)Session).DefaultAccount.SmtpAddress;

            foreach (Recipient recipient in Recipients)
            {
                if (recipient.Type != (int)OlMailRecipientType.olBCC && !string.Equals(recipient.Address, self, StringComparison.OrdinalIgnoreCase))
                {
                    reply.Recipients.Add(recipient.Address).Type = recipient.Type;
                }
            }

            return reply;
        }

        /// <summary>
        /// Sends the mail: raises ItemSend and, unless a handler cancels, marks it sent by the
        /// session's user and closes its inspector.
        /// </summary>
        public void Send()
        {
            if (_application.OnItemSend(this))
            {
                Sent = true;
                Sender = Session.CurrentUser.AddressEntry;
                _application.Close(_inspector);
            }
        }

        /// <summary>
        /// Sets a property and raises PropertyChange with its name.
        /// </summary>
        private void Set<T>(ref T field, T value, string name)
        {
            field = value;
            PropertyChange?.Invoke(name);
        }

        /// <summary>
        /// Adds Outlook's signature for a new mail, or for a reply or forward, where the user
        /// writes: after an empty paragraph, above the mail answered.
        /// </summary>
        internal void InsertSignature(bool reply)
        {
            string signature = OutlookProfile.GetSignature(reply);

            if (signature != null)
            {
                int position = reply ? _html.IndexOf("<hr>", StringComparison.Ordinal) : _html.LastIndexOf("</body>", StringComparison.Ordinal);
                _html = _html.Insert(position, (reply ? string.Empty : "<p></p>") + "<div>" + signature + "</div>");
                _signature = ToText(signature, null).Trim('\r', ' ');
            }
        }

        /// <summary>
        /// Marks the signature Outlook added, while the body holds it, in the Word editor with
        /// the bookmark _MailAutoSig.
        /// </summary>
        internal void MarkSignature(Word.Document editor)
        {
            int start = string.IsNullOrEmpty(_signature) ? -1 : editor.Range().Text.IndexOf(_signature, StringComparison.Ordinal);

            if (start >= 0)
            {
                object from = start;
                object to = start + _signature.Length;
                object range = editor.Range(ref from, ref to);
                editor.Bookmarks.Add("_MailAutoSig", ref range);
            }
        }

        /// <summary>
        /// Puts the body's text into the Word editor, when there is one. Only the text that differs
        /// is replaced, the new put in before the old is deleted, so that bookmarks keep their
        /// places around it, as their anchors in the HTML keep them in Outlook.
        /// </summary>
        internal void WriteEditor()
        {
            Word.Document editor = _inspector?.Editor;

            if (editor != null)
            {
                string oldText = EditorText();
                string newText = ToText(_html, null);
                Differ(oldText, newText, out int prefix, out int suffix);
                object start = prefix;
                editor.Range(ref start, ref start).Text = newText.Substring(prefix, newText.Length - prefix - suffix);
                object from = newText.Length - suffix;
                object to = newText.Length - suffix + oldText.Length - prefix - suffix;
                editor.Range(ref from, ref to).Delete();
                _editorText = EditorText();
            }
        }

        /// <summary>
        /// The Word editor's text without its last paragraph mark, which the HTML does not hold;
        /// null while there is no editor.
        /// </summary>
        private string EditorText()
        {
            string text = _inspector?.Editor?.Range().Text;
            return text?.Remove(text.Length - 1);
        }

        /// <summary>
        /// The text of an HTML body as the Word editor holds it: tags dropped, entities decoded,
        /// white space collapsed, "\r" ending each paragraph or line. <paramref name="map"/>, when
        /// given, receives for each character the index in the HTML it comes from.
        /// </summary>
        internal static string ToText(string html, List<int> map)
        {
            StringBuilder text = new StringBuilder();

            for (int i = 0; i < html.Length;)
            {
                if (html[i] == '<')
                {
                    Match tag = Regex.Match(html.Substring(i), @"^<(/?)([a-zA-Z0-9:]+)[^>]*>|^<!--.*?-->", RegexOptions.Singleline);
                    string name = tag.Groups[2].Value.ToLowerInvariant();
                    bool closing = tag.Groups[1].Length > 0;
                    int next = i + Math.Max(tag.Length, 1);

                    if (!closing && (name == "head" || name == "style" || name == "script" || name == "title"))
                    {
                        int end = html.IndexOf("</" + name, next, StringComparison.OrdinalIgnoreCase);
                        next = end < 0 ? html.Length : end;
                    }
                    else if (name == "br" || (closing && Regex.IsMatch(name, "^(p|li|h[1-6])$")) || (closing && (name == "div" || name == "tr") && text.Length > 0 && text[text.Length - 1] != '\r'))
                    {
                        Append(text, map, "\r", i);
                    }

                    i = next;
                }
                else if (html[i] == '&' && Regex.Match(html.Substring(i, Math.Min(12, html.Length - i)), "^&#?[a-zA-Z0-9]+;") is Match entity && entity.Success)
                {
                    Append(text, map, WebUtility.HtmlDecode(entity.Value), i);
                    i += entity.Length;
                }
                else
                {
                    if (!char.IsWhiteSpace(html[i]))
                    {
                        Append(text, map, html[i].ToString(), i);
                    }
                    else if (text.Length > 0 && text[text.Length - 1] != ' ' && text[text.Length - 1] != '\r')
                    {
                        Append(text, map, " ", i);
                    }

                    i++;
                }
            }

            return text.ToString();
        }

        private static void Append(StringBuilder text, List<int> map, string value, int position)
        {
            text.Append(value);
            map?.AddRange(Enumerable.Repeat(position, value.Length));
        }

        /// <summary>
        /// Carries an edit of the body's text into its HTML: the characters that differ between the
        /// old and new text (after their common start and end) are replaced in the HTML, at the
        /// places those characters come from.
        /// </summary>
        private static string Splice(string html, string oldText, string newText)
        {
            Differ(oldText, newText, out int prefix, out int suffix);
            List<int> map = new List<int>();
            ToText(html, map);
            int bodyEnd = html.LastIndexOf("</body", StringComparison.OrdinalIgnoreCase);
            Func<int, int> position = index => index < map.Count ? map[index] : (bodyEnd < 0 ? html.Length : bodyEnd);
            int start = position(prefix);
            int end = Math.Max(start, position(oldText.Length - suffix));
            string inserted = WebUtility.HtmlEncode(newText.Substring(prefix, newText.Length - prefix - suffix)).Replace("\r", "<br>");

            return html.Substring(0, start) + inserted + html.Substring(end);
        }

        /// <summary>
        /// The lengths of the common start and end of two texts, not overlapping.
        /// </summary>
        private static void Differ(string oldText, string newText, out int prefix, out int suffix)
        {
            prefix = 0;
            suffix = 0;

            while (prefix < oldText.Length && prefix < newText.Length && oldText[prefix] == newText[prefix])
            {
                prefix++;
            }

            while (suffix < oldText.Length - prefix && suffix < newText.Length - prefix && oldText[oldText.Length - 1 - suffix] == newText[newText.Length - 1 - suffix])
            {
                suffix++;
            }
        }

        /// <summary>
        /// A new mail answering this one: the subject prefixed, the body quoting this one's.
        /// </summary>
        private MailItemClass Respond(string subjectPrefix)
        {
            Match body = Regex.Match(HTMLBody, "<body[^>]*>(.*)</body>", RegexOptions.Singleline | RegexOptions.IgnoreCase);

            MailItemClass answer = new MailItemClass(_application)
            {
                Subject = subjectPrefix + Subject,
                HTMLBody = "<html><body><p></p><hr>" + (body.Success ? body.Groups[1].Value : HTMLBody) + "</body></html>"
            };
            answer.InsertSignature(true);
            return answer;
        }
    }

    public interface Recipients : IEnumerable
    {
        int Count { get; }

        Recipient this[object Index] { get; }

        Recipient Add(string Name);
    }

    public interface Recipient
    {
        string Address { get; }

        AddressEntry AddressEntry { get; }

        PropertyAccessor PropertyAccessor { get; }

        bool Resolved { get; }

        int Type { get; set; }

        bool Resolve();
    }

    public interface AddressEntry
    {
        string Address { get; }

        OlAddressEntryUserType AddressEntryUserType { get; }

        PropertyAccessor PropertyAccessor { get; }

        ExchangeUser GetExchangeUser();
    }

    public interface ExchangeUser
    {
        string PrimarySmtpAddress { get; }
    }

    public interface PropertyAccessor
    {
        /// <summary>
        /// The value of a MAPI property given by its schema name; null when the item has none.
        /// </summary>
        dynamic GetProperty(string SchemaName);

        void SetProperty(string SchemaName, object Value);
    }

    /// <summary>
    /// The recipients of a mail, in the order they were added.
    /// </summary>
    public class RecipientsClass : Recipients
    {
        private readonly List<Recipient> _list = new List<Recipient>();

        public int Count => _list.Count;

        public Recipient this[object Index] => _list[Convert.ToInt32(Index) - 1];

        public Recipient Add(string Name)
        {
            Recipient recipient = new RecipientClass(Name, OlMailRecipientType.olTo);
            _list.Add(recipient);
            return recipient;
        }

        public IEnumerator GetEnumerator()
        {
            return _list.ToList().GetEnumerator();
        }
    }

    /// <summary>
    /// A recipient given by name or address. There is no directory here: a name that is a mail
    /// address resolves to that address (an SMTP entry); anything else does not resolve.
    /// </summary>
    public class RecipientClass : Recipient, AddressEntry
    {
        private const string PR_SMTP_ADDRESS = "http://schemas.microsoft.com/mapi/proptag/0x39FE001E";

        internal RecipientClass(string name, OlMailRecipientType type)
        {
            Name = name;
            Type = (int)type;

            try
            {
                Address = new MailAddress(name).Address;
                PropertyAccessor.SetProperty(PR_SMTP_ADDRESS, Address);
            }
            catch (Exception exception) when (exception is FormatException || exception is ArgumentException)
            {
            }
        }

        public string Address { get; }

        public AddressEntry AddressEntry => Address == null ? null : this;

        public OlAddressEntryUserType AddressEntryUserType => OlAddressEntryUserType.olSmtpAddressEntry;

        public string Name { get; }

        public PropertyAccessor PropertyAccessor { get; } = new PropertyAccessorClass();

        public bool Resolved { get; private set; }

        public int Type { get; set; }

        public ExchangeUser GetExchangeUser()
        {
            return null;
        }

        public bool Resolve()
        {
            Resolved = Address != null;
            return Resolved;
        }
    }

    /// <summary>
    /// The MAPI properties set on an item, by schema name.
    /// </summary>
    public class PropertyAccessorClass : PropertyAccessor
    {
        private readonly Dictionary<string, object> _properties = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

        public dynamic GetProperty(string SchemaName)
        {
            _properties.TryGetValue(SchemaName, out object value);
            return value;
        }

        public void SetProperty(string SchemaName, object Value)
        {
            _properties[SchemaName] = Value;
        }
    }

    public interface Attachments
    {
        int Count { get; }

        Attachment this[object Index] { get; }

        /// <summary>
        /// Attaches a copy of the file at <paramref name="Source"/>.
        /// </summary>
        Attachment Add(object Source, object Type = null, object Position = null, object DisplayName = null);
    }

    public interface Attachment
    {
        PropertyAccessor PropertyAccessor { get; }

        void Delete();
    }

    /// <summary>
    /// The attachments of a mail.
    /// </summary>
    public class AttachmentsClass : Attachments, IEnumerable
    {
        private readonly List<AttachmentClass> _list = new List<AttachmentClass>();

        public int Count => _list.Count;

        public Attachment this[object Index] => _list[Convert.ToInt32(Index) - 1];

        public Attachment Add(object Source, object Type = null, object Position = null, object DisplayName = null)
        {
            string path = (string)Source;

            return Add(new AttachmentClass(this, Path.GetFileName(path), File.ReadAllBytes(path)));
        }

        public IEnumerator GetEnumerator()
        {
            return _list.ToList().GetEnumerator();
        }

        internal AttachmentClass Add(AttachmentClass attachment)
        {
            attachment.Owner = this;
            _list.Add(attachment);
            return attachment;
        }

        internal void Remove(AttachmentClass attachment)
        {
            _list.Remove(attachment);
        }
    }

    /// <summary>
    /// A file attached to a mail: its name and a copy of its bytes.
    /// </summary>
    public class AttachmentClass : Attachment
    {
        private readonly byte[] _data;

        internal AttachmentClass(AttachmentsClass owner, string fileName, byte[] data)
        {
            Owner = owner;
            FileName = fileName;
            _data = data;
        }

        public string FileName { get; }

        public PropertyAccessor PropertyAccessor { get; } = new PropertyAccessorClass();

        internal AttachmentsClass Owner { get; set; }

        public void Delete()
        {
            Owner.Remove(this);
        }

        /// <summary>
        /// Writes the attached file back to disk.
        /// </summary>
        public void SaveAsFile(string Path)
        {
            File.WriteAllBytes(Path, _data);
        }

        internal AttachmentClass Copy()
        {
            return new AttachmentClass(null, FileName, _data);
        }
    }
}
