/*
 * Promotes a Windows user to a remote session. The account name is matched to a stored
 * authentication session, and that session's email is looked up among the remote users in the
 * database. The user's stored face frame is then posted with the email as JSON to a configured
 * cloud URL. A successful post marks the session active and activates the access tokens.
 */
using System;
using System.Web.Script.Serialization;
using System.Collections.Generic;
using System.Drawing.Imaging;
using ZenleRen.YAP.Service.Common;
using ZenleRen.YAP.Service.Common.FramePrcessors;
using ZenleRen.YAP.Service.BaseObjects;
using ZenleRen.YAP.Service.Data;
using System.Net;

namespace ZenleRen.YAP.Service.Core
{
    // Data necessary for anooymous OS promotion to Remote
    public class OSPromotionData
    {
        /// <summary>
        /// JavaScriptSerializer uses these property names as the JSON keys, so their lowercase
        /// spelling is what the receiving URL gets.
        /// </summary>
        public string email { get; set; }
        public string faceframeBase64 {get; set; }
    }

    /// <summary>
    /// This class is responsible of handling OS Promotion 
    /// </summary>
    public class OSPromotion : IOSPromotion
    {
        private static ServiceLogger logger = new ServiceLogger();

        public bool RemoteOSPromotion(string _userName)
        {
            bool res = false;

            // Only the part after the last backslash is used, so "DOMAIN\alice" becomes "alice"; a
            // name without a backslash is kept whole.
            string[] splitUserName = _userName.Split('\\');

            _userName = splitUserName[splitUserName.Length - 1];

            sessionData sessionData;
            // Without a stored session for that name nothing is attempted and the method returns
            // false.
            if (AuthSessionTableService.getAuthSessionsTable().GetSession(_userName, out sessionData))
            {
                //call DB function that returns all users data (structure with encrypted sessionData and face frame+mask+sig for now)

                List<RemoteUserInfo> remoteUsersData = McBioDBService.GetDefaultDAO("").GetRemoteUsers();

                if (remoteUsersData.Count > 0)
                {
                    //Get number of users to check in DB
                    int numberUsersToPromote = SettingsHelper.GetOSPromotionNumberUsersToPromote();

                    // A setting of 0 means no limit, and a larger value is capped at the row
                    // count. With 5 remote users, 0 or 8 both give 5, while 3 checks only the
                    // first 3 rows.
                    if (numberUsersToPromote == 0)
                    {
                        numberUsersToPromote = remoteUsersData.Count; // Set limit to all users in DB
                    }
                    else if (numberUsersToPromote > remoteUsersData.Count)
                    {
                        numberUsersToPromote = remoteUsersData.Count; // Adjust limit to number of users in DB if the num users to promote is healthy
                    }

                    //loop on all users until the email is found
                    bool emailFound = false;
                    // The scan stops at the first matching email, even if every post for it fails,
                    // so later rows with the same email are never tried.
                    for (int i = 0; i < numberUsersToPromote && !emailFound; i++)
                    {
                        if (remoteUsersData[i].Email == sessionData.Email)
                        {
                            emailFound = true;

                            OSPromotionData promotionData = new OSPromotionData();
                            promotionData.email = sessionData.Email;
                            promotionData.faceframeBase64 = FrameHelper.ToJpgBase64(remoteUsersData[i].Template.Frame);

                            var json = new JavaScriptSerializer().Serialize(promotionData);

                            string remoteURL = SettingsHelper.GetOSPromotionURL();
                            int numbePostRetries = SettingsHelper.GetOSPromotionNumberPostRetries();

                            bool successfulPost = false;
                            // With a retry setting of 0 no post is made and the result stays
                            // false; otherwise posts repeat until one returns HTTP 200 or the
                            // count runs out.
                            for (int postTry = 0; postTry < numbePostRetries && !successfulPost; postTry++)
                            {
                                McBioWebHelpers.HTTPResults httpResults = McBioWebHelpers.YapCloudPost(remoteURL, json, "");
                                // Only status 200 counts as success. The session is activated in
                                // the active session manager even when the table update reports
                                // failure.
                                if (httpResults.getStatusCode() == HttpStatusCode.OK)
                                {
                                    //activate active Session in DB
                                    if (AuthSessionTableService.getAuthSessionsTable().setActiveSession(_userName) == false)
                                    {
                                        logger.Error("RemoteOSPromotion ERROR setting active session on AuthSession Table");
                                    }

                                    //Update access token values
                                    ActiveSessionManager.Instance().ActivateSession();

                                    successfulPost = true;
                                    res = true;
                                }
                                else
                                {
                                    logger.Error("OSPromotion failed with YAPCloudPost try " + postTry + " of " + numbePostRetries + " - " + httpResults.getStatusCode().ToString());
                                }
                            }
                        }
                        else
                        {
                            logger.Info("checking email... not equal: " );
                        }
                    }
                }
                else
                {
                    logger.Debug("RemoteOSPromotion - RemoteUsers Table is EMPTY !!");
                }
            }
            return res;
        }
    }
}
