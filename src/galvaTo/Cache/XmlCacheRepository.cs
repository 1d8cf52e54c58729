using galvaTo.Cache.Interfaces;
using galvato;
using galvato.Tools;
using galvato.MicrosoftOfficeAddin;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Threading;
using System.Xml;

namespace galvaTo.Cache
{
    /// <summary>
    /// A cache file repository persisted in XML.
    /// </summary>
    public class XmlCacheRepository : ICacheFileRepository
    {
        #region Constants

        private const string ATTR_HASH = "hash";
        private const string ATTR_NAME = "name";
        private const string TAG_DIRECTORY = "directory";
        private const string TAG_FILE = "file";
        private const string TAG_REPOSITORY = "repository";

        #endregion

        #region Private Memebers

        private XmlNode _Repository;
        private readonly XmlDocument _Document = new XmlDocument();
        private OfficeAddinFileResourceVerifier _fileResourceVerifier = new OfficeAddinFileResourceVerifier(new Base64HashConverter());
        #endregion

        #region Properties

        private XmlDocument Document { get { return _Document; } }

        /// <summary>
        /// Gets the file name.
        /// </summary>
        public string Filename
        {
            get;
            private set;
        }

        private XmlNode Repository
        {
            get
            {
                if (_Repository == null)
                {
                    // The root is resolved lazily. Reload sets _Repository to null, so the next
                    // access picks up the newly loaded document.
                    Invalidate();
                }
                return _Repository;
            }
        }

        #endregion

        #region Construction

