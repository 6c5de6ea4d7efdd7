/*
 * Carries the parameters of a sync call: OAuth transaction and device IDs, the sync type, a SubKey
 * and its type, a sub-sync URL, affiliate ID, culture, and device type and platform.
 */
using ZenleRen.YAP.Service.Common;

namespace ZenleRen.YAP.Service.Data
{
    public class SyncRequest
    {
        public string OAuthTransId { get; set; }
        public string DeviceId { get; set; }
        public SyncTypes SyncType { get; set; }
        public string SubKey { get; set; }
        public SubKeyTypes SubKeyType { get; set; }
        public string SubSyncUrl { get; set; }
        public string affiliateId { get; set; }
        public string Culture { get; set; }
        public DeviceTypes DeviceType { get; set; }
        public DevicePlatform DevicePlatformType { get; set; }
    }
}
