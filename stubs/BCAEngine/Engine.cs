// Stands in for the native face/biometrics engine: the engine instance and its secure parts (a
// persisted per-machine secret behind device ids, tokens and attestations), the per-user policy
// stores, the data vault, and the Wi-Fi and peripheral views of this machine.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using System.Text;
using System.Web.Script.Serialization;
using BCAAdapter;

namespace BCAEngine
{
    internal sealed class Engine
    {
        internal const uint NotRunning = 0x1001, EmptyTemplateSet = 5675, MatchNotFound = 5677, FaceNotFound = 5678,
            Duplicate = 0x1630, BadTemplate = 0x1631, TemplateExists = 0x16A2, PolicyExists = 2064, BadAuthToken = 2065,
            BadContext = 2066, BadCommand = 0x0A01, NoHardware = 0x4001, InvalidToken = 0x4014, InvalidNonce = 0x4017;

        internal static Engine Current;
        static readonly object gate = new object();

        internal readonly string Dir;
        readonly byte[] secret;
        internal bool Attesting;
        internal string Token;
        readonly Dictionary<string, UserPolicies> users = new Dictionary<string, UserPolicies>();
        Dictionary<string, object> vault;

        Engine()
        {
            Dir = Environment.GetEnvironmentVariable("BCA_DATA_DIR")
                ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "BCAEngine");
            Directory.CreateDirectory(Dir);
            string key = Path.Combine(Dir, "machine.key");
            if (!File.Exists(key))
                File.WriteAllBytes(key, Guid.NewGuid().ToByteArray().Concat(Guid.NewGuid().ToByteArray()).ToArray());
            secret = File.ReadAllBytes(key);
        }

        internal static void Start() { lock (gate) if (Current == null) Current = new Engine(); }

        internal static void Stop() { lock (gate) Current = null; }

        internal static Engine Running()
        {
            var e = Current;
            if (e == null) throw Error(NotRunning, "The biometrics engine is not running");
            return e;
        }

        /// Objects made by an engine that has since stopped need the engine restarted and remade.
        internal Engine Check()
        {
            if (this != Current) throw Error(NotRunning, "The biometrics engine is not running");
            return this;
        }

        internal static PabeWrapperException Error(uint code, string message) { return new PabeWrapperException(code, message); }

        internal byte[] Mac(byte[] data) { using (var h = new HMACSHA256(secret)) return h.ComputeHash(data); }

        internal string Attest(byte[] hash) { return Attesting ? Convert.ToBase64String(Mac(hash)) : null; }

        // ---- device id
        internal string DeviceId(byte[] challenge) { return Convert.ToBase64String(Mac(challenge)); }

        internal BCAToken SoftwareToken(string cloudToken)
        {
            return new BCAToken { data = cloudToken + "." + Convert.ToBase64String(Mac(Encoding.UTF8.GetBytes(cloudToken))), type = DeviceType.SW_TYPE };
        }

        internal void SetToken(string token, DeviceType type)
        {
            if (type != DeviceType.SW_TYPE) throw Error(NoHardware, "No hardware token support on this device");
            int dot = (token ?? "").LastIndexOf('.');
            if (dot < 0 || SoftwareToken(token.Substring(0, dot)).data != token) throw Error(InvalidToken, "Invalid device token");
            Token = token;
        }

        internal DeviceInfo Info()
        {
            var d = new DeviceInfo
            {
                version = 1, OS_Name = Environment.OSVersion.Platform.ToString(), OS_Version = Environment.OSVersion.VersionString,
                Device_Manufacturer = Dmi("sys_vendor"), Device_Model = Dmi("product_name"),
                Device_SecureBootEnabled = Directory.Exists("/sys/firmware/efi"), browsersInfo = new DeviceBrowserInfo[0]
            };
            string all = string.Join("|", d.OS_Name, d.OS_Version, d.Device_Manufacturer, d.Device_Model, d.Device_SecureBootEnabled);
            using (var sha = SHA256.Create()) d.hashOfDeviceInfo = sha.ComputeHash(Encoding.UTF8.GetBytes(all));
            d.b64Attestation = Attest(d.hashOfDeviceInfo);
            return d;
        }

        static string Dmi(string field)
        {
            try { return File.ReadAllText("/sys/class/dmi/id/" + field).Trim(); }
            catch (Exception) { return null; }
        }

        // ---- policies
        internal UserPolicies Policies(string user)
        {
            lock (users)
            {
                UserPolicies u;
                if (!users.TryGetValue(user, out u)) users[user] = u = new UserPolicies(this, user);
                return u;
            }
        }

        /// factor, confidence, timestamp, then an HMAC over them.
        internal byte[] AuthToken(FACTOR_ID_UAS factor, int confidence, ulong timestamp)
        {
            byte[] body = new[] { (byte)factor, (byte)confidence }.Concat(BitConverter.GetBytes(timestamp)).ToArray();
            return body.Concat(Mac(body)).ToArray();
        }

        // ---- data vault: a JSON key-value store kept in a file
        internal string Vault(string func, string json)
        {
            var js = new JavaScriptSerializer();
            string file = Path.Combine(Dir, "vault.json");
            var args = string.IsNullOrEmpty(json) ? new Dictionary<string, object>() : js.Deserialize<Dictionary<string, object>>(json);
            lock (gate)
            {
                vault = vault ?? (File.Exists(file) ? js.Deserialize<Dictionary<string, object>>(File.ReadAllText(file)) : new Dictionary<string, object>());
                switch ((func ?? "").ToLowerInvariant())
                {
                    case "set": foreach (var kv in args) vault[kv.Key] = kv.Value; break;
                    case "get": return js.Serialize(args.Keys.Where(vault.ContainsKey).ToDictionary(k => k, k => vault[k]));
                    case "delete": foreach (var k in args.Keys) vault.Remove(k); break;
                    default: throw Error(BadCommand, "Unknown data vault command: " + func);
                }
                File.WriteAllText(file, js.Serialize(vault));
                return js.Serialize(args.Keys);
            }
        }

