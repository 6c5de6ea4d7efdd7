/*
 * Applies a preview type to the BCA service by turning it into two independent flags and sending
 * each one in its own call.
 */
namespace ZenleRen.YAP.Service.ServiceCommands {
    using System;

    using Common;
    using RPC;
    using Logging;

    
    internal class SetPreviewTypeCommand : AbstractCommand {
        private McBioBCAService bcaClient;
        private PreviewTypes    previewType;

        private static ServiceLogger logger = new ServiceLogger();

        public SetPreviewTypeCommand( PreviewTypes previewType) {
            bcaClient   = McBioBCAService.GetInstance();
            this.previewType = previewType;
        }

        public override bool Execute() {

            bool isSuccess = false;

            try {
                // The first flag is true for two of the types and the dots flag for Dots and the
                // combined type. So the combined type sets both flags, and any type outside these
                // three clears both.
                bcaClient.SetPreviewObfuscationState( previewType == PreviewTypes.Obfuscated || 
                                                      previewType == PreviewTypes.ObfuscatedDots);

                bcaClient.SetPreviewDotsState( previewType == PreviewTypes.Dots  ||
                                               previewType == PreviewTypes.ObfuscatedDots);

                isSuccess = true;

            }
            catch( Exception ex) {
                // A failure in either call returns false. If the second call is the one that
                // fails, the first flag has already been sent.
                string exceptionMsg = "Exception: " + ex.Message;

                ReportLogHelper reportLogHelper = new ReportLogHelper();

                reportLogHelper.LogData( string.Empty,
                                         exceptionMsg,
                                         "SetPreviewTypeCommand - Execute",
                                         ex.StackTrace,
                                         LogDataSeverity.LOG_SEVERITY_ERROR,
                                         LogTarget.LOCAL_AND_REMOTE,
                                         null, null );

                logger.Error( exceptionMsg);
            }

            return isSuccess;
        }
    }
}
