using System;
using System.Collections.Generic;
using Thrift.Protocol;
using Thrift.Transport;
using ZenleRen.YAP.Service.Common;
using ZenleRen.YAP.Service.RPC;
using ZenleRen.YAP.Service.ServiceCommands;

namespace ZenleRen.YAP.Service.ServiceTargets
{
    class ThriftTarget : AbstractTarget
    {
        /// <summary>
        /// Every call goes to this loopback address; only the port differs between instances.
        /// </summary>
        private const string LOCALHOST_IP = "127.0.0.1";

        /// <summary>
        /// NotInitialized until OpenChannel first builds the client, then Initialized.
        /// Uninitialized is set only by the finalizer and makes OpenChannel return false.
        /// </summary>
        private enum ChannelState
        {
            NotInitialized,
            Initialized,
            Uninitialized
        }

        private TTransport transport;
        /// <summary>
        /// Created by OpenChannel on first use and shared by every remote call; null before that.
        /// </summary>
        protected YAPClientAPI.Client client;

        /// <summary>
        /// Starts as NotInitialized, the first enum value, so a new target connects only on its
        /// first call.
        /// </summary>
        private ChannelState channelstate;
        private int port;
        /// <summary>
        /// Used only to stop the preview for this client when SetStreamFrame fails.
        /// </summary>
        private int clientID;

        private static ServiceLogger logger = new ServiceLogger();

        /// <summary>
        /// Constructor
        /// </summary>
        public ThriftTarget(int port, int clientID)
        {
            // Both fields are stored before the check. A port of zero or below is logged and then
            // rejected with ArgumentNullException.
            this.port = port;
            this.clientID = clientID;
            if (port <= 0)
            {
                string msg = "ThriftTarget::ThriftTarget   ERROR: ThriftTarget cannot be created with port <= 0";
                logger.Error(msg);
                throw new ArgumentNullException("port", msg);
            }
        }

        /// <summary>
        /// Destructor
        /// </summary>
        ~ThriftTarget()
        {
            // Runs when the object is collected: closes the socket, marks the channel
            // Uninitialized and disposes client and transport.
            this.CloseChannel();
            this.channelstate = ThriftTarget.ChannelState.Uninitialized;
            if (this.client != null)
            {
                this.client.Dispose();
                this.client = null;
            }
            if (this.transport != null)
            {
                this.transport.Dispose();
                this.transport = null;
            }
        }

        /// <summary>
        /// Open the transmission channel
        /// </summary>
        protected bool OpenChannel()
        {
            // First call only: transport, protocol and client are built together, so the client
            // always writes to this one socket.
            if (this.channelstate == ChannelState.NotInitialized)
            {
                this.transport = new TSocket(LOCALHOST_IP, port);
                TProtocol protocol = new TBinaryProtocol(this.transport);
                this.client = new YAPClientAPI.Client(protocol);
                this.channelstate = ChannelState.Initialized;                          
            }
            if (this.channelstate == ChannelState.Initialized)
            {
                // Reopens a socket that Close or CloseChannel shut, so one target can reconnect
                // any number of times. An exception from Open reaches the caller's catch blocks.
                if (this.transport != null && !this.transport.IsOpen)
                {
                    this.transport.Open();
                }
                return true;
            }
            // Reached only in the Uninitialized state.
            return false;
        }

        /// <summary>
        /// Close transmission channel
        /// </summary>
        public void CloseChannel()
        {
            // Does nothing when the socket was never created or is already closed; client and
            // state are kept for reuse.
            if (this.transport != null && this.transport.IsOpen)
            {
                this.transport.Close();
            }
        }

