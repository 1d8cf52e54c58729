/*
 * Keeps a named RSA key pair together with an id and an issue date, turns it to and from a
 * certificate XML element, and runs text through EncryptedMessage for encryption, decryption and a
 * challenge-response exchange. New or Issue fills the key pair, while Create or the AsXml setter
 * loads one through ReadXml, the reading half of WriteXml. In the exchange, Challenge encrypts a
 * random GUID under this certificate and signs it with a second certificate. The holder of this
 * certificate answers with CreateResponse, passing that second certificate as authenticator. The
 * second certificate then checks the answer with Response, passing this one as authenticator.
 */
using System;
using System.Data.SqlClient;
using System.Xml;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace galvaTo.Encryption
{
  /// <summary>
  /// A named certificate holding an RSA key pair.
  /// </summary>
  public class Certificate
  {

    /// <summary>
    /// Filled lazily by Id and left untouched by Clear, so it keeps its value across ReadXml when
    /// the XML has no id attribute.
    /// </summary>
    private string fId;
    private DateTime fIssueDate;
    /// <summary>
    /// Clear replaces it with an empty KeyPair and Issue with a generated one; ReadXml fills the
    /// bytes of the pair that Clear made.
    /// </summary>
    private KeyPair fKey;
    private string fName;

    public Certificate()
    {
      Clear();
    }

    public Certificate(string name)
      : this()
    {
      fName = name;
    }

    public string AsXml
    {
      get
      {
        System.Xml.XmlWriterSettings settings = new System.Xml.XmlWriterSettings();
        settings.Encoding = Encoding.UTF8;

        using (StringWriter stringWriter = new StringWriter())
        {
          using (XmlWriter xmlWriter = XmlWriter.Create(stringWriter, settings))
          {
            xmlWriter.WriteStartDocument();
            // Passing false keeps the private key out of this text even when Key holds one, so
            // only the attributes and the public key are written.
            WriteXml(xmlWriter, false);
            xmlWriter.WriteEndDocument();
            // The writer buffers its output, so it is flushed before the StringWriter's text is
            // read; without this the returned string may be cut short.
            xmlWriter.Flush();
            return stringWriter.ToString();
          }
        } // end using 
      }
      set
      {
        System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
        // With a null resolver, the document does not fetch external resources such as a DTD while
        // parsing.
        doc.XmlResolver = null;
        doc.LoadXml(value);
        // Passing true makes ReadXml select a root element named certificate, and it throws
        // NullReferenceException when the root has another name.
        ReadXml(doc, true);
      }
    }

    public string Id
    {
      get
      {
        // Example: a certificate loaded without an id attribute gets a new GUID string the first
        // time Id is read, and that string is kept for later reads and for WriteXml.
        if (string.IsNullOrEmpty(fId))
        {
          fId = Guid.NewGuid().ToString();
        }
        return fId;
      }
    }

    public DateTime IssueDate
    {
      get
      {
        return fIssueDate;
      }
    }


    public KeyPair Key
    {
      get
      {
        return fKey;
      }
    }

    public string Name
    {
      get
      {
        // A null assigned through the setter is turned into an empty string here, so readers and
        // WriteXml never see null.
        if (fName == null)
        {
          fName = string.Empty;
        }
        return fName;
      }
      set
      {
        fName = value;
      }
    }


    private bool HasKey
    {
      get
      {
        return Key != null;
      }
    }

    /// <summary>
    /// Builds a certificate from text produced by AsXml or WriteXml; a missing certificate root
    /// makes the setter throw.
    /// </summary>
    public static Certificate Create(string certificate)
    {
      Certificate c = new Certificate();
      c.AsXml = certificate;
      return c;
    }

    /// <summary>
    /// Unlike the constructors, this generates a key pair and stamps the issue date with the local
    /// current time.
    /// </summary>
    public static Certificate New(string name)
    {
      Certificate result = new Certificate(name);
      result.Issue();
      return result;
    }

    /// <summary>
    /// The plain GUID comes back through the ref parameter so the caller can keep it for Response,
    /// and the returned envelope is what gets sent. With a null signer, the ref value is left as it
    /// was.
    /// </summary>
    public string Challenge(ref string challenge, Certificate signer)
    {
      // challenges that are not signed with a certificate are not supported
      if (signer == null)
      {
        return string.Empty;
      }

      // generate a random challenge
      challenge = Guid.NewGuid().ToString();
      // the response to this challenge is unique for each authenticator
      return EncryptAsXml(challenge, signer);
    }

    public void Clear()
    {
      fIssueDate = DateTime.MinValue;
      fName = string.Empty;
      fKey = new KeyPair();
    }


    /// <summary>
    /// Decrypts the challenge with this certificate's key while checking the authenticator's
    /// signature. It then encrypts the recovered text under the authenticator's key pair and signs
    /// it with this certificate's key pair, which is Challenge with the roles swapped.
    /// </summary>
    public string CreateResponse(string challenge, Certificate authenticator)
    {
      if (string.IsNullOrEmpty(challenge) || (authenticator == null))
      {
        return string.Empty;
      }

      // error holds the decrypted challenge text, or null when the signature check rejects the
      // message.
      string error = this.DecryptFromXml(challenge, authenticator);
      return authenticator.EncryptAsXml(error, this);
    }

    /// <summary>
    /// Expects base64 text as made by EncryptAsText. The message built here is unsigned and no
    /// authenticator key is passed, so the check in EncryptedMessage succeeds and the plaintext is
    /// returned unless an exception is thrown.
    /// </summary>
    public string Decrypt(string value)
    {
      RSAEncryptor encryptor = new RSAEncryptor();
      EncryptedMessage message = encryptor.CreateMessage(Key);
      return message.Decrypt(value) ? message.AsText : null;

    }

    public string Decrypt(byte[] value)
    {
      // EncryptedMessage.Decrypt(byte[]) always returns true, so this returns the decoded
      // plaintext of raw bytes from Encrypt and fails only by exception.
      RSAEncryptor encryptor = new RSAEncryptor();
      EncryptedMessage message = encryptor.CreateMessage(Key);
      return message.Decrypt(value) ? message.AsText : null;
    }

    /// <summary>
    /// With an authenticator, a signed envelope must verify against the authenticator's key and an
    /// unsigned envelope is rejected. Without one, an unsigned envelope passes. A rejected message
    /// yields null.
    /// </summary>
    public string DecryptFromXml(string value, Certificate authenticator)
    {
      RSAEncryptor enc = new RSAEncryptor();
      EncryptedMessage message = enc.CreateMessage(Key);

      bool result = false;
      if (authenticator == null)
      {
        result = message.DecryptFromXml(value);
      }
      else
      {
        result = message.DecryptFromXml(value, authenticator.Key);
      }

      return (result) ? message.AsText : null;
    }

    /// <summary>
    /// A null or empty value is skipped by EncryptedMessage.Encrypt and leaves Value null, so null
    /// is returned.
    /// </summary>
    public byte[] Encrypt(string value)
    {
      RSAEncryptor encryptor = new RSAEncryptor();
      EncryptedMessage message = encryptor.CreateMessage(Key);
      message.Encrypt(value);
      return message.Value;
    }

    /// <summary>
    /// Gives the base64 form that Decrypt(string) expects. For a null or empty value,
    /// Convert.ToBase64String receives null and throws ArgumentNullException.
    /// </summary>
    public string EncryptAsText(string value)
    {
      RSAEncryptor encryptor = new RSAEncryptor();
      EncryptedMessage message = encryptor.CreateMessage(Key);
      message.Encrypt(value);
      return Convert.ToBase64String(message.Value);
    }

    /// <summary>
    /// With a signer, the signature is taken over the plaintext using the signer's key before
    /// encryption, and it travels beside the ciphertext in the envelope.
    /// </summary>
    public string EncryptAsXml(string value, Certificate signer)
    {
      RSAEncryptor encryptor = new RSAEncryptor();
      EncryptedMessage message = encryptor.CreateMessage(Key);
      if (signer == null)
      {
        message.Encrypt(value);
      }
      else
      {
        message.Encrypt(value, signer.Key);
      }
      return message.AsXml;
    }

    public void Issue()
    {
      fKey = RSAEncryptor.MakeKeyPair();
      // DateTime.Now has Local kind, so WriteXml writes this date without converting it.
      fIssueDate = DateTime.Now;
    }

    /// <summary>
    /// Retreives the certificate info from an xml node.
    /// If the select flag is set, then it will first attempt to 
    /// select the certificate node. The certificate node is an element
    /// with the tag 'certificate'. If the element is found, then the 
    /// attributes and the certificate sub-elements will be read.
    /// If the element is not found, then an exception is thrown.
    /// 
    /// For a given certificate node, the name, id and issuedate
    /// attributes are read when present.
    /// The certificate node may have 2 sub-elements - the public-key 
    /// and the private-key.
    /// </summary>
    public void ReadXml(System.Xml.XmlNode node, bool select)
    {
      // Clearing first means that any attribute or key element missing from the XML leaves the
      // default rather than the earlier value; the id is the exception, because Clear keeps fId.
      Clear();
      if (node != null)
      {
        XmlNode certNode = node;
        if (select)
        {
          certNode = node.SelectSingleNode("certificate");
          if (certNode == null)
          {
            throw new System.NullReferenceException("Certificate.ReadXml: certifcate not found.");
          }
        }
        XmlAttribute attr;
        attr = certNode.Attributes["name"];
        if (attr != null)
        {
          fName = attr.Value;
        }
        attr = certNode.Attributes["id"];
        if (attr != null)
        {
          fId = attr.Value;
        }
        attr = certNode.Attributes["issuedate"];
        if (attr != null)
        {
          // Like the ToString call in WriteXml, this parses with the current culture; when parsing
          // fails, fIssueDate becomes DateTime.MinValue.
          DateTime.TryParse(attr.Value, out fIssueDate);
        }
        XmlNode subNode;

        subNode = certNode.SelectSingleNode("privatekey");
        if (subNode != null)
        {
          // Key is the empty pair that Clear just created, so each half is set only when its
          // element exists; InnerXml must be plain base64, as WriteBase64 produces.
          Key.PrivateKey = System.Convert.FromBase64String(subNode.InnerXml);
        }
        subNode = certNode.SelectSingleNode("publickey");
        if (subNode != null)
        {
          Key.PublicKey = System.Convert.FromBase64String(subNode.InnerXml);
        }
      }
    }

    /// <summary>
    /// Returns true only when the answer decrypts with this certificate's key, passes the
    /// authenticator's signature check and equals the stored challenge. Example: if Challenge
    /// returned a GUID in challenge, a response that decrypts to that same string gives true; a
    /// null decryption or any other text gives false.
    /// </summary>
    public bool Response(string response, string challenge, Certificate authenticator)
    {
      if (string.IsNullOrEmpty(response) || string.IsNullOrEmpty(challenge) || authenticator == null)
      {
        return false;
      }
      string error = this.DecryptFromXml(response, authenticator);
      if (string.IsNullOrEmpty(error))
      {
        return false;
      }
      return challenge == error;
    }



    public void WriteXml(System.Xml.XmlWriter writer, bool includePrivateKey)
    {
      if (writer != null)
      {

        writer.WriteStartElement("certificate");

        writer.WriteStartAttribute("name");
        writer.WriteString(Name);
        writer.WriteEndAttribute();

        writer.WriteStartAttribute("id");
        writer.WriteString(Id);
        writer.WriteEndAttribute();

        writer.WriteStartAttribute("issuedate");
        // UTC dates are shifted to local time before formatting; other kinds are written as
        // stored, in the current culture's default format that ReadXml parses back.
        writer.WriteString((IssueDate.Kind == DateTimeKind.Utc ? IssueDate.ToLocalTime() : IssueDate).ToString());
        writer.WriteEndAttribute();
        // The private key is written only when requested and present, while the public key is
        // written whenever it is present.
        if (includePrivateKey && Key.HasPrivateKey)
        {
          writer.WriteStartElement("privatekey");
          writer.WriteBase64(Key.PrivateKey, 0, Key.PrivateKey.Length);
          writer.WriteEndElement();
        }
        if (Key.HasPublicKey)
        {
          writer.WriteStartElement("publickey");
          writer.WriteBase64(Key.PublicKey, 0, Key.PublicKey.Length);
          writer.WriteEndElement();
        }

        writer.WriteEndElement();
      }
    }
  }
}
