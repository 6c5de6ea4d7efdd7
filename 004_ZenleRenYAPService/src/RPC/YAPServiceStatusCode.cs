/*
 * Service states numbered implicitly 0 to 4, from NOT_INSTALLED through LOGGEDIN.
 */
using System.Diagnostics.CodeAnalysis;

namespace ZenleRen.YAP.Service.RPC
{
    public enum YAPServiceStatusCode
    {
        NOT_INSTALLED = 0,
        NOT_AVAILABLE,
        NOT_ENROLLED,
        NOT_LOGGEDIN,
        LOGGEDIN
    };
}
