using System;
using BCAAdapter;
using ZenleRen.YAP.Service.Common;
using ZenleRen.YAP.Service.RPC;
using ZenleRen.YAP.Service.ServiceCallbacks;

namespace ZenleRen.YAP.Service.ServiceCommands
{
    /// <summary>
    /// The one camera preview: its frames, drawn by the BCA service's frame processor, go to the
    /// callback of the client that started it.
    /// </summary>
    internal sealed class PreviewCommand : AbstractCommand
    {
        private McBioBCAService _bcaClient;
        private bool _obfuscated;
        private bool _dotsEnabled;
        private static PreviewCommand _instance;
        private static readonly object _mInstance = new object();
        private static int _currentClientID;
        private static ServiceLogger _logger = new ServiceLogger();

        public static PreviewCommand CreatePreviewCommand(int clientID, ICallback callback, bool obfuscated, bool dotsEnabled)
        {
            lock (_mInstance)
            {
                if (_instance == null)
                {
                    _currentClientID = clientID;
                    _instance = new PreviewCommand(callback, clientID, obfuscated, dotsEnabled);
                }
                else
                {
                    throw new Exception("There is only one PreviewCommand instance allowed");
                }

                return _instance;
            }
        }

        /// <summary>
        /// Stopping when no preview runs does nothing, so the match and template flows can stop
        /// it unconditionally.
        /// </summary>
        public static void StopPreview(int clientID)
        {
            lock (_mInstance)
            {
                if (_instance == null)
                {
                    return;
                }

                if (_currentClientID != clientID)
                {
                    throw new Exception("Only the same client that started the preview can stop it.");
                }

                _currentClientID = Int32.MinValue;
                _instance.Unregister();
                _instance = null;
            }
        }

        private PreviewCommand(ICallback callback, int clientID, bool obfuscated, bool dotsEnabled)
            : base(callback, clientID)
        {
            _bcaClient = McBioBCAService.GetInstance();
            _obfuscated = obfuscated;
            _dotsEnabled = dotsEnabled;
        }

        private void Unregister()
        {
            try
            {
                _bcaClient.PreviewHandler -= callback.Invoke;
                _bcaClient.PreviewError -= callback.Error;

                if (callback is StartPreviewCallback)
                {
                    ((StartPreviewCallback)callback).Clean();
                }

                _bcaClient.StopPreview();
            }
            catch (Exception ex)
            {
                _logger.Warn("PreviewCommand::Unregister Stop preview failed: " + ex.Message);
            }
        }

        private void StartPreview()
        {
            lock (_mInstance)
            {
                _bcaClient.SetPreviewObfuscationState(_obfuscated);
                _bcaClient.SetPreviewDotsState(_dotsEnabled);
                _bcaClient.PreviewHandler -= callback.Invoke;
                _bcaClient.PreviewError -= callback.Error;
                _bcaClient.PreviewHandler += callback.Invoke;
                _bcaClient.PreviewError += callback.Error;
                _bcaClient.StartPreview();
            }
        }

        public override bool Execute()
        {
            _logger.Debug("PreviewCommand EXECUTION");
            bool ret = false;
            try
            {
                StartPreview();
                ret = true;
            }
            catch (PabeWrapperException wex)
            {
                callback.Error(CreateFeedback(ErrorSource.BCA, (int)wex.GetError(), wex.Message));
            }
            catch (Exception ex)
            {
                callback.Error(CreateFeedback(ErrorSource.SERVICE, (int)ServiceErrors.ERROR_INTERNAL, ex.Message));
            }
            return ret;
        }

        /// <summary>
        /// Drops the preview without stopping the engine (after a reset it is already stopped) and
        /// returns the id of the client that started it, so the preview can be restarted for it.
        /// </summary>
        internal static int CancelPreview()
        {
            lock (_mInstance)
            {
                _logger.Debug("PreviewCommand CancelPreview");
                if (_instance != null)
                {
                    _instance._bcaClient.PreviewHandler -= _instance.callback.Invoke;
                    _instance._bcaClient.PreviewError -= _instance.callback.Error;
                    _instance = null;
                }
                return _currentClientID;
            }
        }
    }
}
