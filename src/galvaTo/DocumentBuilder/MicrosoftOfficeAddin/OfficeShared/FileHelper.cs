using System.IO;

namespace galvato.DocumentBuilder.MicrosoftOfficeAddin.OfficeShared
{
    public static class FileHelper
    {
        /// <summary>
        /// Reads the whole file, also while the host still has it open for writing.
        /// </summary>
        public static byte[] GetContent(string fileName)
        {
            using (var stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            using (var memory = new MemoryStream())
            {
                stream.CopyTo(memory);
                return memory.ToArray();
            }
        }
    }
}
