/*
 * Sends one message per call over a named pipe on the local machine, named CPPipeServer followed
 * by this process's id. Each Send opens a new connection with a 1000 ms connect timeout, switches
 * to message mode, writes the text as UTF-16 bytes and closes the pipe. Connect and write failures
 * are logged and swallowed, so callers get no sign that a send failed. A null message throws
 * ArgumentNullException.
 */
using System;
using System.Text;
using System.IO.Pipes;
using System.Diagnostics;

namespace ZenleRen.YAP.UI.IPC
{
    public class PipeClientChannel : ClientChannel
    {
        private const string PipeName = "CPPipeServer"; // This does not have to change
        private static UILogger logger = new UILogger();
        private const int BUFFER_SIZE = 2048; // 2 KB
        private const string ServerName = ".";
        private const int MAX_CONNECTION_TIME = 250;

        public void Send(string message)
        {
            int pipeNumber = Process.GetCurrentProcess().Id;
            // For process id 4321 the name is CPPipeServer4321, so the listening side must know
            // this process's id to create a matching pipe.
            string pipeName = $"{PipeName}{pipeNumber}";
            logger.Debug("PipeName: " + pipeName);

            if (message == null)
            {
                throw new ArgumentNullException("message cannot be null");
            }

            NamedPipeClientStream pipeClient = new NamedPipeClientStream(ServerName, pipeName, PipeDirection.InOut, PipeOptions.None);
            try
            { 
                /// Time out added in order to avoid deadlock and invalid handle exceptions
                pipeClient.Connect(1000);

                pipeClient.ReadMode = PipeTransmissionMode.Message;
                // Encoding.Unicode is UTF-16 little-endian, the same encoding PipeServerChannel
                // uses to decode and reply.
                var bRequest = Encoding.Unicode.GetBytes(message);
                int len = bRequest.Length;
                logger.Debug("PipeClientChannel::Send Before write");
                pipeClient.Write(bRequest, 0, len);
                logger.Debug("PipeClientChannel::Send After write");
            }
            catch (Exception ex)
            {
                logger.Error("PipeClientChannel::Send exception received: " + ex.Message);
            }
            finally
            {
                if (pipeClient != null)
                {
                    pipeClient.Close();
                    pipeClient = null;
                }
            }
        }
    }

}