        /// <summary>
        /// Initializes a new instance of the <see cref="XmlCacheRepository"/> class.
        /// </summary>
        /// <param name="fname">The filename.</param>
        public XmlCacheRepository(string fname)
        {
            // A null or empty file name is rejected before anything is loaded.
            ObjectExtentions.ThrowIfNullOrEmpty(fname, "fname");
            Load(fname, true);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Clears this repository.
        /// </summary>
        public void Clear()
        {
            Clear(Repository);
            // The nodes are removed in memory and the index file is deleted without a Commit. The
            // next change writes the file again.
            File.Delete(Filename);
        }

        void ICacheFileRepository.Clear()
        {
            this.Clear();
        }

        #region Directory

        /// <summary>
        /// Creates a new directory.
        /// </summary>
        /// <param name="path">The path.</param>
        public void CreateDirectory(string path)
        {
            string name = null;
            string directory = null;
            Split(path, out directory, out name);
            XmlNode parent = Find(directory, true);
            CreateDirectory(parent, name);
            Commit();
        }

        void ICacheFileRepository.CreateDirectory(string path)
        {
            CreateDirectory(path);
        }

        #endregion

        #region File

        /// <summary>
        /// Creates a new file.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <param name="data">The data.</param>
        public void CreateFile(string path, byte[] data)
        {
            string name = null;
            string directory = null;
            Split(path, out directory, out name);
            string hash = Hash(data);
            CreateFile(directory, name, hash, data);
            Commit();
        }

        void ICacheFileRepository.CreateFile(string path, byte[] data)
        {
            CreateFile(path, data);
        }

        /// <summary>
        /// Deletes a file or directory.
        /// </summary>
        /// <param name="path">The path.</param>
        public void Delete(string path)
        {
            ObjectExtentions.ThrowIfNullOrEmpty(path, "path");
            string name = null;
            string directory = null;
            Split(path, out directory, out name);
            XmlNode parent = Find(directory, false);
            // The parent folder must already exist. Deleting under a missing folder throws instead
            // of creating it.
            ObjectExtentions.ThrowIfNull(parent, "path");
            Delete(parent, name);
            Commit();
        }

        void ICacheFileRepository.Delete(string path)
        {
            Delete(path);
        }

        bool ICacheFileRepository.DirectoryExists(string path)
        {
            return IsDirectory(Exists(path));
        }

        /// <summary>
        /// Determines whether the file or directory exists.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <returns>
        ///   <c>0</c> if not found, 
        ///   <c>-1</c> if directory, 
        ///   <c>+1</c> if file.
        /// </returns>
        public int Exists(string path)
        {
            XmlNode node = Find(path, false);
            return Exists(node);
        }

        int ICacheFileRepository.Exists(string path)
        {
            return Exists(path);
        }

        bool ICacheFileRepository.FileExists(string path)
        {
            return IsFile(Exists(path));
        }

        /// <summary>
        /// Gets the file for the specified path.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <param name="includeData">If set to <c>true</c> load include the file data.</param>
        public CacheFile GetFile(string path, bool includeData)
        {
            string name = null;
            string directory = null;
            Split(path, out directory, out name);
            // createDirectory is true here, so reading from a missing folder creates it in memory.
            // No Commit follows in this method.
            XmlNode parent = Find(directory, true);
            ObjectExtentions.ThrowIfNull(parent, "parent");
            Validate(name);
            string hash = null;
            byte[] data = null;
            GetFile(parent, name, out data, out hash, includeData);
            return CacheFile.Create(path, hash, data);
        }

        ICacheFile ICacheFileRepository.GetFile(string path, bool includeData)
        {
            return GetFile(path, includeData);
        }

        /// <summary>
        /// Gets the file for the specified hash.
        /// </summary>
        /// <param name="hash">The hash.</param>
        /// <param name="includeData">If set to <c>true</c> load include the file data.</param>
        public CacheFile GetFileByHash(string hash, bool includeData)
        {
            string path = FindByHash(hash);
            return GetFile(path, includeData);
        }

        ICacheFile ICacheFileRepository.GetFileByHash(string hash, bool includeData)
        {
            return GetFileByHash(hash, includeData);
        }

        /// <summary>
        /// Gets the hash for the given path.
        /// </summary>
        public string GetFileHash(string path)
        {
            XmlNode node = Find(path, false);
            return GetHash(node);
        }

        /// <summary>
        /// Gets the file paths.
        /// </summary>
        /// <param name="includeData">If set to <c>true</c> load include the file data.</param>
        public IEnumerable<ICacheFile> GetFiles(bool includeData = false)
        {
            List<CacheFile> files = new List<CacheFile>();
            GetFiles(Repository, files, includeData);
            return files;
        }

        string[] ICacheFileRepository.GetFiles()
        {
            List<string> files = new List<string>();
            // Only the paths are collected, so no file data is loaded.
            foreach (ICacheFile file in GetFiles())
            {
                files.Add(file.Filename);
            }
            return files.ToArray();
        }

        /// <summary>
        /// Gets the hash for the given data.
        /// </summary>
        public string Hash(byte[] data)
        {
            // Null or empty data gets the empty hash. FindByHash rejects an empty hash, so such
            // files can only be reached by path.
            if (data == null || data.Length == 0) return string.Empty;
            // A SHA-1 digest is 20 bytes, which is always 28 Base64 characters.
            return Convert.ToBase64String(SHA1.Create().ComputeHash(data));
        }

        public bool IsDirectory(int value)
        {
            return (value == -1);
        }

        bool ICacheFileRepository.IsDirectory(int value)
        {
            return IsDirectory(value);
        }

        public bool IsFile(int value)
        {
            return (value == 1);
        }

        bool ICacheFileRepository.IsFile(int value)
        {
            return IsFile(value);
        }

        /// <summary>
        /// Lists the specified directory.
        /// </summary>
        /// <param name="path">The path, use '\\' as seperator.</param>
        public string[] List(string path)
        {
            List<string> list = new List<string>();
            XmlNode parent = Find(path, false);
            // The names of both files and directories are returned, in document order.
            foreach (XmlNode node in parent.ChildNodes)
            {
                list.Add(GetName(node));
            }
            return list.ToArray();
        }

        string[] ICacheFileRepository.List(string path)
        {
            return List(path);
        }

        /// <summary>
        /// Loads the specified path and names.
        /// </summary>
        /// <param name="fileName">Name of the xml.</param>
        /// <param name="allowCreate">if set to <c>true</c> allow create when not existing.</param>
        /// <exception cref="System.IO.FileNotFoundException">When file not found and not allow create.</exception>
        public void Load(string fileName, bool allowCreate = false)
        {
            Filename = fileName;
            // Reload returns false both for a missing file and for one that fails to parse. With
            // allowCreate set, either case goes on with the in-memory document, and the first
            // Commit overwrites the file.
            if (!Reload())
            {
                if (!allowCreate)
                {
                    throw new FileNotFoundException(string.Format("File '{0} not found.", Filename));
                }
            }
        }
        #endregion

        #endregion

        #region Protected

        protected void IOExceptionRetry(Action action)
        {
            int tryCount = 0;
            while (true)
            {
                try
                {
                    action();
                }
                catch (IOException)
                {
                    Thread.Sleep(200);
                    // The sleep comes before the count check. Up to 11 attempts are made, each
                    // failure waits 200 ms, and the 11th failure rethrows after about 2.2 s in
                    // total. Exceptions that are not IOException pass through at once.
                    if (++tryCount > 10) throw;
                    continue;
                }
                break;
            }
        }

        /// <summary>
        /// Check for empty parent directory. Parent directory will be deleted.
        /// </summary>
        /// <param name="parent">The parent.</param>
        private void CheckParent(XmlNode parent)
        {
            if (parent == Repository || parent.ChildNodes.Count > 0) return;
            Delete(parent.ParentNode, GetName(parent));
        }

        /// <summary>
        /// Clears the directory specified.
        /// </summary>
        private void Clear(XmlNode node)
        {
            if (node == null) return;
            foreach (XmlNode child in node.ChildNodes.Cast<XmlNode>().ToList())
            {
                Delete(node, GetName(child));
            }
        }

        /// <summary>
        /// Commits the document back to file.
        /// </summary>
        private void Commit()
        {
            // Save, then check that the written file is not zeroed out. A zeroed file is reported
            // and turned into an IOException, so IOExceptionRetry saves it again. After the last
            // try the exception reaches the caller.
            this.IOExceptionRetry(() =>
            {
                Document.Save(Filename);
                // Save alone can finish without error and still leave an empty file, so the file
                // is checked after every save.
                if (_fileResourceVerifier.IsZeroedOutFile(Filename))
                {
                    OfficeAddinEventHelper.HandleEvent(OfficeAddinEventId.SystemErrorSavedRepositoryIsZeroedOut, new string[] { Filename }, false);
                    throw new IOException();//Retry
                }
            });
        }

        /// <summary>
        /// Creates the directory.
        /// </summary>
        /// <param name="parent">The parent.</param>
        /// <param name="name">The name.</param>
        /// <returns>The XML node of the created directory.</returns>
        private XmlNode CreateDirectory(XmlNode parent, string name)
        {
            ObjectExtentions.ThrowIfNull(parent, "parent");
            ObjectExtentions.ThrowIfNullOrEmpty(name, ATTR_NAME);
            Validate(name);
            Validate(parent, name);
            string path = GetPath(parent);
            // The directory is created in the subclass store before its XML node, so a failure
            // there leaves the index untouched.
            CreateDirectory(path, name);
            XmlElement child = Document.CreateElement(TAG_DIRECTORY);
            child.SetAttribute(ATTR_NAME, name);
            parent.AppendChild(child);
            return child;
        }

        /// <summary>
        /// Creates the file.
        /// </summary>
        /// <param name="directory">The directory.</param>
        /// <param name="name">The name.</param>
        /// <param name="hash">The hash.</param>
        /// <param name="data">The data.</param>
        private void CreateFile(string directory, string name, string hash, byte[] data)
        {
            XmlNode parent = Find(directory, true);
            ObjectExtentions.ThrowIfNull(parent, "parent");
            Validate(name);
            // The subclass store is written before the index. If it throws, the XML is unchanged
            // and nothing is committed.
            CreateFile(directory, name, data);
            // An existing entry with this name is reused and only its hash is overwritten, so
            // writing again to a path replaces the file instead of adding a duplicate.
            XmlElement child = Find(parent, name) as XmlElement;
            if (child == null)
            {
                child = Document.CreateElement(TAG_FILE);
                child.SetAttribute(ATTR_NAME, name);
                parent.AppendChild(child);
            }
            child.SetAttribute(ATTR_HASH, hash);
        }

        /// <summary>
        /// Deletes the file or directory.
        /// </summary>
        /// <param name="parent">The parent.</param>
        /// <param name="name">The name.</param>
        private void Delete(XmlNode parent, string name)
        {
            XmlNode node = Find(parent, name);
            if (node == null)
            {
                throw new FileNotFoundException(string.Format("File not found '{0}'", name));
            }
            string path = Combine(GetPath(parent), name);
            int value = Exists(node);
            if (IsDirectory(value))
            {
                // Children are deleted first, so the subclass store drops the files before their
                // directory.
                Clear(node);
                // Removing the last child already deleted this empty directory through CheckParent.
                if (node.ParentNode != parent) return;
                DeleteDirectory(path);
            }
            else if (IsFile(value))
            {
                DeleteFile(path);
            }
            // The subclass store has already been updated when the XML node is removed. If
            // DeleteFile or DeleteDirectory throws, the index keeps the entry.
            parent.RemoveChild(node);
            // This runs after the node is removed. It removes the parent if it is now empty, and
            // that Delete checks its own parent in turn. Deleting the only file in "a\\b"
            // therefore removes "b" and then "a", stopping at the repository root.
            CheckParent(parent);
        }

        /// <summary>
        /// Determines whether the specified name exists.
        /// </summary>
        /// <param name="parent">The parent xml node.</param>
        /// <param name="name">The name.</param>
        /// <returns>
        ///   <c>true</c> if the specified name exists; otherwise, <c>false</c>.
        /// </returns>
        private bool Exists(XmlNode parent, string name)
        {
            return Find(parent, name) != null;
        }

        /// <summary>
        /// Determines whether the specified path exists.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <param name="tag">The tag (file / directory).</param>
        private bool Exists(string path, string tag)
        {
            XmlNode node = Find(path);
            if (node == null) return false;
            return (string.Compare(node.LocalName, tag, true) == 0);
        }

        /// <summary>
        /// Exists the specified node.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <returns>
        ///   <c>0</c> if not found, 
        ///   <c>-1</c> if directory, 
        ///   <c>+1</c> if file.
        /// </returns>
        private int Exists(XmlNode node)
        {
            if (node != null)
            {
                if (string.Compare(node.LocalName, TAG_DIRECTORY, true) == 0) return -1;
                if (string.Compare(node.LocalName, TAG_FILE, true) == 0) return +1;
            }
            return 0;
        }

        /// <summary>
        /// Finds the XML node by the node name.
        /// </summary>
        /// <param name="parent">The parent.</param>
        /// <param name="name">The name.</param>
        private XmlNode Find(XmlNode parent, string name)
        {
            // The name goes inside '...'. A name that has passed Validate holds no apostrophe, so
            // it cannot end the literal early. The match is on the name attribute, so a file and a
            // directory with the same name collide.
            return parent.SelectSingleNode(string.Format("*[@{0}='{1}']", ATTR_NAME, name));
        }

        /// <summary>
        /// Finds the XML node by the directory path.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <param name="createDirectory">If set to <c>true</c> directories will be created.</param>
        /// <returns></returns>
        /// <exception cref="System.ArgumentException">Invalid name.</exception>
        private XmlNode Find(string path, bool createDirectory = false)
        {
            // Forward slashes are turned into backslashes and one leading separator is dropped, so
            // "/a/b", "\\a\\b" and "a\\b" find the same node. A null or empty result means the
            // root.
            path = InspectPath(path);
            if (string.IsNullOrEmpty(path))
            {
                return Repository;
            }
            string[] names = path.Split('\\');
            XmlNode parent = Repository;
            for (int i = 0; i < names.Length; i++)
            {
                // Every segment is checked, so a doubled separator such as "a\\\\b" yields an
                // empty segment and throws.
                Validate(names[i]);
                XmlNode node = Find(parent, names[i]);
                if (node == null)
                {
                    if (createDirectory)
                    {
                        // Missing intermediate directories are created one by one, each also in
                        // the subclass store. They reach disk only when the calling public method
                        // commits.
                        node = CreateDirectory(parent, names[i]);
                    }
                    else
                    {
                        return null;
                    }
                }
                parent = node;
            }
            return parent;
        }

        /// <summary>
        /// Finds the XML node by the full filename.
        /// </summary>
        /// <param name="path">The full path including name.</param>
        /// <param name="name">Returns the name.</param>
        /// <param name="createDirectory">Create directory for nodes.</param>
        /// <exception cref="System.ArgumentException">
        /// Path cannot be empty.
        /// or
        /// Invalid name.
        /// </exception>
        private XmlNode Find(string path, out string name, bool createDirectory = false)
        {
            if (string.IsNullOrEmpty(path))
            {
                throw new ArgumentException("Path cannot be empty.");
            }
            string directory = null;
            Split(path, out directory, out name);
            Validate(name);
            return Find(directory, createDirectory);
        }

        /// <summary>
        /// Gets the full path from hash.
        /// </summary>
        /// <param name="hash">The hash.</param>
        private string FindByHash(string hash)
        {
            if (string.IsNullOrEmpty(hash))
            {
                throw new ArgumentNullException("Hash cannot be empty.");
            }
            // The search starts at the document root, and "//" matches at any depth. Base64 hashes
            // use only A-Z, a-z, 0-9, '+', '/' and '=', so the quoting holds. When several files
            // share one hash, the first in document order wins.
            string query = string.Format("//*[@{0}='{1}']", ATTR_HASH, hash);
            XmlNode node = Repository.SelectSingleNode(query);
            // An unknown hash gives an empty path. GetFile then splits it into an empty name, and
            // Validate throws ArgumentException.
            if (node == null) return string.Empty;
            return GetPath(node);
        }

        /// <summary>
        /// Gets the file and hash.
        /// </summary>
        /// <param name="parent">Parent nde.</param>
        /// <param name="name">The name.</param>
        /// <param name="data">The data.</param>
        /// <param name="hash">Returns the hash.</param>
        /// <param name="includeBinary">If set to <c>true</c> include the binary data.</param>
        /// <exception cref="ArgumentNullException">node</exception>
        private void GetFile(XmlNode parent, string name, out byte[] data, out string hash, bool includeBinary)
        {
            XmlNode node = Find(parent, name);
            // The directory exists at this point, but the file entry must also exist, or an
            // exception is thrown.
            ObjectExtentions.ThrowIfNull(node, ATTR_NAME);
            string path = GetPath(parent);
            hash = GetHash(node);
            // Without includeBinary only the index is read, and data stays null.
            data = includeBinary ? GetFile(path, name) : null;
        }

        /// <summary>
        /// Gets the files.
        /// </summary>
        private void GetFiles(XmlNode parent, List<CacheFile> files, bool includeBinary)
        {
            if (parent == null) return;
            string path = GetPath(parent);
            foreach (XmlNode child in parent.ChildNodes)
            {
                XmlElement element = child as XmlElement;
                // Every child of a directory is expected to be an element created by this class.
                string name = element.GetAttribute(ATTR_NAME);
                int value = Exists(child);
                if (IsFile(value))
                {
                    string filename = GetPath(path, name);
                    string hash = GetHash(child);
                    // Entries the subclass store reports as missing are left out of the list. The
                    // base implementation always reports them as present.
                    if (FileExists(path, name))
                    {
                        CacheFile file = CacheFile.Create(filename, hash, (includeBinary) ? GetFile(path, name) : null);
                        files.Add(file);
                    }
                }
                else if (IsDirectory(value))
                {
                    GetFiles(child, files, includeBinary);
                }
            }
        }

        /// <summary>
        /// Gets the hash.
        /// </summary>
        /// <exception cref="ArgumentException">not a file</exception>
        private string GetHash(XmlNode node)
        {
            // A missing node gives the empty hash. A directory node throws ArgumentException.
            if (node == null) return string.Empty;
            if (string.Compare(node.LocalName, TAG_FILE, true) != 0)
            {
                throw new ArgumentException(string.Format("{0} not a file", node.LocalName));
            }
            XmlElement element = node as XmlElement;
            return element.GetAttribute(ATTR_HASH);
        }

        /// <summary>
        /// Gets the name.
        /// </summary>
        /// <exception cref="ArgumentNullException">file</exception>
        private string GetName(XmlNode node)
        {
            // GetName accepts only element nodes, because the name is stored in an attribute.
            if (node == null || !(node is XmlElement))
            {
                throw new ArgumentNullException("node");
            }
            return (node as XmlElement).GetAttribute(ATTR_NAME);
        }

        /// <summary>
        /// Gets the path.
        /// </summary>
        private string GetPath(string path, string name)
        {
            return Combine(path, name);
        }

        /// <summary>
        /// Gets the fully qualified path name.
        /// </summary>
        /// <param name="node">The file or directory node.</param>
        private string GetPath(XmlNode node)
        {
            // The root maps to "\\", and every other node adds its name under its parent. A file
            // "b.txt" in directory "a" becomes "\\a\\b.txt".
            if (node == null || node == Repository) return "\\";
            return GetPath(GetPath(node.ParentNode), (node as XmlElement).GetAttribute(ATTR_NAME));
        }

        /// <summary>
        /// Checks if the path specified begins with a seperator and removes it.
        /// </summary>
        /// <param name="path">The path.</param>
        private string InspectPath(string path)
        {
            string result = path;
            if (!string.IsNullOrEmpty(path))
            {
                result = path.Replace('/', '\\');
                if (result.StartsWith("\\"))
                {
                    result = result.Substring(1);
                }
            }
            return result;
        }

        /// <summary>
        /// Invalidates the repository.
        /// </summary>
        private void Invalidate()
        {
            // This query is relative to the document, so it matches only a top-level "repository"
            // element.
            _Repository = Document.SelectSingleNode(TAG_REPOSITORY);
            if (_Repository == null)
            {
                // A new or empty document gets its root here. Nothing is saved until the next
                // Commit.
                _Repository = Document.AppendChild(Document.CreateElement(TAG_REPOSITORY));
            }
        }

        /// <summary>
        /// Determines whether the specified name is valid.
        /// </summary>
        /// <param name="name">The name.</param>
        private bool IsValidName(string name)
        {
            if (string.IsNullOrEmpty(name)) return false;
            for (int i = 0; i < name.Length; i++)
            {
                char c = name[i];
                // Slash and backslash are path separators and cannot appear inside a name. The
                // apostrophe is rejected because names are placed inside single-quoted XPath
                // literals in Find(parent, name).
                if ((c < '\x0020') || (c == '|') || (c == '\\') || (c == '/') ||
                    (c == ':') || (c == '?') || (c == ':') || (c == '*') || (c == '<') || (c == '>') || (c == '"') || (c == '\''))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Reloads the document from the file.
        /// </summary>
        private bool Reload()
        {
            if (File.Exists(Filename))
            {
                _Repository = null;
                try
                {
                    // Load replaces the whole document, so the cached root node was cleared above.
                    Document.Load(Filename);
                }
                catch(Exception ex)
                {
                    // Parse errors are reported through the event helper and are not thrown. The
                    // caller only sees false.
                    OfficeAddinEventHelper.HandleException(OfficeAddinEventId.SystemExceptionLoadingRepository, ex, new string[] { Filename }, false);
                    return false;
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Validate the specified name and create exception if invalid.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <exception cref="ArgumentException"></exception>
        private void Validate(string name)
        {
            if (!IsValidName(name))
            {
                throw new ArgumentException(string.Format("Invalid name '{0}'.", name));
            }
        }

        /// <summary>
        /// Validates the unique name.
        /// </summary>
        /// <param name="parent">The parent.</param>
        /// <param name="name">The name.</param>
        /// <exception cref="System.Data.DuplicateNameException"></exception>
        private void Validate(XmlNode parent, string name)
        {
            if (Exists(parent, name))
            {
                // A duplicate name is reported as DuplicateNameException, unlike invalid
                // characters, which give ArgumentException.
                throw new DuplicateNameException(string.Format("Name '{0}' already exists.", name));
            }
        }

        #endregion

        #region Virtual

        /// <summary>
        /// Creates the directory in the file store.
        /// Used by inherited classes.
        /// </summary>
        /// <param name="directory">The directory.</param>
        /// <param name="name">The name.</param>
        protected virtual void CreateDirectory(string directory, string name)
        {
        }

        /// <summary>
        /// Creates the file in file store.
        /// Used by inherited classes.
        /// </summary>
        /// <param name="directory">The directory.</param>
        /// <param name="name">The name.</param>
        /// <param name="data">The data.</param>
        protected virtual void CreateFile(string directory, string name, byte[] data)
        {
        }

        /// <summary>
        /// Deletes the directory in the file store.
        /// Used by inherited classes.
        /// </summary>
        /// <param name="path">The path.</param>
        protected virtual void DeleteDirectory(string path)
        {
        }

        /// <summary>
        /// Deletes the file in the file store.
        /// Used by inherited classes.
        /// </summary>
        /// <param name="path">The path.</param>
        protected virtual void DeleteFile(string path)
        {
        }

        /// <summary>
        /// The files exists.
        /// </summary>
        /// <param name="directory">The directory.</param>
        /// <param name="name">The name.</param>
        protected virtual bool FileExists(string directory, string name)
        {
            // The base store holds no content, so every indexed file counts as present.
            return true;
        }

        /// <summary>
        /// Gets the file.
        /// Used by inherited classes.
        /// </summary>
        protected virtual byte[] GetFile(string directory, string name)
        {
            // The base store returns no data, so includeData yields null contents unless a
            // subclass overrides this.
            return null;
        }

        #endregion

        #region Static

        /// <summary>
        /// Combine path's using a specific directory separator.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <param name="name">The name.</param>
        public static string Combine(string path, string name)
        {
            // If either part is empty, the other part is returned unchanged. Combine("x/y", "\\z")
            // gives "x\\y\\z", and Combine("\\", "a") gives "\\a".
            if (string.IsNullOrEmpty(path)) return name;
            if (string.IsNullOrEmpty(name)) return path;
            path = path.Replace('/', '\\');
            path += (!path.EndsWith("\\")) ? "\\" : string.Empty;
            path += name.StartsWith("\\") ? name.Substring(1) : name;
            return path;
        }

        /// <summary>
        /// Splits the path into the directory and name.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <param name="directory">Returns the directory.</param>
        /// <param name="name">Returns the file name.</param>
        public static void Split(string path, out string directory, out string name)
        {
            // "a/b/c.txt" gives directory "a\\b" and name "c.txt". "c.txt" gives directory "" and
            // name "c.txt". "\\a" gives directory "" and name "a". A trailing separator leaves the
            // name empty.
            directory = name = string.Empty;
            if (string.IsNullOrEmpty(path)) return;
            path = path.Replace('/', '\\');
            string[] items = path.Split('\\');
            name = items[items.Length - 1];
            if (items.Length > 1)
            {
                directory = items[0];
                for (int i = 1; i < items.Length - 1; i++)
                {
                    directory += "\\" + items[i];
                }
            }
        }

        #endregion
    }
}
