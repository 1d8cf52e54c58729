/*
 * Keeps named certificates in a thread-safe dictionary keyed case-insensitively, converts the
 * whole set to and from XML, and loads or saves it as plain or DPAPI-protected files. Every
 * mutation calls Change(), which reaches Changed() only outside a BeginUpdate/EndUpdate batch.
 * With AutoSave on and a file name recorded, Changed() writes the set back encrypted. The
 * challenge methods look up the named remote certificate and hand the work to Certificate.
 * ChallengeCollection separately remembers issued challenge strings per name with their issue
 * time, so a later answer can be checked against the stored challenge within a time window and
 * then discarded.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Collections;
using System.Security.Cryptography;
using System.Text;
using System.Xml;
using galvaTo.Threading;

namespace galvaTo.Encryption
{
    /// <summary>
    /// Derives from LockedObject for the locked accessors behind AutoSave and for the
    /// Change/Changed batching; the store itself is guarded through the dictionary's own lock
    /// calls.
    /// </summary>
    public class CertificateManager : LockedObject, System.Collections.IEnumerable
    {
        /// <summary>
        /// Keys compare with invariant culture ignoring case, so "Server" and "server" name the
        /// same entry and storing one replaces the other.
        /// </summary>
        private ThreadSafeDictionary<string, Certificate> fCertificates =
            new ThreadSafeDictionary<string, Certificate>(StringComparer.InvariantCultureIgnoreCase);
        private Boolean fAutoSave = false;
        /// <summary>
        /// Set by LoadFromFile and stays null for a manager that never loaded; SaveToFile(Boolean)
        /// and auto-save both depend on it.
        /// </summary>
        private String fFileName = null;

        #region Constructors
        public CertificateManager() { }

        /// <summary>
        /// AutoSave is switched on only after loading, so the Change() raised by the load does not
        /// immediately rewrite the file it came from.
        /// </summary>
        public CertificateManager(String fileName) : this() { LoadFromFile(fileName, true); }
        #endregion

        #region From and To text formats
        public String AsXml
        {
            get
            {
                // Holds the dictionary's read lock for the whole enumeration and releases it in
                // finally even when writing throws.
                fCertificates.LockReadOnly();
                try
                {
                    using (StringWriter stream = new StringWriter())
                    using (XmlWriter writer = XmlWriter.Create(stream, new XmlWriterSettings { Indent = true }))
                    {
                        writer.WriteStartDocument();
                        writer.WriteStartElement("certificates");

                        foreach (Certificate item in fCertificates.Values)
                            item.WriteXml(writer, true);

                        // WriteEndDocument closes the still-open certificates element, so an empty
                        // store gives an empty certificates element.
                        writer.WriteEndDocument();
                        writer.Flush();

                        return stream.ToString();
                    }
                }
                finally
                {
                    fCertificates.UnlockReadOnly();
                }
            }
            // Replaces the whole contents. BeginUpdate/EndUpdate wrap the Clear and the Add calls,
            // presumably so that Change notifications are batched into the final Change(). A null
            // or empty value leaves the store empty. Malformed XML throws before the store is
            // cleared.
            set
            {
                XmlDocument document = null;
                if (!String.IsNullOrEmpty(value))
                {
                    document = new XmlDocument();
                    document.LoadXml(value);
                }

                fCertificates.BeginUpdate();
                try
                {
                    Clear();
                    if (document == null)
                        return;

                    // Only certificate elements directly under a certificates root are read; a
                    // document with a different root leaves the store empty.
                    var nodeList = document.SelectNodes("/certificates/certificate");
                    foreach (XmlNode node in nodeList)
                    {
                        Certificate newItem = new Certificate();
                        newItem.ReadXml(node, false);
                        // Add skips items whose Name is still empty after ReadXml, and a later
                        // entry with an existing name replaces the earlier one.
                        Add(newItem);
                    }
                }
                finally
                {
                    fCertificates.EndUpdate();
                    Change();
                }
            }
        }
        #endregion

        public Boolean AutoSave
        {
            get { return GetLockedValue<Boolean>(ref fAutoSave); }
            set { SetLockedValue<Boolean>(ref fAutoSave, value); }
        }

        public Int32 Count
        {
            get { return fCertificates.Count; }
        }

        public Certificate this[String name]
        {
            get
            {
                Certificate result = null;
                // An unknown name gives null rather than an exception, which Challenge,
                // CreateResponse, Response and GetCertificate turn into a null or false result.
                return fCertificates.TryGetValue(name, out result) ? result : null;
            }
        }

        /// <summary>
        /// Stores under the certificate's own Name, replacing any entry with that name; a null
        /// certificate or empty name is ignored without a Change().
        /// </summary>
        public void Add(Certificate certificate)
        {
            if (certificate == null)
                return;

            if (String.IsNullOrEmpty(certificate.Name))
                return;

            fCertificates[certificate.Name] = certificate;
            Change();
        }

        /// <summary>
        /// Unlike Add, the key and the stored Name come from the name argument, overwriting
        /// whatever Certificate.Create produced; when Create returns null nothing is stored and
        /// Change() is not called.
        /// </summary>
        public void AddCertificate(String name, String certificate)
        {
            if (String.IsNullOrEmpty(name) || String.IsNullOrEmpty(certificate))
                return;

            Certificate cert = Certificate.Create(certificate);
            if (cert != null)
            {
                cert.Name = name;
                fCertificates[name] = cert;
                Change();
            }
        }

        /// <summary>
        /// The stored remote certificate builds the challenge, and the ref argument lets
        /// Certificate.Challenge pass a value back to the caller; null comes back when either
        /// certificate is missing.
        /// </summary>
        public String Challenge(String name, ref String challenge, Certificate localCertificate)
        {
            Certificate remoteCertificate = this[name];

            if (remoteCertificate == null || localCertificate == null)
                return null;

            return remoteCertificate.Challenge(ref challenge, localCertificate);
        }

        public void Clear()
        {
            fCertificates.Clear();
            Change();
        }

        public Boolean Contains(String name) 
        {
            return fCertificates.ContainsKey(name);
        }

        /// <summary>
        /// Mirrors Challenge: the stored remote certificate answers the challenge using the server
        /// certificate.
        /// </summary>
        public String CreateResponse(String name, String challenge, Certificate serverCertificate)
        {
            Certificate remoteCertificate = this[name];

            if (remoteCertificate == null || serverCertificate == null)
                return null;

            return remoteCertificate.CreateResponse(challenge, serverCertificate);
        }

        public String GetCertificate(String name)
        {
            Certificate cert = this[name];
            return (cert == null) ? null : cert.AsXml;
        }

        public IEnumerator GetEnumerator()
        {
             return fCertificates.Values.GetEnumerator();
        }

        /// <summary>
        /// Replaces any existing entry of that name with the certificate from Certificate.New and
        /// returns that instance.
        /// </summary>
        public Certificate IssueCertificate(String name)
        {
            if (String.IsNullOrEmpty(name))
                return null;

            Certificate result = Certificate.New(name);
            fCertificates[name] = result;
            Change();

            return result;
        }

        public void LoadFromFile(String fileName)
        {
            fFileName = fileName;

            // fFileName is recorded even when the file does not exist, so a later
            // SaveToFile(Boolean) creates it there. A file saved with encryption holds the
            // protected XML as base64 text.
            if (File.Exists(fileName))
            {
                String text = File.ReadAllText(fileName);
                // Text whose first non-blank character is "<" is taken as plain XML; anything else
                // is base64 decoded and unprotected for the current user, which throws if the text
                // is not base64 or another account protected it.
                AsXml = text.TrimStart().StartsWith("<") ? text : Encoding.UTF8.GetString(ProtectedData.Unprotect(Convert.FromBase64String(text), null, DataProtectionScope.CurrentUser));
            }
        }


        public void LoadFromFile(String fileName, Boolean autoSave)
        {
            LoadFromFile(fileName);
            // Set after loading, so a load started with AutoSave off never writes back.
            AutoSave = autoSave;
        }

        public void Remove(String name)
        {
            // Change() fires only when an entry was actually removed.
            if (fCertificates.Remove(name))
                Change();
        }

        /// <summary>
        /// Unlike Challenge and CreateResponse, verification runs on the local certificate, given
        /// the remote one from the store; a missing certificate yields false.
        /// </summary>
        public Boolean Response(String name, String response, String challenge, Certificate localCertificate)
        {
            Certificate remoteCertificate = this[name];

            if (remoteCertificate == null || localCertificate == null)
                return false;

            return localCertificate.Response(response, challenge, remoteCertificate);
        }

        /// <summary>
        /// With encrypt, the XML is protected for the current user and written as base64; otherwise
        /// plain XML is written. Write errors are swallowed, so a failed auto-save goes unnoticed.
        /// </summary>
        public void SaveToFile(String fileName, bool encrypt)
        {
            try
            {
                // The base64 form written here is what LoadFromFile recognises by the missing
                // leading "<".
                File.WriteAllText(fileName, encrypt ? Convert.ToBase64String(ProtectedData.Protect(Encoding.UTF8.GetBytes(AsXml), null, DataProtectionScope.CurrentUser)) : AsXml);
            }
            catch (Exception)
            {
            }
        }

        public void SaveToFile(Boolean encrypt)
        {
            // Throws before any write when neither LoadFromFile nor the file-name constructor has
            // recorded a path.
            if (String.IsNullOrEmpty(fFileName))
                throw new FileNotFoundException("No filename given.");

            SaveToFile(fFileName, encrypt);
        }

        protected override void Changed()
        {
            // Auto-save always writes encrypted, so a plain XML file that was loaded is stored as
            // base64 after its first change.
            if (AutoSave && !String.IsNullOrEmpty(fFileName))
                SaveToFile(true);
        }
    }

    /// <summary>
    /// Holds one pending challenge per name, keyed case-insensitively; adding again for a name
    /// replaces the earlier item and its issue time.
    /// </summary>
    public class ChallengeCollection
    {
        private ThreadSafeDictionary<string, ChallengeItem> fChallenges =
            new ThreadSafeDictionary<string, ChallengeItem>(StringComparer.InvariantCultureIgnoreCase);

        public ChallengeCollection()
        {
        }

        public string this[string name]
        {
            get
            {
                ChallengeItem challenge;
                // Returns the stored text with no age check; only IsValid looks at IssueDate.
                return fChallenges.TryGetValue(name, out challenge) ? challenge.Challenge : null;
            }
        }

        /// <summary>
        /// Keeps the caller's IssueDate as given, unlike the string overload, which stamps the
        /// current time.
        /// </summary>
        public void Add(String name, ChallengeItem challenge)
        {
            if (string.IsNullOrEmpty(name))
                return;

            fChallenges[name] = challenge;
        }

        public void Add(String name, String challenge)
        {
            if (String.IsNullOrEmpty(name))
                return;

            ChallengeItem item = new ChallengeItem()
            {
                Challenge = challenge,
                IssueDate = DateTime.Now
            };

            // IssueDate is local time, the same clock IsValid compares against.
            fChallenges[name] = item;
        }

        public Boolean Contains(String name)
        {
            return String.IsNullOrEmpty(name) ? false : fChallenges.ContainsKey(name);
        }

        public Boolean IsValid(string name, int intervalMinutes)
        {
            if (String.IsNullOrEmpty(name))
                return false;

            ChallengeItem item;
            if (!fChallenges.TryGetValue(name, out item))
                return false;

            // Expired only when issue time plus the interval lies strictly before now: with
            // interval 5, a challenge is still valid exactly 5 minutes after issue and invalid at
            // 5 minutes 1 second.
            if (item.IssueDate.AddMinutes(intervalMinutes) < DateTime.Now)
                return false;

            return true;
        }

        public Boolean IsValid(string name)
        {
            // Five minutes is the default window.
            return IsValid(name, 5);
        }

        public Boolean IsValid(string name, ref string challenge, int intervalMinutes)
        {
            // Check, read and removal run between the dictionary's Lock and Unlock, and the entry
            // is removed whether or not it was valid, so a challenge passes this check at most
            // once; when invalid, challenge is left unchanged.
            fChallenges.Lock();
            try
            {
                Boolean result = IsValid(name, intervalMinutes);
                if (result)
                    challenge = this[name];
                Remove(name);
                return result;
            }
            finally
            {
                fChallenges.Unlock();
            }
        }

        public void Remove(string name)
        {
            fChallenges.Remove(name);
        }
    }
}
