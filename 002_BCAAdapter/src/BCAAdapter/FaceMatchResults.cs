/*
 * Read-only result of a face match: a template, a frame, an updated flag and attestation text.
 * Each is set only through private setters, so only this class can change them.
 */
using System.Drawing.Imaging;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Intel.Pabe.Factor;
using msclr.interop;

namespace BCAAdapter
{
    public partial class FaceMatchResults
    {
        public FaceTemplate Template
        {
			get => this.m_Template;
			private set => this.m_Template = value;
        }
        public bool Updated
        {
            // MarshalAs U1 makes the bool cross into native code as a single byte rather than a
            // four-byte BOOL.
            [return: MarshalAs(UnmanagedType.U1)]
            get => this.m_Updated;
            [param: MarshalAs(UnmanagedType.U1)]
            private set => this.m_Updated = value;
        }
        public FaceFrame Frame
        {
			get => this.m_frame;
			private set => this.m_frame = value;
        }
        public string Attestation
        {
			get => this.m_attesation;
			private set => this.m_attesation = value;
        }

        private FaceTemplate m_Template;
        private FaceFrame m_frame;
        private bool m_Updated;
        private string m_attesation;
    }
}
