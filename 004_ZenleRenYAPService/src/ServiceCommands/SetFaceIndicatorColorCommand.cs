namespace ZenleRen.YAP.Service.ServiceCommands {
    using System;

    using Common;
    using RPC;

    /// <summary>
    /// Sets the colour of the face indicator drawn on the preview.
    /// </summary>
    internal class SetFaceIndicatorColorCommand : AbstractCommand {
        private McBioBCAService bcaClient;
        private FaceIndicatorColor color;

        private static ServiceLogger logger = new ServiceLogger();

        public SetFaceIndicatorColorCommand( FaceIndicatorColor color) {
            bcaClient  = McBioBCAService.GetInstance();
            this.color = color;
        }

        public override bool Execute() {

            bool isSuccess = false;

            try {
                // Both enums share their values.
                bcaClient.SetFaceIndicatorColor( (BCAAdapter.FaceIndicatorColor)color);

                isSuccess = true;
            }
            catch( Exception ex) {
                string exceptionMsg = "Exception: " + ex.Message;

                ReportLogHelper reportLogHelper = new ReportLogHelper();

                reportLogHelper.LogData( string.Empty,
                                         exceptionMsg,
                                         "SetFaceIndicatorColorCommand - Execute",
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
