/*
 * Hashes files with an algorithm chosen by name and returns one digest per file plus a group
 * digest over all file contents read back to back. Every file overload ends in the one taking a
 * name array and returning byte arrays. The FileInfo overloads first map files to full paths, and
 * the string-returning ones turn digests into hex text through HexConverter. CalculateHash covers
 * in-memory data, and IsEqual hashes a file again and compares the result with an expected digest.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;

namespace galvaTo
{
    public class Hasher
    {
        /// <summary>
        /// Each file is read in chunks of 1 MiB (1024 × 1024 bytes), and every chunk feeds both the
        /// file digest and the group digest.
        /// </summary>
        private const int BufferSize = 1048576;

        public static byte[] CalculateFileHash
            (
                string fileName,
                string hashName
            )
        {
            byte[] groupHash;
            // With one file, the group digest covers just that file's bytes, so it equals that
            // file's own digest and serves as the result.
            CalculateFileHash(new[] { fileName }, hashName, out groupHash);
            return groupHash;
        }

        public static Dictionary<string, string> CalculateFileHash
            (
                FileInfo[] files,
                string hashName,
                out string groupHash
            )
        {
            // ConvertAll builds a new path array, so the sort later on reorders that copy and
            // leaves the caller's FileInfo array as it was.
            return CalculateFileHash(Array.ConvertAll<FileInfo, string>(files,
                                                                        fileInfo =>
                                                                        fileInfo.FullName),
                                                                        hashName,
                                                                        out groupHash);
        }


        public static Dictionary<string, string> CalculateFileHash
                                                 (
                                                         string[] fileNames,
                                                                  string hashName,
                                                                  out string groupHash
                                                          )
        {
            byte[] groupHashValue;


            var fileHashData = CalculateFileHash(fileNames,
                                                 hashName,
                                                 out groupHashValue);

            // Both the group digest and each file digest become hex text, and the file paths stay
            // as dictionary keys.
            groupHash = HexConverter.Format(groupHashValue);
            var fileHash = new Dictionary<string, string>(fileHashData.Count);

            foreach (var item in fileHashData)
                fileHash.Add(item.Key,
                             HexConverter.Format(item.Value));
            return fileHash;
        }


        public static Dictionary<string, byte[]> CalculateFileHash
                                                 (
                                                         FileInfo[] files,
                                                                  string hashName,
                                                                  out byte[] groupHash
                                                          )
        {
            return CalculateFileHash(Array.ConvertAll<FileInfo, string>(files,
                                                                        fileInfo =>
                                                                        fileInfo.FullName),
                                                                        hashName,
                                                                        out groupHash);
        }


        public static Dictionary<string, byte[]> CalculateFileHash
                                                 (
                                                         string[] fileNames,
                                                                  string hashName,
                                                                  out byte[] groupHash
                                                          )
        {
            // A null name array is rejected, and so is a null or empty algorithm name.
            if (fileNames == null)
                throw new ArgumentNullException("fileNames");

            if (string.IsNullOrEmpty(hashName))
                throw new ArgumentNullException("hashName");



            // Sorting in place, ignoring case, fixes the order in which files enter the group
            // digest, so the same set of files gives the same group hash in any input order. A
            // string array passed by the caller is reordered by this step.
            Array.Sort(fileNames,
                       (value1, value2) =>
                       string.Compare(value1,
                                      value2,
                                      true));

            // Two separate instances are needed: one runs across all files, while the other is
            // reset for each file.
            var groupHashAlgorithm = HashAlgorithm.Create(hashName);
            var fileHashAlgorithm = HashAlgorithm.Create(hashName);
            var fileHash = new Dictionary<string, byte[]>(fileNames.Length);

            groupHashAlgorithm.Initialize();

            foreach (var currentFile in fileNames)
            {
                // The per-file state starts fresh here, so bytes from the previous file never
                // reach this file's digest.
                fileHashAlgorithm.Initialize();
                var buffer = new byte[BufferSize];
                var bytesRead = 0;

                using (FileStream fileStream = File.Open(currentFile,
                                                         FileMode.Open,
                                                         FileAccess.Read,
                                                         FileShare.Read))
                    while ((bytesRead = fileStream.Read(buffer,
                                                        0,
                                                        buffer.Length)) > 0)
                    {
                        // A null output buffer means TransformBlock only updates the hash state
                        // and copies nothing.
                        groupHashAlgorithm.TransformBlock(buffer,
                                                          0,
                                                          bytesRead,
                                                          null,
                                                          0);
                        fileHashAlgorithm.TransformBlock(buffer,
                                                         0,
                                                         bytesRead,
                                                         null,
                                                         0);
                    }

                // Finishing with an empty final block completes the digest so that Hash can be
                // read.
                fileHashAlgorithm.TransformFinalBlock(new byte[0],
                                                      0,
                                                      0);

                // Add throws on a repeated path. Keys keep the default case-sensitive comparison,
                // so paths that differ only in case both get entries.
                fileHash.Add(currentFile,
                             fileHashAlgorithm.Hash);
            }

            // The group digest is finished only after the last file. With no files at all, it is
            // the digest of empty input and the dictionary is empty.
            groupHashAlgorithm.TransformFinalBlock(new byte[0],
                                                   0,
                                                   0);

            groupHash = groupHashAlgorithm.Hash;

            return fileHash;
        }


        public static byte[] CalculateHash
                             (
                                     object value,
                                          string hashName
                              )
        {
            // The value's ToString text is encoded as UTF-16 little-endian, so 42 becomes "42" and
            // then four bytes. A null value throws at ToString.
            return CalculateHash(System.Text.Encoding.Unicode.GetBytes(value.ToString()),
                                                                       hashName);
        }


        public static byte[] CalculateHash
                             (
                                     byte[] data,
                                          string hashName
                              )
        {
            return HashAlgorithm.Create(hashName)
                                .ComputeHash(data);
        }


        /// <summary>
        /// Compares the expected digest byte by byte with the file's digest and stops at the first
        /// mismatch. The result is true only when the loop runs through every byte of the expected
        /// digest.
        /// </summary>
        public static bool IsEqual
                           (
                                   string fileName,
                                        byte[] hash,
                                        string hashName
                            )
        {
            var lenght = hash.Length;
            var index = 0;

            for (; index < lenght; index++)
                if (hash[index] != CalculateFileHash(fileName,
                                                     hashName)[index])
                    break;

            return index == lenght;
        }


        public static bool IsEqual
                           (
                                   string fileName,
                                        string hash,
                                        string hashName
                            )
        {
            // The expected hex string is compared ignoring case, so upper-case and lower-case hex
            // digits both match the formatted digest.
            return string.Compare(hash,
                                  HexConverter.Format(CalculateFileHash(fileName,
                                                                        hashName)),
                                  true) == 0;
        }
    }
}
