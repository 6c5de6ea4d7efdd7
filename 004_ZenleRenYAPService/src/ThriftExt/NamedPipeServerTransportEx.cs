using Thrift.Transport;

namespace ZenleRen.YAP.Service.ThriftExt
{
    /// <summary>
    /// Pipe server transport of YapNPServer: every connection gets its own byte-mode pipe instance,
    /// opened asynchronously so Close ends a pending wait. The pipe carries no ACL of its own; each
    /// client is verified by process when the server creates its context.
    /// </summary>
    public class NamedPipeServerTransportEx : TNamedPipeServerTransport
    {
        public NamedPipeServerTransportEx(string pipeName) : base(pipeName)
        {
        }
    }
}
