using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Thrift.Protocol;
using Thrift.Server;
using Thrift.Transport;
using ZenleRen.YAP.Service.RPC;

namespace Security.Tests
{
    /// A client as the SDK is one: a YAPClientAPI server on a loopback port, registered with the service.
    /// Callbacks are queued: frames, feedbacks and lists as they come; the template, remote and hybrid
    /// feedbacks as ("template" | "remote" | "hybrid", feedback); DeviceAuthenticated as (user, device).
    sealed class ServiceClient : YAPClientAPI.Iface, IDisposable
    {
        public readonly YAPServiceAPI.Client Api;
        public readonly int Id, Port;
        readonly BlockingCollection<object> got = new BlockingCollection<object>();
        readonly TServer server;
        readonly TSocket transport;

        public ServiceClient(int servicePort)
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            server = new TThreadPoolServer(new YAPClientAPI.Processor(this), new TServerSocket(listener));
            new Thread(server.Serve) { IsBackground = true }.Start();
            transport = new TSocket(IPAddress.Loopback.ToString(), servicePort);
            transport.Open();
            transport.TcpClient.ReceiveTimeout = 15000; // a hung call fails instead of hanging the suite
            Api = new YAPServiceAPI.Client(new TBinaryProtocol(transport));
            Id = Api.RegisterClient(new YAPClient { Type = YAPClientType.YAP_DESKTOP_CLIENT, ClientName = "tests", Port = Port, WindowsUserId = Environment.UserName });
        }

        /// The next callback of type T that fits (others are skipped), within a few seconds.
        public T Next<T>(int ms = 5000, Func<T, bool> which = null)
        {
            object o;
            for (var until = DateTime.UtcNow.AddMilliseconds(ms); got.TryTake(out o, Math.Max(0, (int)(until - DateTime.UtcNow).TotalMilliseconds));)
                if (o is T && (which == null || which((T)o))) return (T)o;
            throw new TimeoutException("no " + typeof(T).Name);
        }

        public void Drain() { object o; while (got.TryTake(out o)) { } }

        public bool SetStreamFrame(Frame frame) { got.Add(frame); return true; }
        public bool SetLocalMatchFeedback(LocalMatchFeedback feedback) { got.Add(feedback); return true; }
        public bool SetLocalCreateTemplateFeedback(EnrollFeedback feedback) { got.Add(Tuple.Create("template", feedback.Feedback)); return true; }
        public bool SetEnrollmentFeedback(EnrollFeedback feedback) { got.Add(feedback); return true; }
        public bool SetProcessedFrames(List<ProcessedFrame> frames) { got.Add(frames); return true; }
        public bool SetRemoteMatchFeedback(RemoteMatchFeedback feedback) { got.Add(Tuple.Create("remote", feedback)); return true; }
        public bool SetWindowsUsers(List<WindowsUser> windowsUsers) { got.Add(windowsUsers); return true; }
        public bool Close() { return true; }
        public bool SetHybridMatchFeedback(RemoteMatchFeedback feedback) { got.Add(Tuple.Create("hybrid", feedback)); return true; }
        public bool DeviceAuthenticated(string user, string proximityDevice) { got.Add(Tuple.Create(user, proximityDevice)); return true; }

        public void Dispose()
        {
            try { Api.UnregisterClient(Id); } catch (Exception) { }
            transport.Close();
            server.Stop();
        }
    }
}
