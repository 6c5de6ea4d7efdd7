/*
 * Maps each remote enrollment Operation to one YAPServerAPI call for a single client: start a
 * preview in one of four PreviewTypes, start an Enroll capture, or stop. The constructor only
 * stores lambdas that capture api and clientId. Nothing runs until RunOperation invokes the
 * matching entry and returns that call's bool.
 */
using ZenleRen.YAP.Service.Core;
using ZenleRen.YAP.Service.RPC;
using System;
using System.Collections.Generic;
using ZenleRen.YAP.Service.ServiceCommands;
using static ZenleRen.YAP.Service.ServiceCommands.CaptureCommand;
namespace ZenleRen.YAP.Service.Common
{
    internal class RemoteEnrollOperationDispatcher
    {
        Dictionary<Operation, Func<bool>> actions;

        internal RemoteEnrollOperationDispatcher(YAPServerAPI api,int clientId)
        {
            // STOP_OPERATION uses &&, so StopPreview is skipped when StopCapture returns false,
            // and that false becomes the result.
            actions = new Dictionary<Operation, Func<bool>>()
                {
                    { Operation.START_PREVIEW,()=>api.AsyncStartRemotePreview(clientId, PreviewTypes.Normal) },
                    { Operation.STOP_OPERATION,() => api.StopCapture(clientId) && api.StopPreview(clientId)},
                    { Operation.START_OPERATION,() => api.AsyncStartCapture(clientId,RemoteMode.Enroll, null, LivenessType.NONE) },
                    { Operation.START_OBFUSCATED_PREVIEW,()=>api.AsyncStartRemotePreview(clientId, PreviewTypes.Obfuscated) },
                    { Operation.START_DOTS_PREVIEW,()=>api.AsyncStartRemotePreview(clientId, PreviewTypes.Dots) },
                    { Operation.START_OBFUSCATED_DOTS_PREVIEW,()=>api.AsyncStartRemotePreview(clientId, PreviewTypes.ObfuscatedDots) }
                };
        }

        internal bool RunOperation(Operation operation)
        {
            // Indexing throws KeyNotFoundException for an Operation value that has no entry in the
            // table.
            return actions[operation].Invoke();
        }
    }
}
