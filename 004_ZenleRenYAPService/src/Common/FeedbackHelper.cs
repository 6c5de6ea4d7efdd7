/*
 * Builds a CallbackFeedback from an error source, a numeric code and a message through a shared
 * static delegate that callers invoke like a method.
 */
using System;
using ZenleRen.YAP.Service.RPC;

namespace ZenleRen.YAP.Service.Common
{
    internal static class FeedbackHelper
    {
        internal static Func<ErrorSource, int, string, CallbackFeedback> GetCallbackFeedback = (source, errorCode, message) =>
        {
            return new CallbackFeedback()
            {
                Source = source,
                Code = errorCode,
                Description = message,
            };
        };
    }
}
