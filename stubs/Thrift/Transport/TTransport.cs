// Stand-in for the synchronous Apache Thrift C# library: transports (base, stream, TCP client and server).
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;

namespace Thrift.Transport
{
    public class TTransportException : TException
    {
        public enum ExceptionType { Unknown, NotOpen, AlreadyOpen, TimedOut, EndOfFile, Interrupted }

        protected ExceptionType type;

        public TTransportException() { }
        public TTransportException(string message) : base(message) { }
        public TTransportException(ExceptionType type, string message) : base(message) { this.type = type; }

        public ExceptionType Type { get { return type; } }
    }

    public abstract class TTransport : IDisposable
    {
        private readonly byte[] peekBuffer = new byte[1];
        private bool hasPeekByte;

        public abstract bool IsOpen { get; }
        public abstract void Open();
        public abstract void Close();
        public abstract int Read(byte[] buf, int off, int len);
        public abstract void Write(byte[] buf, int off, int len);

        /// <summary>True when at least one more byte can be read; false at end of stream or when closed.</summary>
        public bool Peek()
        {
            if (hasPeekByte) return true;
            if (!IsOpen) return false;
            try
            {
                if (Read(peekBuffer, 0, 1) <= 0) return false;
            }
            catch (Exception)
            {
                return false;
            }
            hasPeekByte = true;
            return true;
        }

        public int ReadAll(byte[] buf, int off, int len)
        {
            int got = 0;
            if (hasPeekByte && len > 0)
            {
                buf[off] = peekBuffer[0];
                hasPeekByte = false;
                got = 1;
            }
            while (got < len)
            {
                int ret = Read(buf, off + got, len - got);
                if (ret <= 0) throw new TTransportException(TTransportException.ExceptionType.EndOfFile, "Cannot read, Remote side has closed");
                got += ret;
            }
            return got;
        }

        public virtual void Write(byte[] buf) { Write(buf, 0, buf.Length); }
        public virtual void Flush() { }

        public void Dispose() { Dispose(true); }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing) Close();
        }
    }

    /// <summary>Transport over a pair of streams; output is buffered until Flush.</summary>
    public class TStreamTransport : TTransport
    {
        protected Stream inputStream;
        protected Stream outputStream;

        protected TStreamTransport() { }

        public TStreamTransport(Stream inputStream, Stream outputStream)
        {
            SetStreams(inputStream, outputStream);
        }

        protected void SetStreams(Stream input, Stream output)
        {
            // Both streams are wrapped in BufferedStream here, so written bytes reach the peer
            // only on Flush. The library's TStreamTransport uses the streams as given and leaves
            // buffering to TBufferedTransport.
            inputStream = input == null ? null : new BufferedStream(input);
            outputStream = output == null ? null : new BufferedStream(output);
        }

        public Stream InputStream { get { return inputStream; } }
        public Stream OutputStream { get { return outputStream; } }

        public override bool IsOpen { get { return inputStream != null || outputStream != null; } }
        public override void Open() { }

        public override void Close()
        {
            Stream i = inputStream, o = outputStream;
            inputStream = outputStream = null;
            try { if (o != null) o.Dispose(); } catch (Exception) { }
            try { if (i != null) i.Dispose(); } catch (Exception) { }
        }

        public override int Read(byte[] buf, int off, int len)
        {
            Stream s = inputStream;
            if (s == null) throw new TTransportException(TTransportException.ExceptionType.NotOpen, "Cannot read from null inputstream");
            return s.Read(buf, off, len);
        }

        public override void Write(byte[] buf, int off, int len)
        {
            Stream s = outputStream;
            if (s == null) throw new TTransportException(TTransportException.ExceptionType.NotOpen, "Cannot write to null outputstream");
            s.Write(buf, off, len);
        }

        public override void Flush()
        {
            Stream s = outputStream;
            if (s == null) throw new TTransportException(TTransportException.ExceptionType.NotOpen, "Cannot flush null outputstream");
            s.Flush();
        }
    }

    public class TSocket : TStreamTransport
    {
        private TcpClient client;
        private readonly string host;
        private readonly int port;

        public TSocket(TcpClient client)
        {
            this.client = client;
            if (IsOpen)
            {
                client.NoDelay = true;
                NetworkStream ns = client.GetStream();
                SetStreams(ns, ns);
            }
        }

        public TSocket(string host, int port)
        {
            this.host = host;
            this.port = port;
        }

        public TcpClient TcpClient { get { return client; } }

        public override bool IsOpen { get { return client != null && client.Connected; } }

        public override void Open()
        {
            if (IsOpen) throw new TTransportException(TTransportException.ExceptionType.AlreadyOpen, "Socket already connected");
            if (string.IsNullOrEmpty(host)) throw new TTransportException(TTransportException.ExceptionType.NotOpen, "Cannot open null host");
            if (port <= 0) throw new TTransportException(TTransportException.ExceptionType.NotOpen, "Cannot open without port");
            Close();
            client = new TcpClient();
            client.NoDelay = true;
            client.Connect(host, port);
            NetworkStream ns = client.GetStream();
            SetStreams(ns, ns);
        }

        public override void Close()
        {
            base.Close();
            TcpClient c = client;
            client = null;
            if (c != null) c.Close();
        }
    }

    public abstract class TServerTransport
    {
        public abstract void Listen();
        public abstract void Close();
        protected abstract TTransport AcceptImpl();

        public TTransport Accept()
        {
            TTransport transport = AcceptImpl();
            if (transport == null) throw new TTransportException("accept() may not return NULL");
            return transport;
        }
    }

    public class TServerSocket : TServerTransport
    {
        private readonly TcpListener server;
        private volatile bool closed;

        public TServerSocket(TcpListener listener)
        {
            server = listener;
        }

        public override void Listen()
        {
            closed = false;
            try
            {
                server.Start();
            }
            catch (SocketException ex)
            {
                throw new TTransportException(TTransportException.ExceptionType.NotOpen, "Could not listen on server socket: " + ex.Message);
            }
        }

        protected override TTransport AcceptImpl()
        {
            try
            {
                return new TSocket(server.AcceptTcpClient());
            }
            catch (Exception ex) when (!(ex is System.Threading.ThreadAbortException))
            {
                throw new TTransportException(closed ? TTransportException.ExceptionType.Interrupted : TTransportException.ExceptionType.Unknown, ex.Message);
            }
        }

        public override void Close()
        {
            closed = true;
            server.Stop();
        }
    }
}
