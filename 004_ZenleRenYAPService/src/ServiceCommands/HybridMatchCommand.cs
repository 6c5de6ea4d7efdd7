using System.Threading;
using ZenleRen.YAP.Service.RPC;
using ZenleRen.YAP.Service.ServiceCallbacks;

namespace ZenleRen.YAP.Service.ServiceCommands
{
    /// <summary>
    /// Hybrid match: the flows of TryMatchCommand (local, remote, or local then cloud with the
    /// local frame) without an id token, so HybridMatchCallback takes the plain cloud face match
    /// instead of the try match. IsSpoofingDetected is TryMatchCommand's.
    /// </summary>
    internal class HybridMatchCommand : TryMatchCommand
    {
        public HybridMatchCommand(int clientID, ICallback callback, LivenessType livenessType, RemoteContext context, HybridOperation operation,
            ManualResetEvent localMatchSuccessForHybridMatchEvent, ManualResetEvent createTemplateOccurredForHybridMatchEvent)
            : base(clientID, callback, livenessType, context, operation, localMatchSuccessForHybridMatchEvent, createTemplateOccurredForHybridMatchEvent, null)
        {
        }
    }
}
