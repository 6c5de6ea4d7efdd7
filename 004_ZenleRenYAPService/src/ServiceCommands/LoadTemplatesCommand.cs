/*
 * Loads the enrolled users' face templates from the default McBio DAO and hands them to the BCA
 * matching service with SetTemplates. Execute reads the database and builds the template list
 * while holding a lock on a static object shared by all instances. It calls SetTemplates outside
 * that lock, then takes the lock again to set the ready flag and log the count and elapsed time.
 * IsReady and IsTemplatesLoadingReady expose that flag. Failures return false; a BCA wrapper error
 * is also passed to the callback set through SetCallback, if there is one.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.ServiceModel;
using ZenleRen.YAP.Service.Common;
using BCAAdapter;
using ZenleRen.YAP.Service.BaseObjects;
using ZenleRen.YAP.Service.Data;
using ZenleRen.YAP.Service.ServiceCallbacks;
using ZenleRen.YAP.Service.CSP;
using ZenleRen.YAP.Service.RPC;

namespace ZenleRen.YAP.Service.ServiceCommands
{
    /// <summary>
    /// This command provides a way to load the templates to the matching engine
    /// </summary>
    internal class LoadTemplatesCommand : AbstractCommand
    {
        private static ServiceLogger logger = new ServiceLogger();

        /// <summary>
        /// Per-instance flag. Execute only ever sets it to true, either after finding an empty
        /// database or after SetTemplates returns, and nothing in this class sets it back to false.
        /// </summary>
        private bool isTemplatesLoadingReady;
        public bool IsTemplatesLoadingReady 
        { 
            get  { return isTemplatesLoadingReady;  }
            set  { isTemplatesLoadingReady = value; }
        }

        // singleton object used for locking
        private static object mInstance = new object();


        public LoadTemplatesCommand() : base()
        {
            isTemplatesLoadingReady = false;
        }

        /// <summary>
        /// Stores the callback in the inherited field. Call this before Execute if BCA errors
        /// should be reported through callback.Error; otherwise they are only logged.
        /// </summary>
        public void SetCallback( ServiceCallbacks.ICallback callback )
        {
            this.callback = callback;
        }

        /// <summary>
        /// This command triggers the action of loading the templates from the database to the matching engine
        /// </summary>
        public override bool Execute()
        {
            logger.Debug( "LoadTemplates command Execute Before lock." );

            List<FaceTemplate> templates = new List<FaceTemplate>();

            try
            {
                System.Diagnostics.Stopwatch stopWatch = new System.Diagnostics.Stopwatch();

                // The lock object is static, so the database read is serialized across every
                // LoadTemplatesCommand instance; returning from inside the block still releases
                // the lock.
                lock( mInstance )
                {
                    logger.Debug( "LoadTemplates command Execute After lock" );
                    //reload templates can not be performed during match call
                    if( isTemplatesLoadingReady )
                    {
                        logger.Debug( "LoadTemplatesCommand::Execute. Reloading BCA templates information." );
                    }

                    logger.Debug( "LoadTemplates command - Starting.." );

                    // Started here and stopped in the second lock block, so the final trace covers
                    // the database read, list building and SetTemplates together.
                    stopWatch.Start();

                    //check if a user has been added
                    Stopwatch stopWatchIterateTemplates = new Stopwatch();
                    stopWatchIterateTemplates.Start();
                    IMcBioDAO dao = McBioDBService.GetDefaultDAO();
                    List<Data.Template> userTemplates = dao.GetUserTemplates();
                    stopWatchIterateTemplates.Stop();

                    logger.Trace("TOTAL TIME LOADING TEMPLATES FROM McBioDBService: " + stopWatchIterateTemplates.ElapsedMilliseconds );
                    
                    if (userTemplates == null)
                    {
                        logger.Error("LoadTemplatesCommand::Execute ERROR templates is null");
                        // A null list returns false without touching the ready flag or the
                        // matching engine.
                        return false;
                    }
                    
                    if (userTemplates.Count == 0)
                    {
                        logger.Info ("LoadTemplatesCommand::Execute There are not templates into DB. Nobody has been enrolled.");
                        // With no enrolled users the command counts as successful and marks itself
                        // ready, but SetTemplates is not called, so the engine receives no list on
                        // this path.
                        isTemplatesLoadingReady = true;
                        return true;
                    }
                    
                    foreach (Data.Template element in userTemplates)
                    {
                        templates.Add(element.FaceTemplate);
                    }
                }
                    
                // Called outside the lock, so other instances can enter the first lock while the
                // engine is being loaded.
                McBioBCAService bca = McBioBCAService.GetInstance();
                bca.SetTemplates(templates);
                    
                lock( mInstance )
                {
                    isTemplatesLoadingReady = true;
                    logger.Info( "LoadTemplatesCommand::Execute. TEMPLATES LOADED: " + templates.Count );
                    stopWatch.Stop();
                    logger.Trace( "LoadTemplatesCommand::Execute.  TOTAL TIME LOADING TEMPLATES: " + stopWatch.ElapsedMilliseconds );
                }
                    
            }
            catch (BCAAdapter.PabeWrapperException e)
            {
                // This Catch Block will get executed in case if the LoadTemplates has failed.
                string message = "LoadTemplatesCommand::Execute ERROR: " + ErrorHelper.GetMessageByException(e);
                    
                ReportLogHelper logHelper = new ReportLogHelper();
                logHelper.LogData(string.Empty, message, "LoadTemplatesCommand - Execute", e.StackTrace, LogDataSeverity.LOG_SEVERITY_ERROR, LogTarget.LOCAL_AND_REMOTE, null, null);
                    
                logger.Error(message);
                if (callback != null)
                {
                    // The BCA error code from the wrapper exception is cast to int and sent with
                    // ErrorSource.BCA and the exception message.
                    callback.Error(CreateFeedback(ErrorSource.BCA, (int)e.GetError(), e.Message));
                }
                return false;
            }
            catch( Exception e )
            {
                string message = "LoadTemplatesCommand::Execute ERROR: " + ErrorHelper.GetMessageByException( e );
                    
                ReportLogHelper logHelper = new ReportLogHelper();
                logHelper.LogData(string.Empty, message, "LoadTemplatesCommand - Execute", e.StackTrace, LogDataSeverity.LOG_SEVERITY_ERROR, LogTarget.LOCAL_AND_REMOTE, null, null);
                    
                logger.Error( message );
                // Other exceptions are logged locally and remotely but never reach the callback.
                return false;
            }
            
            return true;
        }

        /// <summary>
        /// Get is Templates Loading is Ready
        /// </summary>
        public bool IsReady()
        {
            return this.IsTemplatesLoadingReady;
        }

    }
}
