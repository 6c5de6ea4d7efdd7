/*
 * Plain data holders for Wi-Fi scan results. WifiInfo describes one network; WifiNetworks bundles
 * an array of them with a hash and base64 attestation text.
 */
using System;

using System.Runtime.InteropServices;

namespace BCAAdapter 
{
    public class WifiInfo 
    {
        public WifiInfo()
        {
        }

        public String Ssid
        {
			get => this.m_ssid;
			set => this.m_ssid = value;
        }

        public String Bssid
        {
			get => this.m_bssid;
			set => this.m_bssid = value;
        }

        public int Rssi
        {
			get => this.m_rssi;
			set => this.m_rssi = value;
        }

        public bool Connected
        {
            // U1 marshals the flag as one byte in both directions.
            [return: MarshalAs(UnmanagedType.U1)]
            get => this.m_connected;
            [param: MarshalAs(UnmanagedType.U1)]

            set => this.m_connected = value;
        }

        public WifiAuthenticationAlgorithm AuthenticationAlgorithm
        {
            get => this.m_navigationAlgo;
            set => this.m_navigationAlgo = value;
        }

        private WifiAuthenticationAlgorithm m_navigationAlgo;
        private String m_ssid;
        private String m_bssid;
        private int m_rssi;
        private bool m_connected;
    }

    public class WifiNetworks
    {
        public WifiNetworks()
        {
            // Networks starts as an empty array rather than null, so a fresh instance can be
            // iterated without a null check; hash and attestation start null.
            this.Networks = new WifiInfo[] { };
            this.hash = null;
            this.b64Attestation = null;
        }

        public WifiInfo[] Networks;
        public byte[] hash;
        public String b64Attestation;
    }
}
