/*
 * Maps each enrollment operation to a closure over the server API, client ID and credential given
 * at construction, so callers can run a step by operation value alone. RunOperation looks the
 * value up and returns the boolean result of that call.
 */
using System;
using System.Collections.Generic;
using ZenleRen.YAP.Service.Core;
using ZenleRen.YAP.Service.RPC;

namespace ZenleRen.YAP.Service.Common
{
    internal class EnrollOperationDispatcher
    {
        private Dictionary<Operation, Func<bool>> actions;
        private int clientId = 0;
        internal EnrollOperationDispatcher(YAPServerAPI api, int clientId, Credential credential)
        {
            this.clientId = clientId;
            this.actions = new Dictionary<Operation, Func<bool>>()
            {
                { Operation.START_ENROLL_PREVIEW, () => api.AsyncStartPreview(clientId) },
                { Operation.STOP_ENROLL_PREVIEW,  () => api.StopPreview(clientId) },
                { Operation.ASYNC_CREATE_TEMPLATE, () => api.AsyncCreateTemplate(clientId) },
                { Operation.ASYNC_ENROLL_USER, () => api.AsyncEnroll(clientId, credential) },
                { Operation.START_ENDROLL_THROUGH_CLAIM_TOKEN, () => api.AsyncStartPreview(clientId, true) }
            };
        }

        internal bool RunOperation(Operation operation)
        {
            // The dictionary indexer throws KeyNotFoundException for an operation with no entry,
            // so only the five mapped values are valid here.
            return actions[operation].Invoke();
        }

    }
}
