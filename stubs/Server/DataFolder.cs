// Stand-in for the DocumentBuilder server: its data folder (settings, toolbar definition, templates, signatures) and the objects it serves.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Linq;
using galvato.MicrosoftOfficeAddin.DocumentBuilderApi;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Entities;

namespace Server
{
    /// <summary>
    /// The data folder:
    /// <code>
    /// Server.xml                       the settings, see that file
    /// DynamicToolbar/DynamicToolbar.xml   the toolbar definition (one application element per host)
    /// DynamicToolbar/Files/*, Images/*    files and images sent with it
    /// Templates/*                      the template files Server.xml names, in the Office stand-in's file formats
    /// Signatures/*                     the Outlook signature files
    /// </code>
    /// Templates become server objects under the path Server.xml gives them; smart parts created
    /// while the server runs join them. Deleting or renaming an object changes only this list.
    /// </summary>
    internal class DataFolder
    {
        public DataFolder(string folder)
        {
            Folder = Path.GetFullPath(folder);
            Settings = XDocument.Load(Path.Combine(Folder, "Server.xml")).Root;

            foreach (var template in Settings.Elements("template"))
            {
                var file = Path.Combine(Folder, (string)template.Attribute("file"));
                var item = new ServerObject((string)template.Attribute("path"), Path.GetExtension(file).TrimStart('.'), template);
                item.Data[string.Empty] = File.ReadAllBytes(file);
                Objects[item.Path] = item;
            }
        }

        public string Folder { get; }

        public XElement Settings { get; }

        public ConcurrentDictionary<string, ServerObject> Objects { get; } = new ConcurrentDictionary<string, ServerObject>(StringComparer.OrdinalIgnoreCase);

        public string ProjectName => Setting("project", "name", string.Empty);

        public string Culture => Setting("project", "culture", "en-US");

        /// <summary>
        /// An attribute of a child element of Server.xml's root.
        /// </summary>
        public string Setting(string element, string attribute, string defaultValue)
        {
            return (string)Settings.Element(element)?.Attribute(attribute) ?? defaultValue;
        }

        public bool BoolSetting(string element, string attribute)
        {
            return bool.Parse(Setting(element, attribute, "false"));
        }

        public static string Sha1Hex(byte[] data)
        {
            using (var sha1 = SHA1.Create())
            {
                return string.Concat(sha1.ComputeHash(data).Select(b => b.ToString("x2")));
            }
        }

        public static string Sha1Base64(byte[] data)
        {
            using (var sha1 = SHA1.Create())
            {
                return Convert.ToBase64String(sha1.ComputeHash(data));
            }
        }

        /// <summary>
        /// The file of any object (any culture) with this SHA-1 hash, with its data, or null.
        /// </summary>
        public FileInformation FindFile(string hash)
        {
            return Objects.Values
                .SelectMany(item => item.Data.Values.Select(data => item.GetFile(data, true)))
                .FirstOrDefault(file => string.Equals(file.Hash, hash, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// The toolbar definition with its files and images, read now, and a hash over all of
        /// them, so that the hash changes when any of them changes.
        /// </summary>
        public DynamicToolbarDefinitionDetails ReadToolbar()
        {
            var folder = Path.Combine(Folder, "DynamicToolbar");
            var definition = File.ReadAllText(Path.Combine(folder, "DynamicToolbar.xml"));
            var files = ReadToolbarFiles(Path.Combine(folder, "Files"));
            var images = ReadToolbarFiles(Path.Combine(folder, "Images"));

            var content = new List<byte>(Encoding.UTF8.GetBytes(definition));
            foreach (var file in files.Concat(images))
            {
                content.AddRange(Encoding.UTF8.GetBytes(file.Name));
                content.AddRange(file.Data);
            }

            return new DynamicToolbarDefinitionDetails
            {
                ProjectName = ProjectName,
                MajorVersion = int.Parse(Setting("project", "majorversion", "1")),
                MinorVersion = int.Parse(Setting("project", "minorversion", "0")),
                Hash = Sha1Hex(content.ToArray()),
                Definition = definition,
                HasDefinition = true,
                UserDialogLanguage = Culture,
                Files = files,
                Images = images
            };
        }

        /// <summary>
        /// The signature files as the add-in stores them: name and base64 SHA-1 hash.
        /// </summary>
        public EmailSignatureFile[] ReadSignatures()
        {
            var folder = Path.Combine(Folder, "Signatures");
            return !Directory.Exists(folder) ? new EmailSignatureFile[0] : Directory.GetFiles(folder)
                .Select(path => new EmailSignatureFile { Filename = Path.GetFileName(path), Data = File.ReadAllBytes(path) })
                .Select(file => { file.Hash = Sha1Base64(file.Data); return file; })
                .ToArray();
        }

        private static DynamicToolbarFile[] ReadToolbarFiles(string folder)
        {
            return !Directory.Exists(folder) ? new DynamicToolbarFile[0] : Directory.GetFiles(folder)
                .OrderBy(path => path, StringComparer.Ordinal)
                .Select(path => new DynamicToolbarFile { Name = Path.GetFileName(path), Data = File.ReadAllBytes(path), UploadTime = File.GetLastWriteTimeUtc(path) })
                .ToArray();
        }
    }

    /// <summary>
    /// A server object: a template or a smart part, with its file per culture ("" is the default).
    /// </summary>
    internal class ServerObject
    {
        public ServerObject(string path, string extension, XElement template)
        {
            Path = path;
            Extension = extension;
            Template = template;
        }

        public string Path { get; set; }

        public string Extension { get; }

        /// <summary>
        /// The template's element in Server.xml; null for a smart part.
        /// </summary>
        public XElement Template { get; }

        public ConcurrentDictionary<string, byte[]> Data { get; } = new ConcurrentDictionary<string, byte[]>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// The file of a culture, else the default one; null when there is neither.
        /// </summary>
        public byte[] GetData(string culture)
        {
            byte[] data;
            return Data.TryGetValue(culture ?? string.Empty, out data) || Data.TryGetValue(string.Empty, out data) ? data : null;
        }

        public FileInformation GetFile(byte[] data, bool withData)
        {
            return new FileInformation { IsSuccess = true, Hash = DataFolder.Sha1Hex(data), Extension = Extension, FileData = withData ? data : null };
        }
    }
}
