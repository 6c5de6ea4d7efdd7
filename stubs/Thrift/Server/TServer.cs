// Stand-in for the synchronous Apache Thrift C# library: server base, event handler and thread-pool server.
using System;
using System.IO;
using System.Threading;
using Thrift.Protocol;
using Thrift.Transport;

namespace Thrift.Server
{
    public interface TServerEventHandler
    {
        void preServe();
        object createContext(TProtocol input, TProtocol output);
        void deleteContext(object serverContext, TProtocol input, TProtocol output);
        void processContext(object serverContext, TTransport transport);
    }

    public abstract class TServer
    {
        protected TProcessor processor;
        protected TServerTransport serverTransport;
        protected TServerEventHandler serverEventHandler;

        protected TServer(TProcessor processor, TServerTransport serverTransport)
        {
            this.processor = processor;
            this.serverTransport = serverTransport;
        }

        public void setEventHandler(TServerEventHandler seh) { serverEventHandler = seh; }

        public abstract void Serve();
        public abstract void Stop();
    }

    /// <summary>Serves each accepted connection on its own background thread until the client closes it.</summary>
    public class TThreadPoolServer : TServer
    {
        private volatile bool stop;

        public TThreadPoolServer(TProcessor processor, TServerTransport serverTransport) : base(processor, serverTransport) { }

        /// <summary>Blocks until Stop is called; a failure to listen is thrown to the caller.</summary>
        public override void Serve()
        {
            serverTransport.Listen();
            if (serverEventHandler != null) serverEventHandler.preServe();
            while (!stop)
            {
                TTransport client;
                try
                {
                    client = serverTransport.Accept();
                }
                catch (TTransportException ex)
                {
                    if (!stop) Console.Error.WriteLine("TThreadPoolServer accept error: " + ex.Message);
                    continue;
                }
                // Each client gets its own new thread and fixed TBinaryProtocol instances here.
                // The library's server queues clients on the .NET thread pool and builds protocols
                // from configurable factories.
                Thread t = new Thread(() => Execute(client));
                t.IsBackground = true;
                t.Start();
            }
            serverTransport.Close();
        }

        private void Execute(TTransport client)
        {
            TProtocol input = new TBinaryProtocol(client), output = new TBinaryProtocol(client);
            TServerEventHandler handler = serverEventHandler;
            try
            {
                object context = handler != null ? handler.createContext(input, output) : null;
                try
                {
                    while (!stop && client.Peek())
                    {
                        if (handler != null) handler.processContext(context, client);
                        if (!processor.Process(input, output)) break;
                    }
                }
                finally
                {
                    if (handler != null) handler.deleteContext(context, input, output);
                }
            }
            catch (TTransportException) { }
            catch (IOException) { }
            catch (ObjectDisposedException) { }
            catch (ThreadAbortException) { }
            catch (Exception ex)
            {
                Console.Error.WriteLine("TThreadPoolServer client error: " + ex);
            }
            finally
            {
                client.Close();
            }
        }

        public override void Stop()
        {
            stop = true;
            serverTransport.Close();
        }
    }
}