        /// <summary>
        /// Overrides from AbstractTarget class
        /// </summary>
        public override bool SetStreamFrame(Frame frame)
        {
            // A null frame is rejected before the channel is touched.
            Assert.ThrowExceptionIfNull(frame, "frame", "ThriftTarget::SetStreamFrame   ERROR: frame cannot be null");
            bool success = false;
            try
            {
                if (this.OpenChannel())
                {
                    // False comes back both when OpenChannel refuses and when the remote call
                    // answers false.
                    success = this.client.SetStreamFrame(frame);
                }
            }
            catch (System.IO.IOException ex)
            {
                // A socket I/O failure is logged only at Info level, but the preview for this
                // client is still stopped.
                String msg = "ThriftTarget::SetStreamFrame. Info: " + ex.Message;
                logger.Info(msg);
                PreviewCommand.StopPreview(this.clientID);
            }
            catch (Exception ex)
            {
                String msg = "ThriftTarget::SetStreamFrame. ERROR: " + ex.Message;
                ReportLogHelper reportLogHelper = new ReportLogHelper();
                // Other exceptions go to ReportLogHelper with the stack trace for local and remote
                // logging, then to the local logger.
                reportLogHelper.LogData(string.Empty, msg, "SetStreamFrame", ex.StackTrace, LogDataSeverity.LOG_SEVERITY_ERROR,LogTarget.LOCAL_AND_REMOTE);
                logger.Error(msg);
                // Stopping the preview on both kinds of failure is done only in SetStreamFrame,
                // not in the other methods.
                PreviewCommand.StopPreview(this.clientID);
            }

            return success;
        }

        /// <summary>
        /// Overrides from AbstractTarget class
        /// </summary>
        public override bool SetLocalMatchFeedback(LocalMatchFeedback feedback)
        {
            Assert.ThrowExceptionIfNull(feedback, "feedback", "ThriftTarget::SetlocalMatchFeedback   ERROR: feedback cannot be null");
            bool success = false;
            try
            {
                if (this.OpenChannel())
                {
                    // Same flow as SetStreamFrame, but a failure does not stop the preview.
                    success = this.client.SetLocalMatchFeedback(feedback);
                }
            }
            catch (System.IO.IOException ex)
            {
                String msg = "ThriftTarget::SetLocalMatchFeedback. Info: " + ex.Message;
                // The caller only sees false; nothing is reported remotely for I/O failures.
                logger.Info(msg);
            }
            catch (Exception ex)
            {
                String msg = "ThriftTarget::SetlocalMatchFeedback. ERROR: " + ex.Message;
                ReportLogHelper reportLogHelper = new ReportLogHelper();
                reportLogHelper.LogData(string.Empty, msg, "SetLocalMatchFeedback", ex.StackTrace, LogDataSeverity.LOG_SEVERITY_ERROR, LogTarget.LOCAL_AND_REMOTE);
                logger.Error(msg);
            }

            return success;
        }

        /// <summary>
        /// Overrides from AbstractTarget class
        /// </summary>
        public override bool SetEnrollmentFeedback(EnrollFeedback feedback)
        {
            Assert.ThrowExceptionIfNull(feedback, "feedback", "ThriftTarget::SetEnrollmentFeedback   ERROR: feedback cannot be null");
            bool success = false;
            try
            {
                if (this.OpenChannel())
                {
                    // Result of the remote call is returned unchanged; false also covers a refused
                    // channel.
                    success = this.client.SetEnrollmentFeedback(feedback);
                }
            }
            catch (System.IO.IOException ex)
            {
                String msg = "ThriftTarget::SetEnrollmentFeedback. Info: " + ex.Message;
                logger.Info(msg);
            }
            catch (Exception ex)
            {
                String msg = "ThriftTarget::SetEnrollmentFeedback. ERROR: " + ex.Message;
                ReportLogHelper reportLogHelper = new ReportLogHelper();
                reportLogHelper.LogData(string.Empty, msg, "SetEnrollmentFeedback", ex.StackTrace, LogDataSeverity.LOG_SEVERITY_ERROR, LogTarget.LOCAL_AND_REMOTE);
                logger.Error(msg);
            }
            return success;
        }


