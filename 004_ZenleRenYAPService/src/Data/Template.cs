using BCAAdapter;

namespace ZenleRen.YAP.Service.Data
{
    /// <summary>
    /// A stored face template: the engine's template id and the template buffer.
    /// </summary>
    public class Template
    {
        public uint Id { get; private set; }
        public byte[] Buffer { get; private set; }

        public Template(uint id, byte[] buffer)
        {
            Id = id;
            Buffer = buffer;
        }

        /// <summary>
        /// Rebuilt from the buffer on each read.
        /// </summary>
        public FaceTemplate FaceTemplate
        {
            get { return FaceTemplate.FromBuffer(Buffer, null); }
        }
    }
}
