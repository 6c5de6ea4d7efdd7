/*
 * Loads all policy rows from the database into the BCA service's CA operations, once per command
 * instance. Execute takes a lock shared by every instance and loads only while
 * IsPoliciesLoadingReady is false, setting the flag after a successful load. A failure is logged
 * and returns false with the flag still false, so a later Execute on the same instance retries.
 */
using BCAAdapter;
using ZenleRen.YAP.Service.BaseObjects;
using ZenleRen.YAP.Service.Common;
using ZenleRen.YAP.Service.Data;
using ZenleRen.YAP.Service.ServiceCallbacks;
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

namespace ZenleRen.YAP.Service.ServiceCommands
{
    internal class LoadBcaPoliciesCommand : AbstractCommand
    {
        private static readonly ServiceLogger Logger = new ServiceLogger();
        /// <summary>
        /// Static, so loads from separate instances never overlap, although the ready flag belongs
        /// to each instance.
        /// </summary>
        private static readonly object Locker = new object();

        public bool IsPoliciesLoadingReady { get; private set; }

        public LoadBcaPoliciesCommand()
        {
            IsPoliciesLoadingReady = false;
        }

        public override bool Execute()
        {
            Logger.Debug("LoadBcaPolicies command Execute Before lock.");
            var successFlag = true;
            lock (Locker)
            {
                // Once loaded, later calls on the same instance return true without touching the
                // database.
                if (!IsPoliciesLoadingReady)
                {
                    try
                    {
                        var policies = RestorePoliciesFromDb();
                        McBioBCAService.GetInstance().CaOperationsService.LoadPolicies(policies);

                        IsPoliciesLoadingReady = true;
                    }
                    catch (Exception ex)
                    {
                        var message = "LoadBcaPoliciesCommand::Execute ERROR: " + ErrorHelper.GetMessageByException(ex);
                        var helper = new ReportLogHelper();
                        helper.LogData(string.Empty, message, "LoadBcaPoliciesCommand - Execute", ex.StackTrace,
                            RPC.LogDataSeverity.LOG_SEVERITY_ERROR, RPC.LogTarget.LOCAL_AND_REMOTE, null,null);
                        successFlag = false;
                    }
                }
            }

            return successFlag;
        }


        private static List<PolicyInfo> RestorePoliciesFromDb()
        {
            return McBioDBService.GetDefaultDAO().GetPolicies();
        }

        public void SetCallback(ICallback callback)
        {
            // Stores the callback in the field inherited from AbstractCommand.
            this.callback = callback;
        }

    }
}
