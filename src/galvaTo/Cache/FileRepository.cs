/*
 * Keeps an XmlCacheRepository's files and directories as real files under one folder. AbsolutePath
 * maps each repository path to its disk path, and the overrides below do the disk work on those
 * paths. The index file lives in the same folder.
 */
using System.IO;

namespace galvaTo.Cache
{
    /// <summary>
    /// An XmlCacheRepository whose files are stored in a folder on disk. The index is kept in
    /// the folder's IndexFileName.
    /// </summary>
    public class FileRepository : XmlCacheRepository
    {
        public const string IndexFileName = "FileRepository.xml";

        private readonly string _folder;

        public FileRepository(string folder)
            : base(Path.Combine(folder, IndexFileName))
        {
            _folder = folder;
        }

        /// <summary>
        /// The path on disk of a repository path.
        /// </summary>
        public string AbsolutePath(string path)
        {
            // Backslashes become the platform separator and leading separators are dropped, so
            // Path.Combine does not read the path as rooted. With folder C:\cache, "\docs\a.docx"
            // gives C:\cache\docs\a.docx, while null or "" gives the folder itself.
            return Path.Combine(_folder, (path ?? string.Empty).Replace('\\', Path.DirectorySeparatorChar).TrimStart(Path.DirectorySeparatorChar));
        }

        protected override void CreateDirectory(string directory, string name)
        {
            Directory.CreateDirectory(AbsolutePath(Combine(directory, name)));
        }

        protected override void CreateFile(string directory, string name, byte[] data)
        {
            string fileName = AbsolutePath(Combine(directory, name));
            // Creates any missing parent folders first, since WriteAllBytes fails when the folder
            // does not exist.
            Directory.CreateDirectory(Path.GetDirectoryName(fileName));
            // Null data writes an empty file.
            IOExceptionRetry(() => File.WriteAllBytes(fileName, data ?? new byte[0]));
        }

        protected override void DeleteDirectory(string path)
        {
            string directory = AbsolutePath(path);
            // A missing directory is not an error; the true argument removes its files and
            // subfolders too.
            if (Directory.Exists(directory))
            {
                Directory.Delete(directory, true);
            }
        }

        protected override void DeleteFile(string path)
        {
            IOExceptionRetry(() => File.Delete(AbsolutePath(path)));
        }

        protected override bool FileExists(string directory, string name)
        {
            return File.Exists(AbsolutePath(Combine(directory, name)));
        }

        protected override byte[] GetFile(string directory, string name)
        {
            string fileName = AbsolutePath(Combine(directory, name));
            // A missing file gives null rather than an exception.
            return File.Exists(fileName) ? File.ReadAllBytes(fileName) : null;
        }
    }
}
