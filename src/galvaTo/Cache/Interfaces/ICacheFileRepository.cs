using galvato.MicrosoftOfficeAddin;

namespace galvaTo.Cache.Interfaces
{
    /// <summary>
    /// A store of files and directories addressed by '\\'-separated paths, each file with its hash.
    /// </summary>
    public interface ICacheFileRepository
    {
        void Clear();

        void CreateDirectory(string path);

        void CreateFile(string path, byte[] data);

        void Delete(string path);

        bool DirectoryExists(string path);

        /// <summary>
        /// 0 if not found, -1 for a directory, +1 for a file.
        /// </summary>
        int Exists(string path);

        bool FileExists(string path);

        ICacheFile GetFile(string path, bool includeData);

        ICacheFile GetFileByHash(string hash, bool includeData);

        string[] GetFiles();

        bool IsDirectory(int value);

        bool IsFile(int value);

        string[] List(string path);
    }
}
