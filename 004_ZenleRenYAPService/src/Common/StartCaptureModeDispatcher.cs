/*
 * Builds and launches the capture command for one client's remote mode. The constructor resolves
 * the client's port, wraps it in a ThriftTarget and creates the callback for the given mode only.
 * It then prepares command factories that all share that callback. RunCaptureMode creates the
 * command and starts it through Runner.Async, unless the command is null or an existing Match
 * callback merely received new context; in those cases it returns true without starting anything.
 */
using ZenleRen.YAP.Service.RPC;
using ZenleRen.YAP.Service.ServiceCallbacks;
using ZenleRen.YAP.Service.ServiceTargets;
using System;
using System.Collections.Generic;
using BCAAdapter;

namespace ZenleRen.YAP.Service.Common
{
    using ZenleRen.YAP.Service.Core;
    using ZenleRen.YAP.Service.ServiceCommands;
    using static ServiceCommands.CaptureCommand;

    internal class StartCaptureModeDispatcher
    {
        /// <summary>
        /// Per-mode callback factories; only the entry for the constructor's mode is ever invoked.
        /// </summary>
        private Dictionary<RemoteMode, Func<ICallback>> _callbacks;
        private Dictionary<RemoteMode, Func<ICommand>> _actions;
        /// <summary>
        /// Set by GetRemoteMatchCallback when an existing match callback is reused. It then makes
        /// isValidForRun refuse to run.
        /// </summary>
        private bool _isContextUpdate = false;

        internal StartCaptureModeDispatcher(int clientId, RemoteMode mode, RemoteContext context, LivenessType livenessType)
        {
            int port = ClientRegister.GetPortByRegistrationId(clientId);
            AbstractTarget target = new ThriftTarget(port, clientId);
            _callbacks = new Dictionary<RemoteMode, Func<ICallback>>
            {
                { RemoteMode.Enroll,        () => new StartCaptureCallback(target,livenessType) },
                { RemoteMode.Match,         () => GetRemoteMatchCallback(target, context, livenessType) },
                { RemoteMode.SimpleMatch,   () => GetSimpleRemoteMatchCallback(target, context.RequestContext) }
            };
            // The callback is created once here, so it reflects the constructor's mode even if
            // RunCaptureMode is later called with another mode. For SimpleMatch this dereferences
            // context.RequestContext, so context must be non-null in that mode.
            var callback = _callbacks[mode].Invoke();
            _actions = new Dictionary<RemoteMode, Func<ICommand>>
           {
               { RemoteMode.Enroll, () => CreateCaptureCommand(clientId, callback, livenessType,FaceConfidence.HIGH) },
               { RemoteMode.Match, () => GetRemoteMatchCommand(clientId, callback, livenessType) },
               { RemoteMode.SimpleMatch, () =>GetRemoteMatchCommand(clientId, callback, livenessType) }
           };
        }

        internal bool RunCaptureMode(RemoteMode mode)
        {
            bool ret = false;
            // Throws KeyNotFoundException for a mode outside Enroll, Match and SimpleMatch. Match
            // and SimpleMatch both go through GetRemoteMatchCommand.
            ICommand command = _actions[mode].Invoke();
            if (isValidForRun(command))
            {
                Runner runner = new Runner();
                ret = runner.Async(command);
            }
            else
            {
                ret = true;
            }
            return ret;
        }

        private ICallback GetRemoteMatchCallback(AbstractTarget target, RemoteContext context, LivenessType livenessType)
        {
            RemoteMatchCallback remoteCallback = null;
            // Reuses the existing singleton and appends the new context instead of creating a
            // second callback. The flag is set even if GetInstance returns null.
            if (RemoteMatchCallback.IsCreatedInstance())
            {
                remoteCallback = RemoteMatchCallback.GetInstance();
                if (remoteCallback != null)
                {
                    remoteCallback.AddContext(context);
                }
                _isContextUpdate = true;
            }
            else
            {
                remoteCallback = RemoteMatchCallback.CreateRemoteMatchCallback(target, context, livenessType);
            }
            if (remoteCallback == null)
            {
                return null;
            }
            return remoteCallback;
        }

        private ICallback GetSimpleRemoteMatchCallback(AbstractTarget target, string context)
        {

            HybridMatchCallback.SimpleRemoteMatchCallback remoteCallback = null;
            // Reuses the existing instance without passing it the new context or setting
            // _isContextUpdate, so a SimpleMatch run still starts its command.
            if (HybridMatchCallback.SimpleRemoteMatchCallback.IsCreatedInstance())
            {
                remoteCallback = HybridMatchCallback.SimpleRemoteMatchCallback.GetInstance();
            }
            else
            {
                remoteCallback = HybridMatchCallback.SimpleRemoteMatchCallback.CreateSimpleRemoteMatchCallback(target, context);
            }
            if (remoteCallback == null)
            {
                return null;
            }
            return remoteCallback;
        }

        private ICommand GetRemoteMatchCommand(int clientId, ICallback callback, LivenessType livenessType)
        {
            RemoteMatchCommand command = null;
            // An existing command instance is returned whatever the callback is. A new one is
            // created only when a callback exists; otherwise the result is null and RunCaptureMode
            // starts nothing.
            if (RemoteMatchCommand.IsCreatedInstance())
            {
                command = RemoteMatchCommand.GetInstance();
            }
            else if (callback != null)
            {
                command = RemoteMatchCommand.CreateRemoteMatchCommand(clientId, callback, livenessType);
            }
            if (command == null)
            {
                return null;
            }
            return command;
        }
        /// <summary>
        /// Condition for resolving different cases. Used only for REMOTE MATCH command
        /// </summary>
        private bool isValidForRun(ICommand command)
        {
            bool ret = false;
            if (command != null && !_isContextUpdate)
            {
                ret = true;
            }
            return ret;
        }
    }
}
