/*
 * Decides whether a client executable may be trusted. It first checks the file's embedded
 * signature with WinVerifyTrust, then compares the client's signing certificate chain with that of
 * the assembly containing this code. WinTrustData and WinTrustFileInfo are managed mirrors of the
 * native structures. WinTrustData copies a file-info block into COM task memory and frees both
 * that block and the path string in its finalizer. CheckCertificates runs the checks in order:
 * signature, extraction of both signer certificates, then CompareCertificates. CompareCertificates
 * needs both chains to build, allowed thumbprints in both chains and allow-listed names on both
 * certificates. Each failure is logged and returned as false instead of being thrown.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Security.Cryptography.X509Certificates;
using System.Security.Principal;
using System.Reflection;
using System.ServiceProcess;

namespace ZenleRen.YAP.Security
{
    public class SecurityCertificate
    {
        private ISecurityLogger _logger;

        public SecurityCertificate(ISecurityLogger logger)
        {
            _logger = logger;
        }

        /// <summary>
        /// Sequential Unicode layout keeps field order identical to the native file-info structure;
        /// StructSize is computed from this managed layout so the native side receives the matching
        /// size.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private class WinTrustFileInfo
        {
            private UInt32 StructSize = (UInt32)Marshal.SizeOf(typeof(WinTrustFileInfo));
            private IntPtr pszFilePath;
            private IntPtr hFile = IntPtr.Zero;
            private IntPtr pgKnownSubject = IntPtr.Zero;
  
            public WinTrustFileInfo(String _filePath)
            {
                // The path lives in COM task memory that this object's finalizer frees, unless that
                // finalizer is suppressed and the holder of the StructureToPtr copy frees it instead.
                // The copy made by StructureToPtr holds the same pointer.
                pszFilePath = Marshal.StringToCoTaskMemAuto(_filePath);
            }
            ~WinTrustFileInfo()
            {
                if (pszFilePath != IntPtr.Zero)
                {
                    Marshal.FreeCoTaskMem(pszFilePath);
                    pszFilePath = IntPtr.Zero;
                }
            }
        }
        /// <summary>
        /// Instances are passed by reference to WinVerifyTrust, so field order and types must match
        /// the native trust-data structure; reordering or inserting a field would shift every later
        /// member.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private class WinTrustData
        {
            private UInt32 StructSize = (UInt32)Marshal.SizeOf(typeof(WinTrustData));
            private IntPtr PolicyCallbackData = IntPtr.Zero;
            private IntPtr SIPClientData = IntPtr.Zero;
            /// <summary>
            /// No UI is requested, so verification never prompts; StateAction stays at zero
            /// (Ignore) and StateData is never filled.
            /// </summary>
            private WinTrustDataUIChoice UIChoice = WinTrustDataUIChoice.None;
            private WinTrustDataRevocationChecks RevocationChecks;
            private WinTrustDataChoice UnionChoice = WinTrustDataChoice.File;
            private IntPtr FileInfoPtr;
            private WinTrustDataStateAction StateAction;
            private IntPtr StateData = IntPtr.Zero;
            private String URLReference;
            private WinTrustDataProvFlags ProvFlags = WinTrustDataProvFlags.RevocationCheckChainExcludeRoot;
            private WinTrustDataUIContext UIContext;
       
            public WinTrustData(String _fileName)
            {
                // && binds tighter than ||, so this reads Major > 6, or 6.2 and later, or 6.1 with
                // a non-empty service-pack string. For example, 10.0 and 6.2 add the flag, and 6.1
                // with "Service Pack 1" adds it, but 6.1 with an empty service pack does not.
                if (Environment.OSVersion.Version.Major > 6 || (Environment.OSVersion.Version.Major == 6 &&
                    Environment.OSVersion.Version.Minor > 1 || (Environment.OSVersion.Version.Major == 6 &&
                    Environment.OSVersion.Version.Minor == 1 && !String.IsNullOrEmpty(Environment.OSVersion.ServicePack))))
                {
                    ProvFlags |= WinTrustDataProvFlags.DisableMD2andMD4;
                }


                WinTrustFileInfo wtfiData = new WinTrustFileInfo(_fileName);
                // FileInfoPtr owns a block the size of the managed mirror and the path it points to;
                // the finalizer frees both.
                FileInfoPtr = Marshal.AllocCoTaskMem(Marshal.SizeOf(typeof(WinTrustFileInfo)));
                Marshal.StructureToPtr(wtfiData, FileInfoPtr, false);
                // Must follow StructureToPtr: suppressing wtfiData's finalizer keeps the path that
                // the unmanaged copy still points to alive, and ownership moves to this object's
                // finalizer.
                GC.SuppressFinalize(wtfiData);
            }
       
            /// <summary>
            /// Unlike the one-argument constructor, this one takes revocation checks from the
            /// caller and skips the OS-version test, so ProvFlags keeps only its field default.
            /// </summary>
            public WinTrustData(String _fileName, WinTrustDataRevocationChecks revocationChecks)
            {
                RevocationChecks = revocationChecks;
                WinTrustFileInfo wtfiData = new WinTrustFileInfo(_fileName);
                FileInfoPtr = Marshal.AllocCoTaskMem(Marshal.SizeOf(typeof(WinTrustFileInfo)));
                Marshal.StructureToPtr(wtfiData, FileInfoPtr, false);
                GC.SuppressFinalize(wtfiData);
            }
            ~WinTrustData()
            {
                if (FileInfoPtr != IntPtr.Zero)
                {
                    // The managed WinTrustFileInfo is gone by now, so the path pointer is read
                    // back from the unmanaged copy at the offset of its pszFilePath field before
                    // the block itself is freed.
                    IntPtr pathPtr = Marshal.ReadIntPtr(FileInfoPtr, (int)Marshal.OffsetOf(typeof(WinTrustFileInfo), "pszFilePath"));
                    if (pathPtr != IntPtr.Zero)
                    {
                        Marshal.FreeCoTaskMem(pathPtr);
                    }
                    Marshal.FreeCoTaskMem(FileInfoPtr);
                    FileInfoPtr = IntPtr.Zero;
                }
            }
       
        }
      
        public class WinTrust
        {
            /// <summary>
            /// Passed as the window handle on every WinVerifyTrust call made here.
            /// </summary>
            private static readonly IntPtr INVALID_HANDLE_VALUE = new IntPtr(-1);
            public static readonly Guid DRIVER_ACTION_VERIFY = new Guid("{F750E6C3-38EE-11d1-85E5-00C04FC295EE}");
            public static readonly Guid HTTPSPROV_ACTION = new Guid("{573E31F8-AABA-11d0-8CCB-00C04FC295EE}");
            public static readonly Guid OFFICESIGN_ACTION_VERIFY = new Guid("{5555C2CD-17FB-11d1-85C4-00C04FC295EE}");
            public static readonly Guid WINTRUST_ACTION_GENERIC_CERT_VERIFY = new Guid("{189A3842-3041-11d1-85E1-00C04FC295EE}");
            public static readonly Guid WINTRUST_ACTION_GENERIC_CHAIN_VERIFY = new Guid("{fc451c16-ac75-11d1-b4b8-00c04fb66ea0}");
            public static readonly Guid WINTRUST_ACTION_GENERIC_VERIFY_V2 = new Guid("{00AAC56B-CD44-11d0-8CC2-00C04FC295EE}");
            public static readonly Guid WINTRUST_ACTION_TRUSTPROVIDER_TEST = new Guid("{573E31F8-DDBA-11d0-8CCB-00C04FC295EE}");
            private const String sWINTRUST_ACTION_GENERIC_VERIFY_V2 = "{00AAC56B-CD44-11d0-8CC2-00C04FC295EE}";
            private readonly ISecurityLogger _logger;

            /// <summary>
            /// WinVerifyTrust API
            /// </summary>
            [DllImport("wintrust.dll", ExactSpelling = true, SetLastError = false, CharSet = CharSet.Unicode)]
            static extern WinVerifyTrustResult WinVerifyTrust([In] IntPtr hwnd, [In] [MarshalAs(UnmanagedType.LPStruct)] Guid pgActionID, [In] WinTrustData pWVTData);

            public WinTrust(ISecurityLogger logger)
            {
                _logger = logger;
            }

            /// <summary>
            /// VerifyEmbeddedSignature with Generic Verification
            /// </summary>
            public bool VerifyEmbeddedSignature(String fileName)
            {
                // Success requires an exact Success result; any other code, such as FileNotSigned
                // or RootNotTrusted, returns false after the result is logged.
                WinTrustData wtdData = new WinTrustData(fileName);
                Guid guidAction = new Guid(sWINTRUST_ACTION_GENERIC_VERIFY_V2);
                WinVerifyTrustResult result2 = WinVerifyTrust(INVALID_HANDLE_VALUE, guidAction, wtdData);
                _logger.Info("VerifyEmbeddedSignature of " + fileName + " - Guid: " + guidAction + "- result: " + result2);
                return (result2 == WinVerifyTrustResult.Success);
            }

            /// <summary>
            /// Lets the caller choose the action Guid and the revocation check; unlike the
            /// one-argument overload, it logs nothing.
            /// </summary>
            public bool VerifyEmbeddedSignature(String fileName, Guid guidAction, WinTrustDataRevocationChecks revocationChecks)
            {
                WinTrustData wtdData = new WinTrustData(fileName, revocationChecks);
                WinVerifyTrustResult result2 = WinVerifyTrust(INVALID_HANDLE_VALUE, guidAction, wtdData);
                return (result2 == WinVerifyTrustResult.Success);
            }

            /// <summary>
            /// Builds a chain with offline revocation checking that excludes the root and returns
            /// every element in X509Chain order, from the leaf certificate to the root. If Build
            /// fails, the result is an empty list.
            /// </summary>
            public List<X509Certificate2> GetRootCAfromCertChain(X509Certificate2 cert)
            {
                X509Certificate2 certResult = new X509Certificate2();
                List<X509Certificate2> certs = new List<X509Certificate2>();
                X509Chain ch = new X509Chain();
                ch.ChainPolicy.RevocationFlag = X509RevocationFlag.ExcludeRoot;
                ch.ChainPolicy.RevocationMode = X509RevocationMode.Offline;
                ch.ChainPolicy.VerificationFlags = X509VerificationFlags.NoFlag;

                bool chainBuilt = ch.Build(cert);
                if (chainBuilt)
                {
                    foreach (X509ChainElement element in ch.ChainElements)
                    {
                        certResult = element.Certificate;
                        certs.Add(certResult);
                    }
                }
                return certs;
            }

            /// <summary>
            /// Certificates verification
            /// </summary>
            private bool CompareCertificates(X509Certificate clientCert, X509Certificate serverCert)
            {
                bool isValid = false;
                X509Certificate2 client = null;
                X509Certificate2 server = null;

                try
                {
                    // Each conversion is wrapped on its own, so an unreadable certificate logs the
                    // error and returns false before any chain is built.
                    server = new X509Certificate2(serverCert);
                }
                catch (Exception ex)
                { 
                    _logger.Error("Error getting certificates: " + ex.Message);
                    return false;
                }
                try
                {
                    client = new X509Certificate2(clientCert);
                }
                catch (Exception ex)
                {
                    _logger.Error("Error getting certificates: " + ex.Message);
                    return false;
                }

                X509Chain ch = new X509Chain();
                ch.ChainPolicy.RevocationFlag = X509RevocationFlag.ExcludeRoot;
                ch.ChainPolicy.RevocationMode = X509RevocationMode.Offline;
                ch.ChainPolicy.VerificationFlags = X509VerificationFlags.NoFlag;

                // Only the two Build results are used; the chain elements for each certificate are
                // obtained again through GetRootCAfromCertChain.
                bool chainBuiltB = ch.Build(client);
                bool chainBuiltA = ch.Build(server);
                
                if (chainBuiltA && chainBuiltB) 
                {
                    bool isEntrustedA = false;
                    String certThumb = String.Empty;
                    List<X509Certificate2> certsA = GetRootCAfromCertChain(server);
                    // The server chain qualifies if any element (leaf, intermediate or root) has
                    // one of two allowed thumbprints. The first match stops the scan.
                    foreach (X509Certificate2 c in certsA)
                    {
                        certThumb = c.Thumbprint;
                        if (certThumb.Equals(VERISIGN_CERT_THUMBPRINT) 
                            || certThumb.Equals(INTEL_SHA2_CERT_THUMBPRINT)) 
                        {
                            isEntrustedA = true;
                            break;
                        }
                    }

                    String certMsg = String.Empty;
                    if(isEntrustedA) 
                    {
                        List<X509Certificate2> certs = GetRootCAfromCertChain(client);
                        // The client chain accepts three thumbprints. At each allowed element both
                        // certificates' names are checked; if the names fail, an issuer message is
                        // added and the scan continues. For a chain of leaf, intermediate and
                        // allowed root where the names fail, the log gets two thumbprint messages
                        // and one issuer message.
                        foreach (X509Certificate2 c in certs)
                        {
                            certThumb= c.Thumbprint;
                            if (certThumb.Equals(VERISIGN_CERT_THUMBPRINT) 
                                || certThumb.Equals(ADDTRUST_CERT_THUMBPRINT) 
                                || certThumb.Equals(INTEL_SHA2_CERT_THUMBPRINT))
                            {
                                _logger.Info("ALLOWED THUMBPRINT");
                                // GetNameInfo with DnsName reads the subject's DNS name, or its
                                // common name when there is none. Comparisons use exact,
                                // case-sensitive Equals.
                                String nsA = server.GetNameInfo(X509NameType.DnsName, false);
                                String nsB = client.GetNameInfo(X509NameType.DnsName, false);

                                if (nsA.Equals(TRUSTED_SERVER) || nsA.Equals(TRUSTED_SERVER_NEW))
                                {
                                    if (nsB.Equals(TRUSTED_CLIENT) || nsB.Equals(TRUSTED_CLIENT_NEW) || nsB.Equals(TRUSTED_CLIENT_NEW2))
                                    {
                                        _logger.Info("ALLOWED ISSUER");
                                        isValid = true;
                                        break;
                                    }
                                }
                                certMsg += "Error comparing issuers: server: " + nsA + "- client: " + nsB + ".";
                            }
                            else
                            {
                                certMsg += "Error comparing thumbprints: client: " + certThumb + ".";
                            }
                        }
                    }
                    else
                    {
                        // certThumb holds the thumbprint of the last server chain element checked,
                        // or an empty string if that chain had no elements.
                        certMsg += "Error comparing thumbprints: server: " + certThumb + ".";
                    }


                    if (!isValid)
                    {
                        _logger.Error(certMsg);
                    }
                }
                else
                {
                    _logger.Error("Error verifying certificates - verify server: " + chainBuiltA + " - client: " + chainBuiltB);
                }

                return isValid;
            }

            /// <summary>
            /// Check client request certificate
            /// </summary>
            public bool CheckCertificates(String fileName)
            {
                bool isValid = false;

                // The signature is verified before any certificate is extracted, so unsigned or
                // altered files fail early without a certificate read.
                if (!VerifyEmbeddedSignature(fileName))
                {
                    _logger.Error("Error verifying embedded signature of client: " + fileName);
                    return false;
                }

                X509Certificate ClientCert = null;
                try
                { 
                    ClientCert = X509Certificate.CreateFromSignedFile(fileName);
                }
                catch (Exception ex)
                {
                    _logger.Error("Error getting certificates from client: " + ex.Message);
                    return false;
                }

                // The server certificate is the signer of the assembly that contains WinTrust; if
                // that assembly is unsigned, CreateFromSignedFile throws and the method returns
                // false.
                Type trustProviderType = typeof(WinTrust);
                Assembly myAssembly = trustProviderType.Assembly;
                string serverPath = myAssembly.Location;

                X509Certificate ServerCert = null;
                try
                {
                    ServerCert = X509Certificate.CreateFromSignedFile(serverPath);
                }
                catch (Exception ex)
                {
                    _logger.Error("Error getting certificates from self server: " + ex.Message);
                    return false;
                }

                isValid = CompareCertificates(ClientCert, ServerCert);
                return isValid;
            }

            /// <summary>
            /// Thumbprints are compared as uppercase hex with case-sensitive Equals, which matches
            /// the format returned by X509Certificate2.Thumbprint.
            /// </summary>
            private static readonly string VERISIGN_CERT_THUMBPRINT = "4EB6D578499B1CCF5F581EAD56BE3D9B6744A5E5";
            private static readonly string ADDTRUST_CERT_THUMBPRINT = "02FAF3E291435468607857694DF5E45B68851868";
            private static readonly string INTEL_SHA2_CERT_THUMBPRINT = "30A1A6C9BC920E601A44A3054E77F40BD31BE639";
            /// <summary>
            /// The server accepts two names and the client three; the client and server lists share
            /// values, and each must equal the certificate's name exactly.
            /// </summary>
            private static readonly string TRUSTED_CLIENT = "Intel Corporation";
            private static readonly string TRUSTED_CLIENT_NEW = "ZenleRen, Inc.";
            private static readonly string TRUSTED_CLIENT_NEW2 = "Intel(R) Technology Access";
            private static readonly string TRUSTED_SERVER = "Intel Corporation";
            private static readonly string TRUSTED_SERVER_NEW = "ZenleRen, Inc.";
        }

        /// <summary>
        /// WINTRUST
        /// </summary>
        private enum WinTrustDataChoice : uint
        {
            File = 1,
            Catalog = 2,
            Blob = 3,
            Signer = 4,
            Certificate = 5
        }

        /// <summary>
        /// Flags combine with bitwise OR, as in the OS-version test that adds DisableMD2andMD4 to
        /// the default.
        /// </summary>
        [Flags]
        private enum WinTrustDataProvFlags : uint
        {
            UseIe4TrustFlag = 0x00000001,
            NoIe4ChainFlag = 0x00000002,
            NoPolicyUsageFlag = 0x00000004,
            RevocationCheckNone = 0x00000010,
            RevocationCheckEndCert = 0x00000020,
            RevocationCheckChain = 0x00000040,
            RevocationCheckChainExcludeRoot = 0x00000080,
            SaferFlag = 0x00000100,
            HashOnlyFlag = 0x00000200,
            UseDefaultOsverCheck = 0x00000400,
            LifetimeSigningFlag = 0x00000800,
            CacheOnlyUrlRetrieval = 0x00001000,
            DisableMD2andMD4 = 0x00002000
        }

        /// <summary>
        /// Public because it appears in the signature of the public VerifyEmbeddedSignature
        /// overload.
        /// </summary>
        public enum WinTrustDataRevocationChecks : uint
        {
            None = 0x00000000,
            WholeChain = 0x00000001
        }

        private enum WinTrustDataStateAction : uint
        {
            Ignore = 0x00000000,
            Verify = 0x00000001,
            Close = 0x00000002,
            AutoCache = 0x00000003,
            AutoCacheFlush = 0x00000004
        }
        private enum WinTrustDataUIChoice : uint
        {
            All = 1,
            None = 2,
            NoBad = 3,
            NoGood = 4
        }

        private enum WinTrustDataUIContext : uint
        {
            Execute = 0,
            Install = 1
        }

        /// <summary>
        /// Only Success is tested by the verification methods; the other members make logged
        /// results readable.
        /// </summary>
        private enum WinVerifyTrustResult : uint
        {
            Success = 0,
            ProviderUnknown = 0x800B0001,
            ActionUnknown = 0x800B0002,
            SubjectFormUnknown = 0x800B0003,
            SubjectNotTrusted = 0x800B0004,
            FileNotSigned = 0x800B0100,
            SubjectExplicitlyDistrusted = 0x800B0111,
            SignatureOrFileCorrupt = 0x80096010,
            SubjectCertExpired = 0x800B0101,
            SubjectCertificateRevoked = 0x0800B010,
            RootNotTrusted = 0x800B010A
        }
    }
}
