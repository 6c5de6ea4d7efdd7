/*
 * Runs one remote-user sync: it creates a FaceLogin, initialises it as a Windows client, pauses,
 * then asks for a sync of one fixed domain and logs the code it gets back. Any exception is logged
 * instead of escaping Main.
 */
using ZenleRen.YAP.SDKLibAdapter;
using System;
using System.Threading;

namespace Zenleren.Yap.Sync
{
    /// <summary>
    /// SyncDevice Main program.
    /// </summary>
    class Program
    {
        #region Constants

        /// <summary>
        /// Thread.Sleep reads this as milliseconds, so 4000 gives a four-second pause between
        /// initialisation and the sync call.
        /// </summary>
        private const int SEC_TO_WAIT = 4000;

        #endregion

        #region Properties

        private static NLog.Logger _logger = NLog.LogManager.GetCurrentClassLogger();

        #endregion

        #region Functions

        static void Main(string[] args)
        {
            // Call to Sync Device for Remote users
            RemoteUserSync();
        }


        private static void RemoteUserSync()
        {
            _logger.Info("SyncDevice::Sync Device");

            try
            {
                YAPServiceAPIErrorCode result;

                FaceLogin faceLogin = new FaceLogin();

                try
                {
                    faceLogin.Init(YAPClientType.YAPClientType_Windows);
                }
                catch (Exception)
                {
                    Console.WriteLine("SDK failed to init");
                    // Rethrowing hands the failure to the outer handler, so the sync is skipped
                    // and the error is logged.
                    throw;
                }

                Thread.Sleep(SEC_TO_WAIT);

                result = faceLogin.RemoteUsersSync(tkDomainID: "af2c0102_6a73_4a80_9519_8367332ffbbc");
                _logger.Info("SyncDevice::Remote Users Sync : " + result);
            }
            catch (Exception e)
            {
                _logger.Error("SyncDevice::ERROR {0}", e.Message);
            }
        }
        #endregion
    }
}
