using System.Security.Cryptography;
using System.Text;

namespace ZenleRen.YAP.UI.Common
{
    /// <summary>
    /// DPAPI (current user) protection of UTF-16 text.
    /// </summary>
    public class DataEncryptor
    {
        public byte[] Encrypt(string text)
        {
            return ProtectedData.Protect(Encoding.Unicode.GetBytes(text), null, DataProtectionScope.CurrentUser);
        }

        public string DecryptToString(byte[] secureBytes)
        {
            return Encoding.Unicode.GetString(ProtectedData.Unprotect(secureBytes, null, DataProtectionScope.CurrentUser));
        }
    }
}