        /// <summary>
        /// Overrides from AbstractTarget class
        /// </summary>
        public override bool SetProcessedFrames(List<ProcessedFrame> processedFrames)
        {
            // Only null is rejected; an empty list is still sent to the remote side.
            Assert.ThrowExceptionIfNull(processedFrames, "processedFrames", "ThriftTarget::SetProcessedFrames   ERROR: processedFrames cannot be null");
            bool success = false;
            try
            {
                if (this.OpenChannel())
                {
                    success = this.client.SetProcessedFrames(processedFrames);
                }
            }
            catch (System.IO.IOException ex)
            {
                String msg = "ThriftTarget::SetProcessedFrames. Info: " + ex.Message;
                logger.Info(msg);
            }
            catch (Exception ex)
            {
                String msg = "ThriftTarget::SetlocalMatchFeedback. ERROR: " + ex.Message;
                ReportLogHelper reportLogHelper = new ReportLogHelper();
                reportLogHelper.LogData(string.Empty, msg, "SetProcessedFrames", ex.StackTrace, LogDataSeverity.LOG_SEVERITY_ERROR, LogTarget.LOCAL_AND_REMOTE);
                logger.Error(msg);
            }
            return success;
        }

        /// <summary>
        /// Overrides from AbstractTarget class
        /// </summary>
        public override bool SetWindowsUsers(List<WindowsUser> winUsers)
        {           
            bool success = false;
            try
            {
                // A null list is skipped without an exception and yields false, unlike the
                // asserting methods. The null test comes first, so no connection is opened for it.
                if (winUsers != null && this.OpenChannel())
                {
                    success = this.client.SetWindowsUsers(winUsers);
                }
            }
            catch (System.IO.IOException ex)
            {
                String msg = "ThriftTarget::SetWindowsUsers. Info: " + ex.Message;
                logger.Info(msg);
            }
            catch (Exception ex)
            {
                // The inner exception's type, when there is one, is appended to the message.
                String msg = "ThriftTarget::SetWindowsUsers. ERROR: " + ex.Message + "Exception: " + (ex.InnerException != null ? ex.InnerException.GetType().ToString() : string.Empty);
                ReportLogHelper reportLogHelper = new ReportLogHelper();
                reportLogHelper.LogData(string.Empty, msg, "SetWindowsUsers", ex.StackTrace, LogDataSeverity.LOG_SEVERITY_ERROR, LogTarget.LOCAL_AND_REMOTE);
                logger.Error(msg);
            }

            return success;
        }


        /// <summary>
        /// Overrides from AbstractTarget class
        /// </summary>
        public override bool SetRemoteMatchFeedback(RemoteMatchFeedback feedback)
        {
            Assert.ThrowExceptionIfNull(feedback, "feedback", "ThriftTarget::SetRemoteMatchFeedback   ERROR: feedback cannot be null");
            bool success = false;
            try
            {
                if (this.OpenChannel())
                {
                    // Result of the remote call is returned unchanged.
                    success = this.client.SetRemoteMatchFeedback(feedback);
                }
            }            
            catch (System.IO.IOException ex)
            {
                String msg = "ThriftTarget::SetRemoteMatchFeedback. Info: " + ex.Message;
                logger.Info(msg);
            }
            catch (Exception ex)
            {
                String msg = "ThriftTarget::SetLocalCreateTemplateFeedback. ERROR: " + ex.Message;
                ReportLogHelper reportLogHelper = new ReportLogHelper();
                reportLogHelper.LogData(string.Empty, msg, "SetRemoteMatchFeedback", ex.StackTrace, LogDataSeverity.LOG_SEVERITY_ERROR, LogTarget.LOCAL_AND_REMOTE);
                logger.Error(msg);
            }

            return success;
        }

