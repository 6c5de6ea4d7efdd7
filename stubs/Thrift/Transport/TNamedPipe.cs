// Stand-in for the synchronous Apache Thrift C# library: named-pipe server transport (byte mode).
using System;
using System.IO.Pipes;

namespace Thrift.Transport
{
    /// <summary>
    /// Listens on a named pipe. Derived classes may override CreatePipeStream (e.g. to set pipe
    /// security); the stream should be opened with PipeOptions.Asynchronous so Close can end a pending wait.
    /// </summary>
    public class TNamedPipeServerTransport : TServerTransport
    {
        private readonly string pipeName;
        private NamedPipeServerStream pending;
        private volatile bool closed;

        public TNamedPipeServerTransport(string pipeName)
        {
            this.pipeName = pipeName;
        }

        public string PipeName { get { return pipeName; } }

        protected virtual NamedPipeServerStream CreatePipeStream(string pipeName)
        {
            return new NamedPipeServerStream(pipeName, PipeDirection.InOut, NamedPipeServerStream.MaxAllowedServerInstances,
                PipeTransmissionMode.Byte, PipeOptions.Asynchronous);
        }

        public override void Listen()
        {
            lock (this)
            {
                closed = false;
                if (pending == null) pending = CreatePipeStream(pipeName);
            }
        }

        protected override TTransport AcceptImpl()
        {
            NamedPipeServerStream s;
            lock (this)
            {
                if (closed) throw new TTransportException(TTransportException.ExceptionType.Interrupted, "Server transport closed");
                s = pending ?? CreatePipeStream(pipeName);
                pending = s;
            }
            try
            {
                s.EndWaitForConnection(s.BeginWaitForConnection(null, null));
            }
            catch (Exception ex)
            {
                s.Dispose();
                throw new TTransportException(closed ? TTransportException.ExceptionType.Interrupted : TTransportException.ExceptionType.Unknown, ex.Message);
            }
            finally
            {
                lock (this) { if (pending == s) pending = null; }
            }
            return new ServerTransport(s);
        }

        public override void Close()
        {
            lock (this)
            {
                closed = true;
                if (pending != null) pending.Dispose();
                pending = null;
            }
        }

        /// <summary>One accepted pipe connection.</summary>
        private class ServerTransport : TStreamTransport
        {
            private NamedPipeServerStream stream;

            public ServerTransport(NamedPipeServerStream stream)
            {
                this.stream = stream;
                SetStreams(stream, stream);
            }

            public override bool IsOpen { get { return stream != null && stream.IsConnected; } }

            public override void Close()
            {
                base.Close();
                NamedPipeServerStream s = stream;
                stream = null;
                if (s != null) s.Dispose();
            }
        }
    }
}
