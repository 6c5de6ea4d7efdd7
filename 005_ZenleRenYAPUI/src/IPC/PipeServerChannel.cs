/*
 * Server end of a message-mode named pipe, named YAPUIPipeServer followed by this process's id,
 * that serves one client at a time. Listen blocks until a client connects, reads one complete
 * message as UTF-16 text and raises IncomingMessageEvent on the same thread. Response writes the
 * reply, waits for the client to read it and disconnects, which frees the pipe for the next
 * connection. Close sets _closing and, on a background task, connects a throwaway client so that a
 * blocked WaitForConnection returns, then closes and disposes the pipe. If creating the pipe
 * fails, the error is logged and later Listen and Close calls return at once.
 */
using System;
using System.Text;
using System.IO.Pipes;
using System.Security.Principal;
using System.Threading.Tasks;
using System.Diagnostics;
using System.Security.AccessControl;

namespace ZenleRen.YAP.UI.IPC
{
    public class PipeServerChannel : ServerChannel
    {
        internal string PipeName = "YAPUIPipeServer";

        NamedPipeServerStream _pipe;

        /// <summary>
        /// Close sets this before the wake-up connection so that Listen can tell that connection
        /// from a real client and return without reading. It is volatile because Close and Listen
        /// run on different threads.
        /// </summary>
        private volatile bool _closing;

        internal const int BUFFER_SIZE = 2048; // 2 KB

        private static UILogger logger = new UILogger();

        public event ServerChannelEventHandler IncomingMessageEvent;

        public PipeServerChannel()
        {
            int pipeNumber = Process.GetCurrentProcess().Id;
            // For process id 4321 the pipe is named YAPUIPipeServer4321.
            PipeName = $"{PipeName}{pipeNumber}";
            logger.Debug("PipeName: " + PipeName);

            try
            {
                PipeSecurity pipeSecurity = CreateSystemIOPipeSecurity();
                // -1 is NamedPipeServerStream.MaxAllowedServerInstances. The in and out buffers
                // are 2048 bytes each. The security object comes from CreateSystemIOPipeSecurity,
                // which adds a full-control rule for LocalSystem.
                _pipe = new NamedPipeServerStream(
                    PipeName,
                    PipeDirection.InOut,
                    -1,
                    PipeTransmissionMode.Message,
                    PipeOptions.None,
                    BUFFER_SIZE,
                    BUFFER_SIZE,
                    pipeSecurity);
            }
            catch (Exception ex)
            {
                logger.Error(ex.Message);
            }
        }

        public void Close()
        {
            if (_pipe == null)
            {
                return;
            }

            _closing = true;
            // The continuation is created without options, so it closes and nulls the pipe even if
            // FinishPipe throws, for example on its connect timeout.
            Task.Factory.StartNew(() => FinishPipe(), TaskCreationOptions.PreferFairness).ContinueWith(
                (x) =>
                {
                    _pipe.Close();
                    _pipe.Dispose();
                    _pipe = null;
                }
            );

        }

        /// <summary>
        /// This method makes sure that the connection is closed.
        /// Thanks to a timeout based in setting the pipe to message mode and reading it data is "freed" while in background reading is done at 
        /// least once, so the StreamPipe is connected and we avoid to miss a valid connection. 
        /// </summary>
        private void FinishPipe()
        {
            // Connects to this server's own pipe name with a 100 ms timeout. That connection
            // releases WaitForConnection in Listen, which then sees _closing and returns.
            using (NamedPipeClientStream serverClosePipe = new NamedPipeClientStream(PipeName))
            {
                serverClosePipe.Connect(100);
            }
        }

        public void Listen()
        {
            if (_pipe == null)
            {
                return;
            }

            logger.Debug("PipeServerChannel::Listen Before WaitForConnection");
            // Blocks the caller, which is IPCServer's loop task, until a real client or Close's
            // wake-up connection arrives.
            this._pipe.WaitForConnection();
            logger.Debug("PipeServerChannel::Listen After WaitForConnection");
            if (_closing)
            {
                return;
            }

            string message = this.ReadMessage();
            logger.Debug("PipeServerChannel::Listen Message received: " + message);

            // Handlers run on this thread before Listen returns, so IPCServer's Response and Stop
            // both happen within this call.
            this.IncomingMessageEvent(this, message);
        }

        private string ReadMessage()
        {
            logger.Debug("PipeServerChannel::ReadMessage");

            string response = "";
            try
            {
                int len;
                do
                {
                    // Reads in 2048-byte chunks until IsMessageComplete, decoding each chunk on
                    // its own. A 3000-byte message arrives as 2048 bytes, then 952 bytes followed
                    // by zeros, and DecodeMessage trims those zeros.
                    byte[] bRequest = new byte[BUFFER_SIZE];
                    len = bRequest.Length;
                    _pipe.Read(bRequest, 0, len);
                    response += DecodeMessage(bRequest, Encoding.Unicode);
                }
                while (_pipe != null && !_pipe.IsMessageComplete);

                logger.Debug("PipeServerChannel::ReadMessage message complete: [" + response + "]");
            }
            catch (Exception ex)
            {
                // On a read error, whatever text was gathered so far is returned, possibly an
                // empty string.
                logger.Error(ex.Message);
            }

            return response;
        }

        /// <summary>
        /// The trailing NUL characters trimmed here come from the zeroed, unfilled end of the chunk
        /// buffer; decode errors are logged and yield an empty string.
        /// </summary>
        private static string DecodeMessage(byte[] bRequest, Encoding enc)
        {
            string retVal = string.Empty;
            try
            {
                string textRequest = enc.GetString(bRequest);
                char[] charsToTrim = { '\0' };
                retVal = textRequest.TrimEnd(charsToTrim);
                logger.Debug("PipeServerChannel::ReadMessage decoded message " + enc.ToString() + ": [" + retVal + "]");
            }
            catch (Exception ex)
            {
                logger.Error("PipeServerChannel::ReadMessage error decoding with " + enc.ToString() + ". MSG: " + ex.Message);
            }

            return retVal;
        }

        /// <summary>
        /// If the rule can't be built, the error is logged and the PipeSecurity is returned without
        /// the LocalSystem rule.
        /// </summary>
        private PipeSecurity CreateSystemIOPipeSecurity()
        {
            var pipeSecurity = new PipeSecurity();

            try
            {
                // Allow LocalSystem full control of the pipe.
                System.Security.Principal.SecurityIdentifier localSystemSid = new System.Security.Principal.SecurityIdentifier(System.Security.Principal.WellKnownSidType.LocalSystemSid, null);

                pipeSecurity.AddAccessRule(new PipeAccessRule(localSystemSid, PipeAccessRights.FullControl, AccessControlType.Allow));
            }
            catch (Exception ex)
            {
                logger.Error(ex.Message);
            }

            return pipeSecurity;
        }

        public void Response(string message)
        {
            try
            {
                // WaitForPipeDrain blocks until the client has read every byte of the reply.
                var bResponse = Encoding.Unicode.GetBytes(message);
                int len = bResponse.Length;
                _pipe.Write(bResponse, 0, len);
                _pipe.WaitForPipeDrain();
                logger.Debug("PipeServerChannel::Response Message response: " + message);
            }
            catch (Exception ex)
            {
                logger.Error(ex.Message);
            }
            finally
            {
                // Disconnect runs even after a failed write, so the pipe can wait for the next
                // client.
                if (this._pipe != null)
                {
                    _pipe.Disconnect();
                }
            }
        }
    }

}
