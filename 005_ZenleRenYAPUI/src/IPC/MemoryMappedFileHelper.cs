/*
 * Exchanges login details through four named memory-mapped files in the Global kernel namespace,
 * one each for domain, user name, password and user id. Write encrypts each value with
 * DataEncryptor and writes it at the start of a mapping. Read decrypts the domain, user name and
 * user id back. Both directions use OpenExisting, so the mappings must already exist; neither path
 * creates them.
 */
using System;
using System.IO;
using System.IO.MemoryMappedFiles;
using ZenleRen.YAP.UI.Common;

namespace ZenleRen.YAP.UI.IPC
{
    internal class MemoryMappedFileHelper
    {
        /// <summary>
        /// ReadMMF reads at most this many bytes, fewer if the view stream ends sooner, and passes
        /// them all to DecryptToString. Encrypted data longer than 1024 bytes is therefore cut off
        /// when read.
        /// </summary>
        private const int BuffSize = 1024;
        private const string DomainKey = @"Global\tkd";
        private const string UserKey = @"Global\tku";
        private const string PasswordKey = @"Global\tkp";
        private const string UserIdKey = @"Global\tkui";

        private readonly DataEncryptor _dataEncryptor;

        public MemoryMappedFileHelper()
        {
            this._dataEncryptor = new DataEncryptor();
        }

        public void Write(string domain, string userName, string password, int userId)
        {
            this.Write(DomainKey, domain);
            this.Write(UserKey, userName);
            this.Write(PasswordKey, password);
            this.Write(UserIdKey, userId.ToString());
        }

        private void Write(string key, string value)
        {
            using (MemoryMappedFile mmf = MemoryMappedFile.OpenExisting(key))
            using (MemoryMappedViewStream stream = mmf.CreateViewStream())
            using (BinaryWriter binWriter = new BinaryWriter(stream))
            {
                // A terminating NUL is appended when missing, and ReadMMF removes every NUL after
                // decrypting. For example, "abc" is encrypted as "abc\0".
                if (!value.EndsWith("\0"))
                    value += "\0";

                byte[] encrypted = _dataEncryptor.Encrypt(value);
                binWriter.Write(encrypted);
            }
        }

        public void Read(out string domain, out string userName, out int userId)
        {
            this.ReadMMF(DomainKey, out domain);
            this.ReadMMF(UserKey, out userName);
            string auserId;
            this.ReadMMF(UserIdKey, out auserId);
            // int.Parse throws FormatException if the decrypted id text is not an integer.
            userId = int.Parse(auserId);
        }

        private void ReadMMF(string key, out string value)
        {
            using (MemoryMappedFile mmf = MemoryMappedFile.OpenExisting(key))
            using (MemoryMappedViewStream stream = mmf.CreateViewStream())
            using (BinaryReader binReader = new BinaryReader(stream))
            {
                byte[] buff = binReader.ReadBytes(BuffSize);
                value = _dataEncryptor.DecryptToString(buff);
                value = value.Replace("\0", "");
            }
        }
    }

}
