// Stand-in for WMI's System.Management (Mono leaves it unimplemented), compiled into the service in
// place of the framework reference: only the members the service calls, for the two classes it reads.
//   Win32_Processor      one instance per physical package in /proc/cpuinfo: Name (model name),
//                        Manufacturer (vendor_id), Caption (architecture, family, model, stepping).
//   Win32_ComputerSystem one instance; UserName is the active console session's user as DOMAIN\user,
//                        from the WTS functions (stubs/WinHost under Mono), null when none is active.
// Any other class throws, as an invalid class does under WMI.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;

namespace System.Management
{
    public class ManagementObject
    {
        private readonly IDictionary<string, object> _properties;

        internal ManagementObject(IDictionary<string, object> properties) { _properties = properties; }

        /// <summary>The property's value; null when it has none.</summary>
        public object this[string propertyName]
        {
            get { return _properties.TryGetValue(propertyName, out object value) ? value : null; }
        }
    }

    public class ManagementObjectCollection : IEnumerable
    {
        private readonly List<ManagementObject> _objects;

        internal ManagementObjectCollection(string className) { _objects = Instances.Of(className); }

        public int Count { get { return _objects.Count; } }

        public IEnumerator GetEnumerator() { return _objects.GetEnumerator(); }
    }

    public class ManagementClass
    {
        private readonly string _className;

        public ManagementClass(string path) { _className = path; }

        public ManagementObjectCollection GetInstances() { return new ManagementObjectCollection(_className); }
    }

    public class ManagementObjectSearcher
    {
        private readonly string _className;

        /// <summary>queryString: SELECT * FROM class</summary>
        public ManagementObjectSearcher(string queryString)
        {
            _className = queryString.Substring(queryString.ToUpperInvariant().LastIndexOf(" FROM ") + 6).Trim();
        }

        public ManagementObjectCollection Get() { return new ManagementObjectCollection(_className); }
    }

    internal static class Instances
    {
        internal static List<ManagementObject> Of(string className)
        {
            switch (className.ToLowerInvariant())
            {
                case "win32_processor": return Processors();
                case "win32_computersystem":
                    return new List<ManagementObject> { new ManagementObject(new Dictionary<string, object> { { "UserName", ConsoleUser() } }) };
                default: throw new NotSupportedException("Invalid class " + className);
            }
        }

        private static List<ManagementObject> Processors()
        {
            // /proc/cpuinfo holds one block per logical processor; blocks that share a physical id
            // are one package.
            var packages = new Dictionary<string, Dictionary<string, string>>();
            foreach (string block in File.ReadAllText("/proc/cpuinfo").Split(new[] { "\n\n" }, StringSplitOptions.RemoveEmptyEntries))
            {
                var fields = new Dictionary<string, string>();
                foreach (string line in block.Split('\n').Where(l => l.IndexOf(':') > 0))
                {
                    fields[line.Substring(0, line.IndexOf(':')).Trim()] = line.Substring(line.IndexOf(':') + 1).Trim();
                }
                if (!fields.ContainsKey("processor")) continue;
                string id = fields.TryGetValue("physical id", out string p) ? p : "0";
                if (!packages.ContainsKey(id)) packages[id] = fields;
            }
            return packages.Values.Select(f => new ManagementObject(new Dictionary<string, object>
            {
                { "Name", Field(f, "model name") },
                { "Manufacturer", Field(f, "vendor_id") },
                { "Caption", f.ContainsKey("cpu family") ? RuntimeInformation.OSArchitecture + " Family " + f["cpu family"] +
                    " Model " + Field(f, "model") + " Stepping " + Field(f, "stepping") : null }
            })).ToList();
        }

        private static string Field(Dictionary<string, string> fields, string name)
        {
            return fields.TryGetValue(name, out string value) ? value : null;
        }

        private struct WTS_SESSION_INFO { public int SessionId; public IntPtr WinStationName; public int State; }

        [DllImport("wtsapi32.dll")]
        private static extern bool WTSEnumerateSessionsA(IntPtr server, int reserved, int version, out IntPtr sessions, out int count);

        [DllImport("wtsapi32.dll")]
        private static extern bool WTSQuerySessionInformationA(IntPtr server, int sessionId, int infoClass, out IntPtr buffer, out int bytes);

        [DllImport("wtsapi32.dll")]
        private static extern void WTSFreeMemory(IntPtr memory);

        private static string ConsoleUser()
        {
            if (!WTSEnumerateSessionsA(IntPtr.Zero, 0, 1, out IntPtr sessions, out int count)) return null;
            try
            {
                for (int i = 0; i < count; i++)
                {
                    var session = Marshal.PtrToStructure<WTS_SESSION_INFO>(sessions + i * Marshal.SizeOf<WTS_SESSION_INFO>());
                    if (session.State != 0) continue; // WTSActive
                    string user = Query(session.SessionId, 5), domain = Query(session.SessionId, 7); // WTSUserName, WTSDomainName
                    if (!string.IsNullOrEmpty(user)) return domain + "\\" + user;
                }
                return null;
            }
            finally
            {
                WTSFreeMemory(sessions);
            }
        }

        private static string Query(int sessionId, int infoClass)
        {
            if (!WTSQuerySessionInformationA(IntPtr.Zero, sessionId, infoClass, out IntPtr buffer, out int bytes)) return null;
            try { return Marshal.PtrToStringAnsi(buffer); }
            finally { WTSFreeMemory(buffer); }
        }
    }
}
