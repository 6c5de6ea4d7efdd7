/*
 * Hosts the program as a Windows service. OnStart hands StartServiceWork to a long-running task,
 * which checks the BCA service, initializes BCALib with the service handle, records a state string
 * in settings and, only on success, starts the alive notifier and YapServerManager. OnStop runs
 * StopAll, which undoes those steps one by one. Whether _serverMgr is null is the shared state
 * that tells startup and teardown whether the server was created. Session events switch spoofing
 * mode off, refresh the user cache and clear sessions.
 */
using ZenleRen.YAP.Service.Common;
using ZenleRen.YAP.Service.Core;
using System;
using System.ComponentModel;
using System.IO;
using System.ServiceProcess;
using System.Threading.Tasks;
using System.Configuration.Install;
using ZenleRen.YAP.Service.BaseObjects;
using ZenleRen.YAP.Service.Diagnostics;

namespace ZenleRen.YAP.Service
{
    public class Service : ServiceBase
    {
        Task serverThread;
        /// <summary>
        /// Non-null only once StartServiceWork has created and started it; StopAll keys all
        /// teardown on this.
        /// </summary>
        YapServerManager _serverMgr;
        BCALib _bcaLib; 
        private IContainer components = null;

        AliveNotifier _notifier = new AliveNotifier();

        public Service()
        {
            this.InitializeComponent();
            this.CanHandleSessionChangeEvent = true;
            // Registered for the whole AppDomain, so crashes on any thread, including the startup
            // task, get reported.
            AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;
        }

        private void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs args)
        {
            Exception e = (Exception)args.ExceptionObject;
            // The message records whether the runtime will terminate after this exception.
            string msg = e.Message + " Service is terminating :" + args.IsTerminating.ToString();
            ErrorHelper.ReportCrash(msg, e);
        }


        /// <summary>
        /// Called only because the constructor sets CanHandleSessionChangeEvent. A logoff matches
        /// both the second and third branches, so it refreshes the user cache and also ends the
        /// active session and clears stored auth sessions.
        /// </summary>
        protected override void OnSessionChange(SessionChangeDescription changeDescription)
        {
            if ((changeDescription.Reason == SessionChangeReason.SessionUnlock) || (changeDescription.Reason == SessionChangeReason.SessionLogon))
            {
                McBioBCAService.GetInstance().DisableSpoofingMode();
            }
            if ((changeDescription.Reason == SessionChangeReason.SessionLock) || (changeDescription.Reason == SessionChangeReason.SessionLogoff) )
            {
                UsersManager.UpdateWindowsUsersCache();
            }
            if (changeDescription.Reason == SessionChangeReason.SessionLogoff)
            {
                ActiveSessionManager.Instance().DeActivateSession();
                Data.AuthSessionTableService.getAuthSessionsTable().ClearSessions();
            }
        }


        /// <summary>
        /// OnStart returns at once while the work runs on its own task; this catch covers only
        /// failure to start that task, since StartServiceWork handles its own exceptions.
        /// </summary>
        protected override void OnStart(string[] args)
        {
            try
            {
                serverThread = Task.Factory.StartNew(StartServiceWork, TaskCreationOptions.LongRunning);
            }
            catch (Exception)
            {
                StopAll();
            }
        }

        /// <summary>
        /// If startup never reached creating the server manager, nothing here runs, BCALib uninit
        /// included. Each step has its own try so one failure does not stop the later ones.
        /// </summary>
        private void StopAll()
        {
            if (_serverMgr != null)
            {
                try
                {
                    _notifier.Stop();
                }
                catch
                {
                }

                try
                {
                    _serverMgr.Stop();
                }
                catch
                {
                }

                try
                {
                    McBioBCAService.GetInstance().Reset();
                }
                catch
                {
                }

                try
                {
                    UnitializeBCA();
                }
                catch
                {
                }

                try
                {
                    //close the DB connection
                    McBioDBService.GetDefaultDAO("").CloseConnectionT();
                }
                catch
                {
                }
                // Clearing it lets a later StartServiceWork build a new manager and makes a second
                // StopAll do nothing.
                _serverMgr = null;

            }
        }

