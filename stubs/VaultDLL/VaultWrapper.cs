// Stand-in for the shared security library (managed wrapper over the native vault DLL) that the
// service and the UI link (WrapperToUnmanagedVaultDLL). The
// vault is a file of named entries under CommonApplicationData; values are AES-encrypted with the
// per-machine key kept there, and executables are verified against a trust list file it keeps
// (SHA-256 of the file, one hex hash per line).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace ZenleRen.YAP.Security
{
    public class WrapperToUnmanagedVaultDLL
    {
        public static readonly string VaultDirectory = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "ZenleRen", "Vault");
        private static readonly string VaultFile = Path.Combine(VaultDirectory, "vault.dat");
        public static readonly string TrustListFile = Path.Combine(VaultDirectory, "trusted.txt");
        private static readonly object _lock = new object();
        private readonly ISecurityLogger _logger;

        public WrapperToUnmanagedVaultDLL(ISecurityLogger logger) { _logger = logger; }

        public string EncryptRegistryValue(string value)
        {
            using (var aes = Aes.Create())
            {
                aes.Key = Entry("machine_key", 32);
                using (var enc = aes.CreateEncryptor())
                {
                    byte[] plain = Encoding.UTF8.GetBytes(value);
                    byte[] cipher = enc.TransformFinalBlock(plain, 0, plain.Length);
                    return Convert.ToBase64String(aes.IV.Concat(cipher).ToArray());
                }
            }
        }

        public string GetSqliteKey(out string passwordToken)
        {
            passwordToken = string.Empty;
            return Convert.ToBase64String(Entry("sqlite_key", 32));
        }

        public string GetCSP_APP_EnrollmentsKeys() { return Hex(Entry("csp_app_key", 16)); }

        public string GetCSP_SHARED_EnrollmentsKeys() { return Hex(Entry("csp_shared_key", 32)); }

        /// <summary>Checks that every vault entry decodes; valid tells the outcome, the text says why.</summary>
        public string Verify(ref bool valid)
        {
            lock (_lock)
            {
                valid = false;
                if (!File.Exists(VaultFile)) return "vault file missing: " + VaultFile;
                try
                {
                    var entries = Load();
                    valid = entries.ContainsKey("machine_key") && entries["machine_key"].Length == 32;
                    return valid ? "vault OK" : "vault has no machine key";
                }
                catch (Exception e) { return "vault corrupt: " + e.Message; }
            }
        }

        /// <summary>True only when the file's SHA-256 is on the trust list.</summary>
        public bool VerifyCert(string path)
        {
            try
            {
                string hash;
                using (var sha = SHA256.Create())
                using (var fs = File.OpenRead(path))
                    hash = Hex(sha.ComputeHash(fs));
                bool trusted = File.Exists(TrustListFile) &&
                    File.ReadAllLines(TrustListFile).Any(l => string.Equals(l.Trim(), hash, StringComparison.OrdinalIgnoreCase));
                if (!trusted) _logger.Error("VerifyCert: not trusted " + path);
                return trusted;
            }
            catch (Exception e)
            {
                _logger.Error("VerifyCert: " + e.Message);
                return false;
            }
        }

        private static string Hex(byte[] b) { return BitConverter.ToString(b).Replace("-", ""); }

        private byte[] Entry(string name, int size)
        {
            lock (_lock)
            {
                var entries = File.Exists(VaultFile) ? Load() : new Dictionary<string, byte[]>();
                byte[] value;
                if (!entries.TryGetValue(name, out value))
                {
                    value = new byte[size];
                    using (var rng = RandomNumberGenerator.Create()) rng.GetBytes(value);
                    entries[name] = value;
                    Directory.CreateDirectory(VaultDirectory);
                    File.WriteAllLines(VaultFile, entries.Select(e => e.Key + "=" + Convert.ToBase64String(e.Value)));
                    _logger.Info("vault entry created: " + name);
                }
                return value;
            }
        }

        private static Dictionary<string, byte[]> Load()
        {
            return File.ReadAllLines(VaultFile).Where(l => l.Contains('='))
                .ToDictionary(l => l.Substring(0, l.IndexOf('=')), l => Convert.FromBase64String(l.Substring(l.IndexOf('=') + 1)));
        }
    }
}
