/*
 * Serializable data contract whose explicit Order values fix the member order as result, profiles,
 * subscriptions, then global settings held as string key-value pairs.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZenleRen.YAP.Service.Data
{
    [Serializable]
    [DataContract]
    public class SyncResponse
    {
        [DataMember(Order = 0)]
        public ResponseResult ResponseResult { get; set; }

        [DataMember(Order = 1)]
        public IList<RemoteUserInfo> Profiles { get; set; }

        [DataMember(Order = 2)]
        public IList<UserSubscriptionInfo> Subscriptions { get; set; }

        [DataMember(Order = 3)]
        public IDictionary<string, string> GlobalSetting { get; set; }
    }
}
