/*
 * Decides whether the local process behind a TCP port passes a certificate check. Verify reads the
 * IPv4 owner-PID TCP table from iphlpapi, finds the first row whose local port matches, and hands
 * the owning PID to VerifyProcess. VerifyProcess resolves the executable path through
 * System.Diagnostics.Process and asks the vault wrapper to verify that file's certificate. When a
 * step fails, such as an unreadable table, no matching port or an inaccessible process, the
 * failure is logged and the result is false.
 */
using System;
using System.Net;
using System.Runtime.InteropServices;
using System.Diagnostics;

namespace ZenleRen.YAP.Security
{
    public class ClientVerifier
    {
        #region enum

        /// <summary>
        /// The values must stay in this order, because they are passed as the native enum's ordinal
        /// values 0 through 8; the code uses TCP_TABLE_OWNER_PID_LISTENER, which is value 3.
        /// </summary>
        private enum TCP_TABLE_CLASS : int
        {
            TCP_TABLE_BASIC_LISTENER,
            TCP_TABLE_BASIC_CONNECTIONS,
            TCP_TABLE_BASIC_ALL,
            TCP_TABLE_OWNER_PID_LISTENER,
            TCP_TABLE_OWNER_PID_CONNECTIONS,
            TCP_TABLE_OWNER_PID_ALL,
            TCP_TABLE_OWNER_MODULE_LISTENER,
            TCP_TABLE_OWNER_MODULE_CONNECTIONS,
            TCP_TABLE_OWNER_MODULE_ALL
        }

        #endregion enum

        #region structures
        /// <summary>
        /// Mirrors the native row field for field, six 4-byte values for 24 bytes, so
        /// PtrToStructure can read rows directly. Ports are kept as raw bytes because the native
        /// value holds the port in network byte order in its first two bytes.
        /// </summary>
        public struct MIB_TCPROW_OWNER_PID
        {
            uint state;
            uint localAddr;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
            byte[] localPort;
            uint remoteAddr;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
            byte[] remotePort;
            uint owningPid;

            public uint State
            {
                get
                {
                    return state;
                }
            }
            public uint PID
            {
                get
                {
                    return owningPid;
                }
            }
            public System.Net.IPAddress LocalAddress
            {
                get
                {
                    // The IPAddress(long) constructor takes the address in network byte order,
                    // which is how the native field already stores it.
                    return new System.Net.IPAddress((long)localAddr);
                }
            }
            public ushort LocalPort
            {
                get
                {
                    // Swaps the two network-order bytes before BitConverter reads them
                    // little-endian. Port 443 is stored as 0x01, 0xBB, and the swapped pair 0xBB,
                    // 0x01 decodes to 0x01BB, which is 443.
                    return BitConverter.ToUInt16(new byte[2] { localPort[1], localPort[0] }, 0);
                }
            }
            public IPAddress RemoteAddress
            {
                get
                {
                    return new System.Net.IPAddress((long)remoteAddr);
                }
            }
            public ushort RemotePort
            {
                get
                {
                    return BitConverter.ToUInt16(new byte[2] { remotePort[1], remotePort[0] }, 0);
                }
            }
        }
        /// <summary>
        /// Only dwNumEntries is read from this struct; the rows are reached by pointer arithmetic
        /// past it.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct MIB_TCPTABLE_OWNER_PID
        {
            public uint dwNumEntries;
            MIB_TCPROW_OWNER_PID table;
        }

        #endregion structures
        #region PInvoke

        [DllImport("iphlpapi.dll", EntryPoint = "GetExtendedTcpTable", SetLastError = true)]
        static extern UInt32 GetExtendedTcpTable(IntPtr pTcpTable, ref int dwOutBufLen, bool sort, int ipVersion, TCP_TABLE_CLASS tblClass, UInt32 reserved = 0);

        #endregion PInvoke

        #region members
        private readonly ISecurityLogger _logger;
        private readonly WrapperToUnmanagedVaultDLL _vault;
        #endregion

        #region constructor
        public ClientVerifier(ISecurityLogger logger)
        {
            _logger = logger;
            _vault = new WrapperToUnmanagedVaultDLL(logger);
        }
        #endregion

        #region interface methods and properties

        #region private methods

