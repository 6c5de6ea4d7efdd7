/*
 * Groups a face-match result with its process type, liveness type, client ID, ID token and request
 * context so they travel together as one object.
 */
using ZenleRen.YAP.Service.RPC;
using ZenleRen.YAP.Service.Data.DTO;
using ZenleRen.YAP.Service.Common;
using ZenleRen.YAP.Service.ServiceCallbacks;
using BCAAdapter;

namespace ZenleRen.YAP.Service.Data.DTO
{
    class HybridMatchResults
    {
        public HybridMatchCallback.ProcessType ProcessType { get; set; }
        public FaceMatchResults FaceMatchResults { get; set; }
        public string RequestContext { get; set; }
        public LivenessType LivenessType { get; set; }
        public int ClientID { get; set; }
        public string IdToken { get; set; }
    }
}