        /// <summary>
        /// Overrides from AbstractTarget class
        /// </summary>
        public override bool SetLocalCreateTemplateFeedback(EnrollFeedback feedback)
        {
            Assert.ThrowExceptionIfNull(feedback, "feedback", "ThriftTarget::SetLocalCreateTemplateFeedback   ERROR: feedback cannot be null");
            bool success = false;
            try
            {
                if (this.OpenChannel())
                {
                    // Takes the same EnrollFeedback type as SetEnrollmentFeedback but calls a
                    // separate remote method.
                    success = this.client.SetLocalCreateTemplateFeedback(feedback);
                }
            }
            catch (System.IO.IOException ex)
            {
                String msg = "ThriftTarget::SetLocalCreateTemplateFeedback. Info: " + ex.Message;
                logger.Info(msg);
            }
            catch (Exception ex)
            {
                String msg = "ThriftTarget::SetLocalCreateTemplateFeedback. ERROR: " + ex.Message;
                ReportLogHelper reportLogHelper = new ReportLogHelper();
                reportLogHelper.LogData(string.Empty, msg, "SetLocalCreateTemplateFeedback", ex.StackTrace, LogDataSeverity.LOG_SEVERITY_ERROR, LogTarget.LOCAL_AND_REMOTE);
                logger.Error(msg);
            }

            return success;
        }

        /// <summary>
        /// Overrides from AbstractTarget class
        /// </summary>
        public override bool Close()
        {    
            // Always returns true. The state stays Initialized, so the next call reopens the
            // socket through OpenChannel.
            this.CloseChannel();
            return true;
        }


        /// <summary>
        /// Overrides from AbstractTarget class
        /// </summary>
        public override bool SetHybridMatchFeedback(RemoteMatchFeedback feedback)
        {
            Assert.ThrowExceptionIfNull(feedback, "feedback", "ThriftTarget::SetHybridMatchFeedback   ERROR: feedback cannot be null");
            bool success = false;
            try
            {
                if (this.OpenChannel())
                {
                    // Takes the same RemoteMatchFeedback type as SetRemoteMatchFeedback but calls
                    // the separate hybrid remote method.
                    success = this.client.SetHybridMatchFeedback(feedback);
                }
            }
            catch (System.IO.IOException ex)
            {
                String msg = "ThriftTarget::SetHybridMatchFeedback. Info: " + ex.Message;
                logger.Info(msg);
            }
            catch (Exception ex)
            {
                String msg = "ThriftTarget::SetHybridMatchFeedback. ERROR: " + ex.Message;
                ReportLogHelper reportLogHelper = new ReportLogHelper();
                reportLogHelper.LogData(string.Empty, msg, "SetHybridMatchFeedback", ex.StackTrace, LogDataSeverity.LOG_SEVERITY_ERROR, LogTarget.LOCAL_AND_REMOTE);
                logger.Error(msg);
            }

            return success;
        }

        /// <summary>
        /// Overrides from AbstractTarget class
        /// </summary>
        public override bool DeviceAuthenticated(String user, String proximityDevice)
        {
            Assert.ThrowExceptionIfNull(user, "user", "ThriftTarget::DeviceAuthenticated   ERROR: user cannot be null");
            Assert.ThrowExceptionIfNull(user, "proximityDevice", "ThriftTarget::DeviceAuthenticated   ERROR: proximityDevice cannot be null");
            bool success = false;
            try
            {
                if (this.OpenChannel())
                {
                    // Both strings are passed to the remote call unchanged.
                    success = this.client.DeviceAuthenticated(user, proximityDevice);
                }
            }
            catch (System.IO.IOException ex)
            {
                String msg = "ThriftTarget::DeviceAuthenticated. Info: " + ex.Message;
                logger.Info(msg);
            }
            catch (Exception ex)
            {
                String msg = "ThriftTarget::DeviceAuthenticated. ERROR: " + ex.Message;
                ReportLogHelper reportLogHelper = new ReportLogHelper();
                reportLogHelper.LogData(string.Empty, msg, "DeviceAuthenticated", ex.StackTrace, LogDataSeverity.LOG_SEVERITY_ERROR, LogTarget.LOCAL_AND_REMOTE);
                logger.Error(msg);
            }
            return success;
        }
    }
}
