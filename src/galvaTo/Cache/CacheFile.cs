using galvato.MicrosoftOfficeAddin;

namespace galvaTo.Cache
{
    /// <summary>
    /// A file read from a cache repository; Data is null unless it was asked for.
    /// </summary>
    public class CacheFile : ICacheFile
    {
        public string Filename { get; private set; }

        public string Hash { get; private set; }

        public byte[] Data { get; private set; }

        public static CacheFile Create(string filename, string hash, byte[] data)
        {
            return new CacheFile { Filename = filename, Hash = hash, Data = data };
        }
    }
}