        public MIB_TCPROW_OWNER_PID[] GetAllTcpConnections()
        {
            MIB_TCPROW_OWNER_PID[] tTable;
            int AF_INET = 2;    // IP_v4 ?
            int buffSize = 0;
            // how much memory do we need?
            uint ret = GetExtendedTcpTable(IntPtr.Zero, ref buffSize, true, AF_INET, TCP_TABLE_CLASS.TCP_TABLE_OWNER_PID_LISTENER);
            IntPtr tcpTable = System.Runtime.InteropServices.Marshal.AllocHGlobal(buffSize);
            try
            {
                ret = GetExtendedTcpTable(tcpTable, ref buffSize, true, AF_INET, TCP_TABLE_CLASS.TCP_TABLE_OWNER_PID_LISTENER);
                // A nonzero code, for example when the table grew between the two calls, returns
                // null; the finally block still frees the buffer.
                if (ret != 0)
                {
                    return null;
                }
                MIB_TCPTABLE_OWNER_PID tab = (MIB_TCPTABLE_OWNER_PID)System.Runtime.InteropServices.Marshal.PtrToStructure(tcpTable, typeof(MIB_TCPTABLE_OWNER_PID));
                // Rows start right after the 4-byte count and are 24 bytes apart, so with 3
                // entries they sit at offsets 4, 28 and 52.
                IntPtr rowPtr = (IntPtr)((long)tcpTable + System.Runtime.InteropServices.Marshal.SizeOf(tab.dwNumEntries));
                tTable = new MIB_TCPROW_OWNER_PID[tab.dwNumEntries];
                for (int i = 0; i < tab.dwNumEntries; i++)
                {
                    MIB_TCPROW_OWNER_PID tcpRow = (MIB_TCPROW_OWNER_PID)System.Runtime.InteropServices.Marshal.PtrToStructure(rowPtr, typeof(MIB_TCPROW_OWNER_PID));
                    tTable[i] = tcpRow;
                    rowPtr = (IntPtr)((long)rowPtr + System.Runtime.InteropServices.Marshal.SizeOf(tcpRow));   // next entry
                }
            }
            finally
            {
                System.Runtime.InteropServices.Marshal.FreeHGlobal(tcpTable);
            }
            return (tTable);
        }

        /// <summary>
        /// Takes the first row whose local port equals clientPort and copies its owning PID. A null
        /// table or no match returns false and leaves ClientPID unchanged.
        /// </summary>
        private bool ValidPort(MIB_TCPROW_OWNER_PID[] tcpState, int clientPort, ref uint ClientPID)
        {
            bool res = false;
            if (tcpState == null)
            {
                return res;
            }
            foreach (MIB_TCPROW_OWNER_PID row in tcpState)
            {
                if (row.LocalPort == clientPort)
                {
                    ClientPID = row.PID;
                    res = true;
                    break;
                }
            }

            return res;
        }

        /// <summary>
        /// The PID lookup and the MainModule read are both guarded; a failure in either, for example
        /// when the process exits first or is not accessible, is logged and returns false.
        /// </summary>
        private bool GetProcessPath(uint ClientPID, out string processPath)
        {
            // Assigned before the attempts so that the out parameter stays empty on both failure
            // returns.
            processPath = string.Empty;
            Process process = null;
            try
            {
                process = Process.GetProcessById((int)ClientPID);
            }
            catch (Exception ex)
            {
                _logger.Error("Exception on GetProcessById:" + ex.Message);
                return false;
            }

            try
            {
                processPath = process.MainModule.FileName;
            }
            catch (Exception ex)
            {
                _logger.Error("Exception on MainModule:" + ex.Message);
                return false;
            }

            return true;
        }

        private bool ValidCertificates(string processPath)
        {
            return _vault.VerifyCert(processPath);
        }

        #endregion

        /// <summary>
        /// The port must belong to a row of the listener table; otherwise the error is logged and
        /// false is returned without looking at any process.
        /// </summary>
        public bool Verify(int clientPort)
        {
            bool result = false;
            MIB_TCPROW_OWNER_PID[] tcpState;
            tcpState = GetAllTcpConnections();
            uint ClientPID = 0;
            string processPath = string.Empty;

            if (ValidPort(tcpState, clientPort, ref ClientPID))
            {
                result = VerifyProcess(ClientPID, ref processPath);
            }
            else
            {
                _logger.Error("Error - port is not present: " + clientPort);
            }
            return result;
        }

        /// <summary>
        /// Returns true only when the path is found and its certificates validate. processPath
        /// still receives the path when the certificate check fails.
        /// </summary>
        public bool VerifyProcess(uint processId, ref string processPath)
        {
            bool result = false;
            processPath = string.Empty;

            if (GetProcessPath(processId, out processPath))
            {
                if (ValidCertificates(processPath))
                {
                    result = true;
                    _logger.Info("client verified OK");
                }
                else
                    _logger.Error("Error - Certificates are not valid");
            }
            else
            {
                _logger.Error("Error - process not found for PID: " + processId);
            }
            return result;
        }
        #endregion interface methods and properties
    }
}