        /// <summary>
        /// A failed verification does not stop startup; it only changes the recorded state. E.g.
        /// verify fails and BCA init succeeds gives "running_after_verify_failed", while a failed
        /// BCA init always records "bca_init_failed".
        /// </summary>
        public void StartServiceWork()
        {
            try
            {
                string serviceState = "none"; //"none" is the default state but we emphasize about about running in case service verification fails. BI is interested in these cases.
                if(!VerifyService())
                {
                    serviceState = "running_after_verify_failed";
                }
                bool bca_inited = this.InitializeBCA();
                if (bca_inited)
                {
                    SettingsHelper.SetServiceErrorState(serviceState);
                    if (_serverMgr == null) // in case Start was already called before, so no need to recreate 
                    {
                        _notifier.Start();
                        _serverMgr = new YapServerManager();
                        _serverMgr.Start();                        
                    }
                }
                else
                {
                    SettingsHelper.SetServiceErrorState("bca_init_failed");
                }
            }
            catch (Exception e) //in  case of fatal failure - report to BI (when exception does not reach mailbox EH)
            {
                ErrorHelper.ReportFatalError("StartServiceWork failed ", e);
            }
        }

        protected override void OnStop()
        {
            this.StopAll();
        }

        /// <summary>
        /// Returns true whenever VerfiyBCARunning returns normally, even if BCA is not running; the
        /// inner catch sees only exceptions escaping that method's own handler and adds whether the
        /// adapter DLL exists beside this assembly, and its size.
        /// </summary>
        private bool VerifyService()
        {
            bool verifySucceeded = false;
            string msg = String.Empty;
            try
            {
                try
                {
                    string verificationMsg = String.Empty;
                    bool bcaRunning = this.VerfiyBCARunning(out verificationMsg);
                    
                    // A non-empty text means VerfiyBCARunning caught an exception, and that text
                    // replaces the state entry; otherwise the entry reads e.g. "bca
                    // running:False;".
                    if (String.IsNullOrWhiteSpace(verificationMsg)) //in case of exception, it will be placed into verficationMsg
                    {   
                        msg += "bca running:" + bcaRunning.ToString() + ";";
                    }
                    else
                    {
                        msg += verificationMsg;
                    }
                    verifySucceeded = true;
                }
                catch (Exception e)
                {
                    msg += e.Message;
                    string executionPath = System.Reflection.Assembly.GetExecutingAssembly().Location;
                    string path = Path.GetDirectoryName(executionPath);
                    string adapterPath = Path.Combine(path, "Zenleren.TrueKey.BCAAdapter.dll");
                    if (File.Exists(adapterPath))
                    {
                        long fileSize = new FileInfo(adapterPath).Length;
                        msg += ", bca_adapter filesize=" + fileSize;
                    }
                    else
                    {
                        msg += ", bca_adapter doesn't exist ";
                    }
                    verifySucceeded = false;
                }
            }
            catch (Exception e)
            {
                // Reached if building the diagnostic text itself throws; verifySucceeded stays
                // false, so the report is still sent.
                msg += e.ToString();
            }
            if (!verifySucceeded)
            {
                ErrorHelper.ReportFatalError("service verification failed", new Exception(msg));
            }
            return verifySucceeded;
        }

        /// <summary>
        /// Returns false both when the service is not running and when the query throws; only msg
        /// tells the two apart.
        /// </summary>
        private bool VerfiyBCARunning(out string msg)
        {
            bool bcaRunning = false;
            msg = string.Empty;
            try
            {
                var bcaService = new BCAAdapter.ServiceManager();
                bcaRunning = bcaService.IsBCAServiceRunning();
            }
            catch (Exception e)
            {
                msg = e.ToString();
            }
            return bcaRunning;
        }

        /// <summary>
        /// The BCALib instance is created once and reused on later calls. Init may fill reason; an
        /// exception's message replaces it, and any failure is reported with that reason.
        /// </summary>
        private bool InitializeBCA()
        {
            bool init = false; 
            string reason = "None";
            try
            {
                if (_bcaLib == null)
                {
                    _bcaLib = new BCALib(); 
                }
                init = _bcaLib.Init(this.ServiceHandle, ref reason);
            }
            catch (Exception e)
            {               
                reason = e.Message; ;
            }

            if (!init)
            {
                ErrorHelper.ReportFatalError("BCA init failed", new BCAInitException(reason));
            }
            return init;
        }

        private void UnitializeBCA()
        {
            try
            {
                if (_bcaLib != null)
                {
                    // Failures here are only logged locally, not reported as fatal.
                    _bcaLib.Uninit();
                }
            }
            catch (Exception e)
            {
                ErrorHelper.LogExceptionLocally("UnitializeBCA failed ", e);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.ServiceName = "TrueKey";
        }

        /// <summary>
        /// Exists only to carry the BCA init reason text into the fatal error report.
        /// </summary>
        private class BCAInitException : Exception
        {
            public BCAInitException(string msg) : base(msg)
            {
            }
        }
    }
}
