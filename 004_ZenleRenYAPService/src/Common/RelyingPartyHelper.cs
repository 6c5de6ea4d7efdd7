/*
 * Decides whether a bio-challenge context belongs to a relying party other than the configured
 * consumer client. The context is turned into a face-match payload, its rpData client id is
 * compared with the consumer RPId from settings, and any failure is logged and treated as not a
 * relying party.
 */
using System;
using ZenleRen.YAP.Service.Common.SignPacket;

namespace ZenleRen.YAP.Service.Common
{
    class RelyingPartyHelper
    {
        static ServiceLogger _logger = new ServiceLogger();
        /// <summary>
        /// Determines if rpUI should be launched.
        /// RP management UI is launched for RP devices. This info is available in the context at bio challenge.
        /// </summary>
        public static bool IsRelyingParty(string context)
        {
            // Stays false for an empty context, an empty or unreadable RPId, or an empty consumer
            // RPId.
            bool isRP = false;
            if (!String.IsNullOrEmpty(context))
            {
                try
                {
                    //Retrieve RPId of bio register payload
                    string bioPayloadRPId = GetRPIdFromContext(context);
                    if (!String.IsNullOrEmpty(bioPayloadRPId))
                    {
                        //Retrieve RPId of the consumer client
                        string rpYAPRPId = SettingsHelper.GetConsumerRPId();

                        //Compare
                        if (!String.IsNullOrEmpty(rpYAPRPId))
                        {
                            // True when the two ids differ; string.CompareTo compares with the
                            // current culture, so it returns 0 only for ids that culture treats as
                            // equal.
                            isRP = !rpYAPRPId.CompareTo(bioPayloadRPId).Equals(0);
                            string log = "RelyingPartyHelper::IsRelyingParty - RPId [" + bioPayloadRPId + "]";
                            _logger.Debug(log);
                        }
                    }
                }
                catch (Exception ex)
                {
                    string strLog = "RelyingPartyHelper::IsRelyingParty ERROR " + ex.Message;
                    _logger.Error(strLog);
                }
            }
            return isRP;
        }

        public static string GetRPIdFromContext(string context)
        {
            if (!string.IsNullOrEmpty(context))
            {
                try
                {
                    faceMatchData payload = RemoteMatchHelper.SerializePayload(context);
                    if (payload != null && payload.rpData != null)
                    {
                        string rpId = payload.rpData.clientId;
                        return rpId;
                    }
                }
                catch (Exception ex)
                {
                    string log = "RelyingPartyHelper::GetRPIdFromContext ERROR " + ex.Message;
                    _logger.Error(log);
                }
            }
            // Returned for an empty context, a payload without rpData, or any parsing exception,
            // which IsRelyingParty treats as no RPId.
            return string.Empty;
        }
    }
}