        // ---- this machine's networks and paired devices
        internal static WifiInfo Wifi()
        {
            var n = NetworkInterface.GetAllNetworkInterfaces()
                .Where(i => i.OperationalStatus == OperationalStatus.Up && i.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                .OrderBy(i => i.NetworkInterfaceType != NetworkInterfaceType.Wireless80211).FirstOrDefault();
            if (n == null) return null;
            return new WifiInfo
            {
                Ssid = n.Name, Connected = true, AuthenticationAlgorithm = WifiAuthenticationAlgorithm.Unknown,
                Bssid = string.Join(":", n.GetPhysicalAddress().GetAddressBytes().Select(b => b.ToString("x2")))
            };
        }

        /// Bluetooth devices paired with this machine (BlueZ keeps one folder per device address).
        internal static List<IPeripheralDevice> Peripherals()
        {
            try
            {
                return Directory.GetDirectories("/var/lib/bluetooth").SelectMany(Directory.GetDirectories)
                    .Where(d => File.Exists(Path.Combine(d, "info"))).Select(d => new IPeripheralDevice(
                        File.ReadAllLines(Path.Combine(d, "info")).Where(l => l.StartsWith("Name=")).Select(l => l.Substring(5)).FirstOrDefault() ?? Path.GetFileName(d),
                        Path.GetFileName(d).Split(':').Select(h => Convert.ToByte(h, 16)).ToArray())).ToList();
            }
            catch (Exception) { return new List<IPeripheralDevice>(); }
        }
    }

    /// A policy, or (Name and Uas only) a peripheral device.
    internal sealed class Policy
    {
        internal BCA_POLICY_TYPE_ENUM Type;
        internal TRUST_ON_VALID_POLICY Valid;
        internal TRUST_ON_INVALID_POLICY Invalid;
        internal BCA_POLICY_STATE Notify;
        internal int Timeout;
        internal string Name;
        internal byte[] Uas;
    }

    /// One user's policies and authentication state.
    internal sealed class UserPolicies
    {
        readonly Engine engine;
        internal readonly string User;
        internal readonly List<Policy> Policies = new List<Policy>();
        internal FACTOR_ID_UAS Factor;
        internal AUTH_CONFIDENCE_LEVEL Level = AUTH_CONFIDENCE_LEVEL.AUTH_CONFIDENCE_LEVEL_INVALID;

        internal UserPolicies(Engine e, string user) { engine = e; User = user; }

        internal Policy Add(Policy p)
        {
            lock (Policies)
            {
                if (Policies.Any(q => q.Type == p.Type && q.Name == p.Name)) throw Engine.Error(Engine.PolicyExists, "A policy for this context already exists");
                Policies.Add(p);
                return p;
            }
        }

        internal void Authenticate(byte[] token)
        {
            if (token == null || token.Length != 42 || !engine.Mac(token.Take(10).ToArray()).SequenceEqual(token.Skip(10)))
                throw Engine.Error(Engine.BadAuthToken, "Invalid authentication token");
            Factor = (FACTOR_ID_UAS)token[0];
            Level = (AUTH_CONFIDENCE_LEVEL)Math.Min((int)token[1], (int)AUTH_CONFIDENCE_LEVEL.AUTH_CONFIDENCE_LEVEL_HIGH);
        }

        /// LOW, MEDIUM and HIGH (1 to 3) map in order onto the MED_LOW, MED_HIGH and HIGH states.
        internal AUTH_STATE State()
        {
            return Level >= AUTH_CONFIDENCE_LEVEL.AUTH_CONFIDENCE_LEVEL_LOW
                ? AUTH_STATE.AUTH_STATE_MED_LOW_CONFIDENCE + ((int)Level - 1) : AUTH_STATE.AUTH_REQUIRED_AT_HIGH_CONFIDENCE;
        }

        internal BCA_POLICY_STATE StateOf(Policy p)
        {
            return (int)Level >= (int)p.Valid ? BCA_POLICY_STATE.BCA_POLICY_STATE_SATISFIED : BCA_POLICY_STATE.BCA_POLICY_STATE_NOT_VERIFIED;
        }

        /// One line per policy: type, trust levels, notify mask, timeout, name, Base64 UAS server id.
        internal byte[] ToBlob()
        {
            lock (Policies)
                return Encoding.UTF8.GetBytes(string.Join("\n", Policies.Select(p => string.Join("\t", (uint)p.Type, (int)p.Valid,
                    (int)p.Invalid, (uint)p.Notify, p.Timeout, p.Name, p.Uas == null ? "" : Convert.ToBase64String(p.Uas)))));
        }

        internal void FromBlob(byte[] blob)
        {
            foreach (var f in Encoding.UTF8.GetString(blob).Split('\n').Where(l => l.Length > 0).Select(l => l.Split('\t')))
            {
                var p = new Policy
                {
                    Type = (BCA_POLICY_TYPE_ENUM)uint.Parse(f[0]), Valid = (TRUST_ON_VALID_POLICY)int.Parse(f[1]), Invalid = (TRUST_ON_INVALID_POLICY)int.Parse(f[2]),
                    Notify = (BCA_POLICY_STATE)uint.Parse(f[3]), Timeout = int.Parse(f[4]), Name = f[5], Uas = f[6].Length == 0 ? null : Convert.FromBase64String(f[6])
                };
                lock (Policies)
                {
                    Policies.RemoveAll(q => q.Type == p.Type && q.Name == p.Name);
                    Policies.Add(p);
                }
            }
        }
    }
}
