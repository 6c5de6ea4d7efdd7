/*
 * Runs the receiving end of the IPC link on a background task. LoopServer subscribes to the
 * channel's IncomingMessageEvent and calls Listen repeatedly while the running flag is set. Each
 * message is parsed from JSON into an IPCMessagePayload, wrapped in an IPCEvent and queued on the
 * shared ConcurrentQueueLoginReactor. The client then gets response 0, or response 1 when parsing
 * fails. Show and close commands change window visibility first, and a close also clears the queue
 * and stops the server. The flag and the channel sit behind separate locks because LoopServer runs
 * on a pool task while Stop is public.
 */
using System;
using System.Threading.Tasks;
using ZenleRen.YAP.UI.Events;
using System.Runtime.Serialization;

namespace ZenleRen.YAP.UI.IPC
{

    public class IPCServer
    {
        private object _syncServerRunning = new object();
        private bool IsServerRunning
        {
            get
            {
                bool retVal;
                lock (_syncServerRunning)
                {
                    retVal = isServerRunning;
                }
                return retVal;
            }
            set
            {
                lock (_syncServerRunning)
                {
                    isServerRunning = value;
                }
            }
        }
        private volatile bool isServerRunning;

        private object _syncChannel = new object();
        private ServerChannel Channel
        {
            get
            {
                ServerChannel retVal;
                lock (_syncChannel)
                {
                    retVal = serverChannel;
                }
                return retVal;
            }
            set
            {
                lock (_syncChannel)
                {
                    serverChannel = value;
                }
            }
        }
        ServerChannel serverChannel;

        private static UILogger logger = new UILogger();

        public IPCServer(ServerChannel channel)
        {
            if (channel == null)
            {
                throw new ArgumentNullException("channel cannot be null");
            }

            this.Channel = channel;
        }

        public void Start()
        {
            // The continuation logs any exception from LoopServer and marks it handled, so it
            // doesn't surface as an unobserved task exception.
            Task.Factory.StartNew(() => LoopServer(), TaskCreationOptions.PreferFairness).ContinueWith(
              (loopServerTask) =>
              {
                  if (loopServerTask.IsFaulted)
                  {
                      loopServerTask.Exception.Handle((innerException) =>
                      {
                          logger.Error("IPCServer::Start A error has been thrown by IPCServer " + innerException.Message);
                          return true;
                      });
                  }
              }
          );
        }

        private void LoopServer()
        {
            // If the loop is already running, a repeated Start returns here without subscribing a
            // second time.
            if (IsServerRunning)
            {
                return;
            }

            logger.Debug("IPCServer::LoopServer Start IPC Server");
            this.IsServerRunning = true;
            this.Channel.IncomingMessageEvent += this.OnIncomingMessage;

            // Each Listen blocks for one connection, and the flag is checked again only after it
            // returns. Stop therefore ends the loop once the blocked wait is released.
            while (IsServerRunning)
            {
                this.Channel.Listen();
            }
            this.Channel.IncomingMessageEvent -= this.OnIncomingMessage;

            logger.Debug("IPCServer::LoopServer Stop IPC Server");
        }

        private void OnIncomingMessage(object sender, string message)
        {
            /// Info about how to incorporate additional value types to the Data Contract: https://docs.microsoft.com/es-es/dotnet/framework/wcf/feature-details/adding-known-types-to-a-datacontractserializer-object
            IPCMessagePayload ipcData;

            try
            {
                ipcData = JSON.Deserialize<IPCMessagePayload>(message);
            }
            catch (SerializationException ex)
            {
                logger.Error("IPCServer::OnIncomingMessage ERROR: " + ex.Message);
                // Malformed input is answered with response 1 and is never queued. Only
                // SerializationException is caught here, so other exceptions propagate to Listen's
                // caller.
                this.Response("{\"response\":\"1\"}");
                return;
            }


            logger.Debug("IPCServer::OnIncomingMessage message: " + message);
            ConcurrentQueueLoginReactor loginReactor = ConcurrentQueueLoginReactor.GetInstance();
            IPCEvent evt = new IPCEvent(ipcData);

            bool isClosingCommand = false;
            // For a close, the window is hidden before the event is queued, and every pending
            // event is discarded ahead of it. For a show, the window is made visible before its
            // event is queued.
            if (evt.IsCloseCommand()) /// This has to be doen in order to avoid Window in mid status
            {
                FlowManager.GetInstance().WindowModel.ShowWindow(false);
                loginReactor.CleanAndInsertEvent(evt);
                isClosingCommand = true;
            }
            else if (evt.IsShowCommand())
            {
                FlowManager.GetInstance().WindowModel.ShowWindow(true);
                loginReactor.InsertEvent(evt);
            }
            else
            {

                loginReactor.InsertEvent(evt);
            }

            logger.Debug("IPCServer::OnIncomingMessage IPCEvent queued");
            // Response 0 confirms only that the event was queued, not that the flow has handled
            // it.
            this.Response("{\"response\":\"0\"}");

            // Stop runs after the response, so the client still gets its reply. It clears the
            // running flag, so LoopServer exits once this Listen call returns.
            if (isClosingCommand)
            {
                logger.Debug("IPCServer::Stoping on IPCCommand CLOSE");
                this.Stop();
            }
        }

        private void Response(string response)
        {
            Channel.Response(response);
        }

        public void Stop()
        {
            // Once the flag is false, further calls only log and return.
            if (!IsServerRunning)
            {
                logger.Debug("IPCServer::Stop server not running");
                return;
            }

            logger.Debug("IPCServer::Stop setting to false the thread and closing");
            this.IsServerRunning = false;
            // For PipeServerChannel, Close connects a throwaway client so that a Listen blocked in
            // WaitForConnection returns.
            Channel.Close();
        }
    }

}
