using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Thrift;
using Thrift.Protocol;

namespace ZenleRen.YAP.Service.RPC
{
  public partial class YAPClientAPI {
    /// <summary>
    /// Contract for the calls this service accepts. Each call returns bool. On the wire that bool
    /// is field 0 of a per-call result struct, and the Processor below dispatches incoming requests
    /// to an implementation of this interface.
    /// </summary>
    public interface Iface {
      bool SetStreamFrame(Frame frame);
      bool SetProcessedFrames(List<ProcessedFrame> frames);
      bool SetLocalMatchFeedback(LocalMatchFeedback feedback);
      bool SetLocalCreateTemplateFeedback(EnrollFeedback feedback);
      bool SetEnrollmentFeedback(EnrollFeedback feedback);
      bool SetRemoteMatchFeedback(RemoteMatchFeedback feedback);
      bool SetWindowsUsers(List<WindowsUser> windowsUsers);
      bool Close();
      bool SetHybridMatchFeedback(RemoteMatchFeedback feedback);
      bool DeviceAuthenticated(string user, string proximityDevice);
    }

    /// <summary>
    /// Synchronous caller. Every public call writes its request, flushes, then blocks reading the
    /// reply from the input protocol. Calls are not pipelined, so only one call may be in flight on
    /// a given pair of protocols at a time.
    /// </summary>
    public class Client : IDisposable, Iface {
      /// <summary>
      /// Uses one protocol for both directions, so iprot_ and oprot_ then refer to the same object.
      /// </summary>
      public Client(TProtocol prot) : this(prot, prot)
      {
      }

      public Client(TProtocol iprot, TProtocol oprot)
      {
        iprot_ = iprot;
        oprot_ = oprot;
      }

      protected TProtocol iprot_;
      protected TProtocol oprot_;
      /// <summary>
      /// Written into every outgoing call header. Replies are read strictly in order, and their
      /// sequence ID is not compared with this value.
      /// </summary>
      protected int seqid_;

      #region " IDisposable Support "
      private bool _IsDisposed;

      // IDisposable
      public void Dispose()
      {
        Dispose(true);
      }

      /// <summary>
      /// Disposes both protocols when disposing is true. With the single-protocol constructor both
      /// fields hold the same object, which then receives Dispose twice.
      /// </summary>
      protected virtual void Dispose(bool disposing)
      {
        if (!_IsDisposed)
        {
          if (disposing)
          {
            if (iprot_ != null)
            {
              ((IDisposable)iprot_).Dispose();
            }
            if (oprot_ != null)
            {
              ((IDisposable)oprot_).Dispose();
            }
          }
        }
        // Set on every path, including disposing false, so any later Dispose call does nothing.
        _IsDisposed = true;
      }
      #endregion

      /// <summary>
      /// Blocks until the reply arrives or the read throws. A false return is a real answer from
      /// the peer. A missing answer surfaces as an exception instead.
      /// </summary>
      public bool SetStreamFrame(Frame frame)
      {
        send_SetStreamFrame(frame);
        return recv_SetStreamFrame();
      }

      public void send_SetStreamFrame(Frame frame)
      {
        // This method name is the key the Processor dispatches on, so it has to match the
        // registered name exactly.
        oprot_.WriteMessageBegin(new TMessage("SetStreamFrame", TMessageType.Call, seqid_));
        SetStreamFrame_args args = new SetStreamFrame_args();
        args.Frame = frame;
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        // Flushing pushes the request out before recv_ starts its blocking read. Otherwise a
        // buffering transport could hold the request while both sides wait.
        oprot_.Transport.Flush();
      }

      public bool recv_SetStreamFrame()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        // The peer answered with an error instead of a result. The exception body is read and the
        // message ended before throwing, so the input stays positioned at the start of the next
        // message.
        if (msg.Type == TMessageType.Exception) {
          TApplicationException x = TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        SetStreamFrame_result result = new SetStreamFrame_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        // A result without field 0 means no return value came back. That becomes a MissingResult
        // exception rather than a default false.
        if (result.__isset.success) {
          return result.Success;
        }
        throw new TApplicationException(TApplicationException.ExceptionType.MissingResult, "SetStreamFrame failed: unknown result");
      }

      /// <summary>
      /// Sends the whole list in one request. A null list is left off the wire, so the handler sees
      /// a null Frames rather than an empty list.
      /// </summary>
      public bool SetProcessedFrames(List<ProcessedFrame> frames)
      {
        send_SetProcessedFrames(frames);
        return recv_SetProcessedFrames();
      }

      public void send_SetProcessedFrames(List<ProcessedFrame> frames)
      {
        oprot_.WriteMessageBegin(new TMessage("SetProcessedFrames", TMessageType.Call, seqid_));
        SetProcessedFrames_args args = new SetProcessedFrames_args();
        args.Frames = frames;
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public bool recv_SetProcessedFrames()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception) {
          TApplicationException x = TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        SetProcessedFrames_result result = new SetProcessedFrames_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (result.__isset.success) {
          return result.Success;
        }
        throw new TApplicationException(TApplicationException.ExceptionType.MissingResult, "SetProcessedFrames failed: unknown result");
      }

      /// <summary>
      /// A null feedback is left out of the request, and the receiving side then gets a null
      /// argument.
      /// </summary>
      public bool SetLocalMatchFeedback(LocalMatchFeedback feedback)
      {
        send_SetLocalMatchFeedback(feedback);
        return recv_SetLocalMatchFeedback();
      }

      public void send_SetLocalMatchFeedback(LocalMatchFeedback feedback)
      {
        oprot_.WriteMessageBegin(new TMessage("SetLocalMatchFeedback", TMessageType.Call, seqid_));
        SetLocalMatchFeedback_args args = new SetLocalMatchFeedback_args();
        args.Feedback = feedback;
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public bool recv_SetLocalMatchFeedback()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception) {
          TApplicationException x = TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        SetLocalMatchFeedback_result result = new SetLocalMatchFeedback_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (result.__isset.success) {
          return result.Success;
        }
        throw new TApplicationException(TApplicationException.ExceptionType.MissingResult, "SetLocalMatchFeedback failed: unknown result");
      }

      /// <summary>
      /// Carries the same EnrollFeedback type as SetEnrollmentFeedback. Only the method name in the
      /// message header tells the two apart.
      /// </summary>
      public bool SetLocalCreateTemplateFeedback(EnrollFeedback feedback)
      {
        send_SetLocalCreateTemplateFeedback(feedback);
        return recv_SetLocalCreateTemplateFeedback();
      }

      public void send_SetLocalCreateTemplateFeedback(EnrollFeedback feedback)
      {
        oprot_.WriteMessageBegin(new TMessage("SetLocalCreateTemplateFeedback", TMessageType.Call, seqid_));
        SetLocalCreateTemplateFeedback_args args = new SetLocalCreateTemplateFeedback_args();
        args.Feedback = feedback;
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public bool recv_SetLocalCreateTemplateFeedback()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception) {
          TApplicationException x = TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        SetLocalCreateTemplateFeedback_result result = new SetLocalCreateTemplateFeedback_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (result.__isset.success) {
          return result.Success;
        }
        throw new TApplicationException(TApplicationException.ExceptionType.MissingResult, "SetLocalCreateTemplateFeedback failed: unknown result");
      }

      /// <summary>
      /// The Processor routes this to a handler separate from SetLocalCreateTemplateFeedback,
      /// although both take EnrollFeedback.
      /// </summary>
      public bool SetEnrollmentFeedback(EnrollFeedback feedback)
      {
        send_SetEnrollmentFeedback(feedback);
        return recv_SetEnrollmentFeedback();
      }

      public void send_SetEnrollmentFeedback(EnrollFeedback feedback)
      {
        oprot_.WriteMessageBegin(new TMessage("SetEnrollmentFeedback", TMessageType.Call, seqid_));
        SetEnrollmentFeedback_args args = new SetEnrollmentFeedback_args();
        args.Feedback = feedback;
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public bool recv_SetEnrollmentFeedback()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception) {
          TApplicationException x = TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        SetEnrollmentFeedback_result result = new SetEnrollmentFeedback_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (result.__isset.success) {
          return result.Success;
        }
        throw new TApplicationException(TApplicationException.ExceptionType.MissingResult, "SetEnrollmentFeedback failed: unknown result");
      }

      /// <summary>
      /// Shares its argument type with SetHybridMatchFeedback. Only the method name decides which
      /// handler runs.
      /// </summary>
      public bool SetRemoteMatchFeedback(RemoteMatchFeedback feedback)
      {
        send_SetRemoteMatchFeedback(feedback);
        return recv_SetRemoteMatchFeedback();
      }

      public void send_SetRemoteMatchFeedback(RemoteMatchFeedback feedback)
      {
        oprot_.WriteMessageBegin(new TMessage("SetRemoteMatchFeedback", TMessageType.Call, seqid_));
        SetRemoteMatchFeedback_args args = new SetRemoteMatchFeedback_args();
        args.Feedback = feedback;
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public bool recv_SetRemoteMatchFeedback()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception) {
          TApplicationException x = TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        SetRemoteMatchFeedback_result result = new SetRemoteMatchFeedback_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (result.__isset.success) {
          return result.Success;
        }
        throw new TApplicationException(TApplicationException.ExceptionType.MissingResult, "SetRemoteMatchFeedback failed: unknown result");
      }

      /// <summary>
      /// An empty list is written with a zero count and arrives as an empty list. A null list is
      /// omitted and arrives as null.
      /// </summary>
      public bool SetWindowsUsers(List<WindowsUser> windowsUsers)
      {
        send_SetWindowsUsers(windowsUsers);
        return recv_SetWindowsUsers();
      }

      public void send_SetWindowsUsers(List<WindowsUser> windowsUsers)
      {
        oprot_.WriteMessageBegin(new TMessage("SetWindowsUsers", TMessageType.Call, seqid_));
        SetWindowsUsers_args args = new SetWindowsUsers_args();
        args.WindowsUsers = windowsUsers;
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public bool recv_SetWindowsUsers()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception) {
          TApplicationException x = TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        SetWindowsUsers_result result = new SetWindowsUsers_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (result.__isset.success) {
          return result.Success;
        }
        throw new TApplicationException(TApplicationException.ExceptionType.MissingResult, "SetWindowsUsers failed: unknown result");
      }

      /// <summary>
      /// A remote call like the others: it sends an empty argument struct and waits for a bool. It
      /// does not close this client's protocols or transport; Dispose does that.
      /// </summary>
      public bool Close()
      {
        send_Close();
        return recv_Close();
      }

      public void send_Close()
      {
        // Close_args has no fields, so the request body is only the stop marker.
        oprot_.WriteMessageBegin(new TMessage("Close", TMessageType.Call, seqid_));
        Close_args args = new Close_args();
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public bool recv_Close()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception) {
          TApplicationException x = TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        Close_result result = new Close_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (result.__isset.success) {
          return result.Success;
        }
        throw new TApplicationException(TApplicationException.ExceptionType.MissingResult, "Close failed: unknown result");
      }

      /// <summary>
      /// Uses the same RemoteMatchFeedback argument as SetRemoteMatchFeedback, under its own method
      /// name.
      /// </summary>
      public bool SetHybridMatchFeedback(RemoteMatchFeedback feedback)
      {
        send_SetHybridMatchFeedback(feedback);
        return recv_SetHybridMatchFeedback();
      }

      public void send_SetHybridMatchFeedback(RemoteMatchFeedback feedback)
      {
        oprot_.WriteMessageBegin(new TMessage("SetHybridMatchFeedback", TMessageType.Call, seqid_));
        SetHybridMatchFeedback_args args = new SetHybridMatchFeedback_args();
        args.Feedback = feedback;
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public bool recv_SetHybridMatchFeedback()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception) {
          TApplicationException x = TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        SetHybridMatchFeedback_result result = new SetHybridMatchFeedback_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (result.__isset.success) {
          return result.Success;
        }
        throw new TApplicationException(TApplicationException.ExceptionType.MissingResult, "SetHybridMatchFeedback failed: unknown result");
      }

      /// <summary>
      /// Either string may be null. A null string is omitted and reaches the handler as null.
      /// </summary>
      public bool DeviceAuthenticated(string user, string proximityDevice)
      {
        send_DeviceAuthenticated(user, proximityDevice);
        return recv_DeviceAuthenticated();
      }

      public void send_DeviceAuthenticated(string user, string proximityDevice)
      {
        oprot_.WriteMessageBegin(new TMessage("DeviceAuthenticated", TMessageType.Call, seqid_));
        DeviceAuthenticated_args args = new DeviceAuthenticated_args();
        // On the wire user is field 1 and proximityDevice is field 2. The receiver matches them by
        // ID, not by position.
        args.User = user;
        args.ProximityDevice = proximityDevice;
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public bool recv_DeviceAuthenticated()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception) {
          TApplicationException x = TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        DeviceAuthenticated_result result = new DeviceAuthenticated_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (result.__isset.success) {
          return result.Success;
        }
        throw new TApplicationException(TApplicationException.ExceptionType.MissingResult, "DeviceAuthenticated failed: unknown result");
      }
    }

    /// <summary>
    /// Server side. Each Process call reads one request, looks up the handler by the method name in
    /// the header, and writes the reply to oprot.
    /// </summary>
    public class Processor : TProcessor {
      public Processor(Iface iface)
      {
        iface_ = iface;
        // Keys must equal the names clients put in their headers. The default dictionary comparer
        // is ordinal and case-sensitive.
        processMap_["SetStreamFrame"] = SetStreamFrame_Process;
        processMap_["SetProcessedFrames"] = SetProcessedFrames_Process;
        processMap_["SetLocalMatchFeedback"] = SetLocalMatchFeedback_Process;
        processMap_["SetLocalCreateTemplateFeedback"] = SetLocalCreateTemplateFeedback_Process;
        processMap_["SetEnrollmentFeedback"] = SetEnrollmentFeedback_Process;
        processMap_["SetRemoteMatchFeedback"] = SetRemoteMatchFeedback_Process;
        processMap_["SetWindowsUsers"] = SetWindowsUsers_Process;
        processMap_["Close"] = Close_Process;
        processMap_["SetHybridMatchFeedback"] = SetHybridMatchFeedback_Process;
        processMap_["DeviceAuthenticated"] = DeviceAuthenticated_Process;
      }

      protected delegate void ProcessFunction(int seqid, TProtocol iprot, TProtocol oprot);
      private Iface iface_;
      /// <summary>
      /// Protected, so a subclass can add entries or replace handlers before serving.
      /// </summary>
      protected Dictionary<string, ProcessFunction> processMap_ = new Dictionary<string, ProcessFunction>();

      public bool Process(TProtocol iprot, TProtocol oprot)
      {
        try
        {
          TMessage msg = iprot.ReadMessageBegin();
          ProcessFunction fn;
          // On a miss, TryGetValue leaves fn null, which leads into the unknown-method branch.
          processMap_.TryGetValue(msg.Name, out fn);
          if (fn == null) {
            // The unread argument struct is skipped and the message ended, so the input stays
            // aligned with the next request. The caller then receives an UnknownMethod exception
            // tagged with its own sequence ID.
            TProtocolUtil.Skip(iprot, TType.Struct);
            iprot.ReadMessageEnd();
            TApplicationException x = new TApplicationException (TApplicationException.ExceptionType.UnknownMethod, "Invalid method name: '" + msg.Name + "'");
            oprot.WriteMessageBegin(new TMessage(msg.Name, TMessageType.Exception, msg.SeqID));
            x.Write(oprot);
            oprot.WriteMessageEnd();
            oprot.Transport.Flush();
            // An unknown name still counts as handled, and the connection stays usable.
            return true;
          }
          // The handler reads the rest of the request and writes its own reply. Exceptions other
          // than IOException, including any thrown by the implementation, propagate out of
          // Process.
          fn(msg.SeqID, iprot, oprot);
        }
        catch (IOException)
        {
          // False reports an I/O failure on the transport. No reply is written in that case.
          return false;
        }
        return true;
      }

      /// <summary>
      /// The whole argument struct is read and the message ended before the implementation runs, so
      /// the request is consumed even if the implementation throws. If it does throw, no reply is
      /// written and the exception leaves Process.
      /// </summary>
      public void SetStreamFrame_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        SetStreamFrame_args args = new SetStreamFrame_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        SetStreamFrame_result result = new SetStreamFrame_result();
        // Assigning Success always sets its flag. A reply from here therefore always carries field
        // 0, and the client never reports MissingResult for it.
        result.Success = iface_.SetStreamFrame(args.Frame);
        // The reply reuses the request's sequence ID so the caller can pair the two.
        oprot.WriteMessageBegin(new TMessage("SetStreamFrame", TMessageType.Reply, seqid)); 
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void SetProcessedFrames_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        SetProcessedFrames_args args = new SetProcessedFrames_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        SetProcessedFrames_result result = new SetProcessedFrames_result();
        // args.Frames is null when the request omitted field 1.
        result.Success = iface_.SetProcessedFrames(args.Frames);
        oprot.WriteMessageBegin(new TMessage("SetProcessedFrames", TMessageType.Reply, seqid)); 
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void SetLocalMatchFeedback_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        SetLocalMatchFeedback_args args = new SetLocalMatchFeedback_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        SetLocalMatchFeedback_result result = new SetLocalMatchFeedback_result();
        // args.Feedback is null when the request omitted the field, so the implementation has to
        // accept null.
        result.Success = iface_.SetLocalMatchFeedback(args.Feedback);
        oprot.WriteMessageBegin(new TMessage("SetLocalMatchFeedback", TMessageType.Reply, seqid)); 
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void SetLocalCreateTemplateFeedback_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        SetLocalCreateTemplateFeedback_args args = new SetLocalCreateTemplateFeedback_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        SetLocalCreateTemplateFeedback_result result = new SetLocalCreateTemplateFeedback_result();
        // Same null rule as the other feedback handlers; EnrollFeedback arrives here only under
        // this method name.
        result.Success = iface_.SetLocalCreateTemplateFeedback(args.Feedback);
        oprot.WriteMessageBegin(new TMessage("SetLocalCreateTemplateFeedback", TMessageType.Reply, seqid)); 
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void SetEnrollmentFeedback_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        SetEnrollmentFeedback_args args = new SetEnrollmentFeedback_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        SetEnrollmentFeedback_result result = new SetEnrollmentFeedback_result();
        result.Success = iface_.SetEnrollmentFeedback(args.Feedback);
        oprot.WriteMessageBegin(new TMessage("SetEnrollmentFeedback", TMessageType.Reply, seqid)); 
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void SetRemoteMatchFeedback_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        SetRemoteMatchFeedback_args args = new SetRemoteMatchFeedback_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        SetRemoteMatchFeedback_result result = new SetRemoteMatchFeedback_result();
        result.Success = iface_.SetRemoteMatchFeedback(args.Feedback);
        oprot.WriteMessageBegin(new TMessage("SetRemoteMatchFeedback", TMessageType.Reply, seqid)); 
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void SetWindowsUsers_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        SetWindowsUsers_args args = new SetWindowsUsers_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        SetWindowsUsers_result result = new SetWindowsUsers_result();
        // WindowsUsers is null if omitted, and empty for a list sent with a zero count.
        result.Success = iface_.SetWindowsUsers(args.WindowsUsers);
        oprot.WriteMessageBegin(new TMessage("SetWindowsUsers", TMessageType.Reply, seqid)); 
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void Close_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        Close_args args = new Close_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        Close_result result = new Close_result();
        // Close takes no arguments. Whatever the implementation does, a reply is still written to
        // oprot afterwards.
        result.Success = iface_.Close();
        oprot.WriteMessageBegin(new TMessage("Close", TMessageType.Reply, seqid)); 
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void SetHybridMatchFeedback_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        SetHybridMatchFeedback_args args = new SetHybridMatchFeedback_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        SetHybridMatchFeedback_result result = new SetHybridMatchFeedback_result();
        // Reaches a different implementation method than SetRemoteMatchFeedback, with the same
        // argument type.
        result.Success = iface_.SetHybridMatchFeedback(args.Feedback);
        oprot.WriteMessageBegin(new TMessage("SetHybridMatchFeedback", TMessageType.Reply, seqid)); 
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void DeviceAuthenticated_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        DeviceAuthenticated_args args = new DeviceAuthenticated_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        DeviceAuthenticated_result result = new DeviceAuthenticated_result();
        // Either string is null if its field was omitted from the request.
        result.Success = iface_.DeviceAuthenticated(args.User, args.ProximityDevice);
        oprot.WriteMessageBegin(new TMessage("DeviceAuthenticated", TMessageType.Reply, seqid)); 
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }
    }

    [Serializable]
    public partial class SetStreamFrame_args : TBase
    {
      /// <summary>
      /// Argument struct for SetStreamFrame. The frame travels as field 1.
      /// </summary>
      private Frame _frame;

      public Frame Frame
      {
        get
        {
          return _frame;
        }
        set
        {
          __isset.frame = true;
          this._frame = value;
        }
      }

      public Isset __isset;
      [Serializable]
      public struct Isset {
        public bool frame;
      }

      public SetStreamFrame_args() {
      }

      public void Read (TProtocol iprot)
      {
        // Counts toward the protocol's nesting limit. The finally block restores the count when a
        // read throws.
        iprot.IncrementRecursionDepth();
        try
        {
          TField field;
          iprot.ReadStructBegin();
          while (true)
          {
            field = iprot.ReadFieldBegin();
            if (field.Type == TType.Stop) { 
              break;
            }
            switch (field.ID)
            {
              case 1:
                if (field.Type == TType.Struct) {
                  // A fresh Frame is created before reading, so a reused args object never mixes
                  // old and new values. If field 1 appears twice, the later one wins.
                  Frame = new Frame();
                  Frame.Read(iprot);
                } else { 
                  TProtocolUtil.Skip(iprot, field.Type);
                }
                break;
              default: 
                TProtocolUtil.Skip(iprot, field.Type);
                break;
            }
            iprot.ReadFieldEnd();
          }
          iprot.ReadStructEnd();
        }
        finally
        {
          iprot.DecrementRecursionDepth();
        }
      }

      public void Write(TProtocol oprot) {
        oprot.IncrementRecursionDepth();
        try
        {
          TStruct struc = new TStruct("SetStreamFrame_args");
          oprot.WriteStructBegin(struc);
          TField field = new TField();
          // A null Frame is omitted even when its flag is set, and the receiver then sees no field
          // 1.
          if (Frame != null && __isset.frame) {
            field.Name = "frame";
            field.Type = TType.Struct;
            field.ID = 1;
            oprot.WriteFieldBegin(field);
            Frame.Write(oprot);
            oprot.WriteFieldEnd();
          }
          // The stop marker ends the struct. Read on the other side loops until it finds it.
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }

      public override string ToString() {
        StringBuilder __sb = new StringBuilder("SetStreamFrame_args(");
        bool __first = true;
        if (Frame != null && __isset.frame) {
          if(!__first) { __sb.Append(", "); }
          __first = false;
          __sb.Append("Frame: ");
          __sb.Append(Frame== null ? "<null>" : Frame.ToString());
        }
        __sb.Append(")");
        return __sb.ToString();
      }
    }

    [Serializable]
    public partial class SetStreamFrame_result : TBase
    {
      /// <summary>
      /// Result struct for SetStreamFrame. The bool return value is field 0.
      /// </summary>
      private bool _success;

      public bool Success
      {
        get
        {
          return _success;
        }
        set
        {
          __isset.success = true;
          this._success = value;
        }
      }

      public Isset __isset;
      [Serializable]
      public struct Isset {
        public bool success;
      }

      public SetStreamFrame_result() {
      }

      public void Read (TProtocol iprot)
      {
        iprot.IncrementRecursionDepth();
        try
        {
          TField field;
          iprot.ReadStructBegin();
          while (true)
          {
            field = iprot.ReadFieldBegin();
            if (field.Type == TType.Stop) { 
              break;
            }
            switch (field.ID)
            {
              // Field ID 0 is the return slot. The caller checks its flag to tell a returned false
              // from no answer.
              case 0:
                if (field.Type == TType.Bool) {
                  Success = iprot.ReadBool();
                } else { 
                  // A field 0 with another wire type is skipped and leaves the flag clear, which
                  // the caller reports as MissingResult.
                  TProtocolUtil.Skip(iprot, field.Type);
                }
                break;
              default: 
                TProtocolUtil.Skip(iprot, field.Type);
                break;
            }
            iprot.ReadFieldEnd();
          }
          iprot.ReadStructEnd();
        }
        finally
        {
          iprot.DecrementRecursionDepth();
        }
      }

      public void Write(TProtocol oprot) {
        oprot.IncrementRecursionDepth();
        try
        {
          TStruct struc = new TStruct("SetStreamFrame_result");
          oprot.WriteStructBegin(struc);
          TField field = new TField();
          // The flag is set only once Success has been assigned, and the Processor always assigns
          // it before writing.
          if (this.__isset.success) {
            field.Name = "Success";
            field.Type = TType.Bool;
            field.ID = 0;
            oprot.WriteFieldBegin(field);
            oprot.WriteBool(Success);
            oprot.WriteFieldEnd();
          }
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }

      public override string ToString() {
        StringBuilder __sb = new StringBuilder("SetStreamFrame_result(");
        bool __first = true;
        if (__isset.success) {
          if(!__first) { __sb.Append(", "); }
          __first = false;
          __sb.Append("Success: ");
          __sb.Append(Success);
        }
        __sb.Append(")");
        return __sb.ToString();
      }
    }

    [Serializable]
    public partial class SetProcessedFrames_args : TBase
    {
      /// <summary>
      /// Argument struct for SetProcessedFrames. The list is field 1, and its elements are structs.
      /// </summary>
      private List<ProcessedFrame> _frames;

      public List<ProcessedFrame> Frames
      {
        get
        {
          return _frames;
        }
        set
        {
          __isset.frames = true;
          this._frames = value;
        }
      }

      public Isset __isset;
      [Serializable]
      public struct Isset {
        public bool frames;
      }

      public SetProcessedFrames_args() {
      }

      public void Read (TProtocol iprot)
      {
        iprot.IncrementRecursionDepth();
        try
        {
          TField field;
          iprot.ReadStructBegin();
          while (true)
          {
            field = iprot.ReadFieldBegin();
            if (field.Type == TType.Stop) { 
              break;
            }
            switch (field.ID)
            {
              case 1:
                if (field.Type == TType.List) {
                  {
                    // Each occurrence of field 1 replaces Frames with a new list, so a repeated
                    // field keeps only the last occurrence's elements.
                    Frames = new List<ProcessedFrame>();
                    TList _list0 = iprot.ReadListBegin();
                    // The element count comes from the list header. Exactly that many structs are
                    // read, and a count of zero leaves an empty list.
                    for( int _i1 = 0; _i1 < _list0.Count; ++_i1)
                    {
                      ProcessedFrame _elem2;
                      _elem2 = new ProcessedFrame();
                      // If an element fails to read, the exception leaves Frames holding only the
                      // elements before it.
                      _elem2.Read(iprot);
                      Frames.Add(_elem2);
                    }
                    iprot.ReadListEnd();
                  }
                } else { 
                  TProtocolUtil.Skip(iprot, field.Type);
                }
                break;
              default: 
                TProtocolUtil.Skip(iprot, field.Type);
                break;
            }
            iprot.ReadFieldEnd();
          }
          iprot.ReadStructEnd();
        }
        finally
        {
          iprot.DecrementRecursionDepth();
        }
      }

      public void Write(TProtocol oprot) {
        oprot.IncrementRecursionDepth();
        try
        {
          TStruct struc = new TStruct("SetProcessedFrames_args");
          oprot.WriteStructBegin(struc);
          TField field = new TField();
          if (Frames != null && __isset.frames) {
            field.Name = "frames";
            field.Type = TType.List;
            field.ID = 1;
            oprot.WriteFieldBegin(field);
            {
              // The header declares Struct elements and takes its count from Frames.Count, so the
              // list must not change while it is being written.
              oprot.WriteListBegin(new TList(TType.Struct, Frames.Count));
              foreach (ProcessedFrame _iter3 in Frames)
              {
                _iter3.Write(oprot);
              }
              oprot.WriteListEnd();
            }
            oprot.WriteFieldEnd();
          }
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }

      public override string ToString() {
        StringBuilder __sb = new StringBuilder("SetProcessedFrames_args(");
        bool __first = true;
        if (Frames != null && __isset.frames) {
          if(!__first) { __sb.Append(", "); }
          __first = false;
          __sb.Append("Frames: ");
          __sb.Append(Frames);
        }
        __sb.Append(")");
        return __sb.ToString();
      }
    }

    [Serializable]
    public partial class SetProcessedFrames_result : TBase
    {
      /// <summary>
      /// Result struct for SetProcessedFrames. The bool return value is field 0.
      /// </summary>
      private bool _success;

      public bool Success
      {
        get
        {
          return _success;
        }
        set
        {
          __isset.success = true;
          this._success = value;
        }
      }

      public Isset __isset;
      [Serializable]
      public struct Isset {
        public bool success;
      }

      public SetProcessedFrames_result() {
      }

      public void Read (TProtocol iprot)
      {
        iprot.IncrementRecursionDepth();
        try
        {
          TField field;
          iprot.ReadStructBegin();
          while (true)
          {
            field = iprot.ReadFieldBegin();
            if (field.Type == TType.Stop) { 
              break;
            }
            switch (field.ID)
            {
              case 0:
                if (field.Type == TType.Bool) {
                  Success = iprot.ReadBool();
                } else { 
                  // A mistyped field 0 is skipped, so the flag stays clear and the caller raises
                  // MissingResult.
                  TProtocolUtil.Skip(iprot, field.Type);
                }
                break;
              default: 
                TProtocolUtil.Skip(iprot, field.Type);
                break;
            }
            iprot.ReadFieldEnd();
          }
          iprot.ReadStructEnd();
        }
        finally
        {
          iprot.DecrementRecursionDepth();
        }
      }

      public void Write(TProtocol oprot) {
        oprot.IncrementRecursionDepth();
        try
        {
          TStruct struc = new TStruct("SetProcessedFrames_result");
          oprot.WriteStructBegin(struc);
          TField field = new TField();
          if (this.__isset.success) {
            field.Name = "Success";
            field.Type = TType.Bool;
            field.ID = 0;
            oprot.WriteFieldBegin(field);
            oprot.WriteBool(Success);
            oprot.WriteFieldEnd();
          }
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }

      public override string ToString() {
        StringBuilder __sb = new StringBuilder("SetProcessedFrames_result(");
        bool __first = true;
        if (__isset.success) {
          if(!__first) { __sb.Append(", "); }
          __first = false;
          __sb.Append("Success: ");
          __sb.Append(Success);
        }
        __sb.Append(")");
        return __sb.ToString();
      }
    }

    [Serializable]
    public partial class SetLocalMatchFeedback_args : TBase
    {
      /// <summary>
      /// Argument struct for SetLocalMatchFeedback. The feedback is field 1.
      /// </summary>
      private LocalMatchFeedback _feedback;

      public LocalMatchFeedback Feedback
      {
        get
        {
          return _feedback;
        }
        set
        {
          __isset.feedback = true;
          this._feedback = value;
        }
      }

      public Isset __isset;
      [Serializable]
      public struct Isset {
        public bool feedback;
      }

      public SetLocalMatchFeedback_args() {
      }

      public void Read (TProtocol iprot)
      {
        iprot.IncrementRecursionDepth();
        try
        {
          TField field;
          iprot.ReadStructBegin();
          while (true)
          {
            field = iprot.ReadFieldBegin();
            if (field.Type == TType.Stop) { 
              break;
            }
            switch (field.ID)
            {
              case 1:
                if (field.Type == TType.Struct) {
                  // A new LocalMatchFeedback replaces any earlier one before its fields are read.
                  Feedback = new LocalMatchFeedback();
                  Feedback.Read(iprot);
                } else { 
                  TProtocolUtil.Skip(iprot, field.Type);
                }
                break;
              default: 
                TProtocolUtil.Skip(iprot, field.Type);
                break;
            }
            iprot.ReadFieldEnd();
          }
          iprot.ReadStructEnd();
        }
        finally
        {
          iprot.DecrementRecursionDepth();
        }
      }

      public void Write(TProtocol oprot) {
        oprot.IncrementRecursionDepth();
        try
        {
          TStruct struc = new TStruct("SetLocalMatchFeedback_args");
          oprot.WriteStructBegin(struc);
          TField field = new TField();
          // Omitted when null, regardless of the flag.
          if (Feedback != null && __isset.feedback) {
            field.Name = "feedback";
            field.Type = TType.Struct;
            field.ID = 1;
            oprot.WriteFieldBegin(field);
            Feedback.Write(oprot);
            oprot.WriteFieldEnd();
          }
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }

      public override string ToString() {
        StringBuilder __sb = new StringBuilder("SetLocalMatchFeedback_args(");
        bool __first = true;
        if (Feedback != null && __isset.feedback) {
          if(!__first) { __sb.Append(", "); }
          __first = false;
          __sb.Append("Feedback: ");
          __sb.Append(Feedback== null ? "<null>" : Feedback.ToString());
        }
        __sb.Append(")");
        return __sb.ToString();
      }
    }

    [Serializable]
    public partial class SetLocalMatchFeedback_result : TBase
    {
      /// <summary>
      /// Result struct for SetLocalMatchFeedback. The bool return value is field 0.
      /// </summary>
      private bool _success;

      public bool Success
      {
        get
        {
          return _success;
        }
        set
        {
          __isset.success = true;
          this._success = value;
        }
      }

      public Isset __isset;
      [Serializable]
      public struct Isset {
        public bool success;
      }

      public SetLocalMatchFeedback_result() {
      }

      public void Read (TProtocol iprot)
      {
        iprot.IncrementRecursionDepth();
        try
        {
          TField field;
          iprot.ReadStructBegin();
          while (true)
          {
            field = iprot.ReadFieldBegin();
            if (field.Type == TType.Stop) { 
              break;
            }
            switch (field.ID)
            {
              case 0:
                if (field.Type == TType.Bool) {
                  Success = iprot.ReadBool();
                } else { 
                  TProtocolUtil.Skip(iprot, field.Type);
                }
                break;
              default: 
                TProtocolUtil.Skip(iprot, field.Type);
                break;
            }
            iprot.ReadFieldEnd();
          }
          iprot.ReadStructEnd();
        }
        finally
        {
          iprot.DecrementRecursionDepth();
        }
      }

      public void Write(TProtocol oprot) {
        oprot.IncrementRecursionDepth();
        try
        {
          TStruct struc = new TStruct("SetLocalMatchFeedback_result");
          oprot.WriteStructBegin(struc);
          TField field = new TField();
          if (this.__isset.success) {
            field.Name = "Success";
            field.Type = TType.Bool;
            field.ID = 0;
            oprot.WriteFieldBegin(field);
            oprot.WriteBool(Success);
            oprot.WriteFieldEnd();
          }
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }

      public override string ToString() {
        StringBuilder __sb = new StringBuilder("SetLocalMatchFeedback_result(");
        bool __first = true;
        if (__isset.success) {
          if(!__first) { __sb.Append(", "); }
          __first = false;
          __sb.Append("Success: ");
          __sb.Append(Success);
        }
        __sb.Append(")");
        return __sb.ToString();
      }
    }

    [Serializable]
    public partial class SetLocalCreateTemplateFeedback_args : TBase
    {
      /// <summary>
      /// Argument struct for SetLocalCreateTemplateFeedback. Its one EnrollFeedback is field 1, the
      /// same layout as SetEnrollmentFeedback_args.
      /// </summary>
      private EnrollFeedback _feedback;

      public EnrollFeedback Feedback
      {
        get
        {
          return _feedback;
        }
        set
        {
          __isset.feedback = true;
          this._feedback = value;
        }
      }

      public Isset __isset;
      [Serializable]
      public struct Isset {
        public bool feedback;
      }

      public SetLocalCreateTemplateFeedback_args() {
      }

      public void Read (TProtocol iprot)
      {
        iprot.IncrementRecursionDepth();
        try
        {
          TField field;
          iprot.ReadStructBegin();
          while (true)
          {
            field = iprot.ReadFieldBegin();
            if (field.Type == TType.Stop) { 
              break;
            }
            switch (field.ID)
            {
              case 1:
                if (field.Type == TType.Struct) {
                  // Replaced with a new EnrollFeedback before reading, so a repeated field 1 keeps
                  // only the last value.
                  Feedback = new EnrollFeedback();
                  Feedback.Read(iprot);
                } else { 
                  TProtocolUtil.Skip(iprot, field.Type);
                }
                break;
              default: 
                TProtocolUtil.Skip(iprot, field.Type);
                break;
            }
            iprot.ReadFieldEnd();
          }
          iprot.ReadStructEnd();
        }
        finally
        {
          iprot.DecrementRecursionDepth();
        }
      }

      public void Write(TProtocol oprot) {
        oprot.IncrementRecursionDepth();
        try
        {
          TStruct struc = new TStruct("SetLocalCreateTemplateFeedback_args");
          oprot.WriteStructBegin(struc);
          TField field = new TField();
          // A null feedback writes no field 1 even though its flag is set.
          if (Feedback != null && __isset.feedback) {
            field.Name = "feedback";
            field.Type = TType.Struct;
            field.ID = 1;
            oprot.WriteFieldBegin(field);
            Feedback.Write(oprot);
            oprot.WriteFieldEnd();
          }
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }

      public override string ToString() {
        StringBuilder __sb = new StringBuilder("SetLocalCreateTemplateFeedback_args(");
        bool __first = true;
        if (Feedback != null && __isset.feedback) {
          if(!__first) { __sb.Append(", "); }
          __first = false;
          __sb.Append("Feedback: ");
          __sb.Append(Feedback== null ? "<null>" : Feedback.ToString());
        }
        __sb.Append(")");
        return __sb.ToString();
      }
    }

    [Serializable]
    public partial class SetLocalCreateTemplateFeedback_result : TBase
    {
      /// <summary>
      /// Result struct for SetLocalCreateTemplateFeedback. The bool return value is field 0.
      /// </summary>
      private bool _success;

      public bool Success
      {
        get
        {
          return _success;
        }
        set
        {
          __isset.success = true;
          this._success = value;
        }
      }

      public Isset __isset;
      [Serializable]
      public struct Isset {
        public bool success;
      }

      public SetLocalCreateTemplateFeedback_result() {
      }

      public void Read (TProtocol iprot)
      {
        iprot.IncrementRecursionDepth();
        try
        {
          TField field;
          iprot.ReadStructBegin();
          while (true)
          {
            field = iprot.ReadFieldBegin();
            if (field.Type == TType.Stop) { 
              break;
            }
            switch (field.ID)
            {
              case 0:
                if (field.Type == TType.Bool) {
                  Success = iprot.ReadBool();
                } else { 
                  TProtocolUtil.Skip(iprot, field.Type);
                }
                break;
              default: 
                TProtocolUtil.Skip(iprot, field.Type);
                break;
            }
            iprot.ReadFieldEnd();
          }
          iprot.ReadStructEnd();
        }
        finally
        {
          iprot.DecrementRecursionDepth();
        }
      }

      public void Write(TProtocol oprot) {
        oprot.IncrementRecursionDepth();
        try
        {
          TStruct struc = new TStruct("SetLocalCreateTemplateFeedback_result");
          oprot.WriteStructBegin(struc);
          TField field = new TField();
          if (this.__isset.success) {
            field.Name = "Success";
            field.Type = TType.Bool;
            field.ID = 0;
            oprot.WriteFieldBegin(field);
            oprot.WriteBool(Success);
            oprot.WriteFieldEnd();
          }
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }

      public override string ToString() {
        StringBuilder __sb = new StringBuilder("SetLocalCreateTemplateFeedback_result(");
        bool __first = true;
        if (__isset.success) {
          if(!__first) { __sb.Append(", "); }
          __first = false;
          __sb.Append("Success: ");
          __sb.Append(Success);
        }
        __sb.Append(")");
        return __sb.ToString();
      }
    }

    [Serializable]
    public partial class SetEnrollmentFeedback_args : TBase
    {
      /// <summary>
      /// Argument struct for SetEnrollmentFeedback. The EnrollFeedback is field 1.
      /// </summary>
      private EnrollFeedback _feedback;

      public EnrollFeedback Feedback
      {
        get
        {
          return _feedback;
        }
        set
        {
          __isset.feedback = true;
          this._feedback = value;
        }
      }

      public Isset __isset;
      [Serializable]
      public struct Isset {
        public bool feedback;
      }

      public SetEnrollmentFeedback_args() {
      }

      public void Read (TProtocol iprot)
      {
        iprot.IncrementRecursionDepth();
        try
        {
          TField field;
          iprot.ReadStructBegin();
          while (true)
          {
            field = iprot.ReadFieldBegin();
            if (field.Type == TType.Stop) { 
              break;
            }
            switch (field.ID)
            {
              case 1:
                if (field.Type == TType.Struct) {
                  // A new instance is read for each occurrence of field 1.
                  Feedback = new EnrollFeedback();
                  Feedback.Read(iprot);
                } else { 
                  TProtocolUtil.Skip(iprot, field.Type);
                }
                break;
              default: 
                TProtocolUtil.Skip(iprot, field.Type);
                break;
            }
            iprot.ReadFieldEnd();
          }
          iprot.ReadStructEnd();
        }
        finally
        {
          iprot.DecrementRecursionDepth();
        }
      }

      public void Write(TProtocol oprot) {
        oprot.IncrementRecursionDepth();
        try
        {
          TStruct struc = new TStruct("SetEnrollmentFeedback_args");
          oprot.WriteStructBegin(struc);
          TField field = new TField();
          // Null is omitted, and the handler then receives a null Feedback.
          if (Feedback != null && __isset.feedback) {
            field.Name = "feedback";
            field.Type = TType.Struct;
            field.ID = 1;
            oprot.WriteFieldBegin(field);
            Feedback.Write(oprot);
            oprot.WriteFieldEnd();
          }
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }

      public override string ToString() {
        StringBuilder __sb = new StringBuilder("SetEnrollmentFeedback_args(");
        bool __first = true;
        if (Feedback != null && __isset.feedback) {
          if(!__first) { __sb.Append(", "); }
          __first = false;
          __sb.Append("Feedback: ");
          __sb.Append(Feedback== null ? "<null>" : Feedback.ToString());
        }
        __sb.Append(")");
        return __sb.ToString();
      }
    }

    [Serializable]
    public partial class SetEnrollmentFeedback_result : TBase
    {
      /// <summary>
      /// Result struct for SetEnrollmentFeedback. The bool return value is field 0.
      /// </summary>
      private bool _success;

      public bool Success
      {
        get
        {
          return _success;
        }
        set
        {
          __isset.success = true;
          this._success = value;
        }
      }

      public Isset __isset;
      [Serializable]
      public struct Isset {
        public bool success;
      }

      public SetEnrollmentFeedback_result() {
      }

      public void Read (TProtocol iprot)
      {
        iprot.IncrementRecursionDepth();
        try
        {
          TField field;
          iprot.ReadStructBegin();
          while (true)
          {
            field = iprot.ReadFieldBegin();
            if (field.Type == TType.Stop) { 
              break;
            }
            switch (field.ID)
            {
              case 0:
                if (field.Type == TType.Bool) {
                  Success = iprot.ReadBool();
                } else { 
                  TProtocolUtil.Skip(iprot, field.Type);
                }
                break;
              default: 
                TProtocolUtil.Skip(iprot, field.Type);
                break;
            }
            iprot.ReadFieldEnd();
          }
          iprot.ReadStructEnd();
        }
        finally
        {
          iprot.DecrementRecursionDepth();
        }
      }

      public void Write(TProtocol oprot) {
        oprot.IncrementRecursionDepth();
        try
        {
          TStruct struc = new TStruct("SetEnrollmentFeedback_result");
          oprot.WriteStructBegin(struc);
          TField field = new TField();
          if (this.__isset.success) {
            field.Name = "Success";
            field.Type = TType.Bool;
            field.ID = 0;
            oprot.WriteFieldBegin(field);
            oprot.WriteBool(Success);
            oprot.WriteFieldEnd();
          }
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }

      public override string ToString() {
        StringBuilder __sb = new StringBuilder("SetEnrollmentFeedback_result(");
        bool __first = true;
        if (__isset.success) {
          if(!__first) { __sb.Append(", "); }
          __first = false;
          __sb.Append("Success: ");
          __sb.Append(Success);
        }
        __sb.Append(")");
        return __sb.ToString();
      }
    }

    [Serializable]
    public partial class SetRemoteMatchFeedback_args : TBase
    {
      /// <summary>
      /// Argument struct for SetRemoteMatchFeedback. The RemoteMatchFeedback is field 1.
      /// </summary>
      private RemoteMatchFeedback _feedback;

      public RemoteMatchFeedback Feedback
      {
        get
        {
          return _feedback;
        }
        set
        {
          __isset.feedback = true;
          this._feedback = value;
        }
      }

      public Isset __isset;
      [Serializable]
      public struct Isset {
        public bool feedback;
      }

      public SetRemoteMatchFeedback_args() {
      }

      public void Read (TProtocol iprot)
      {
        iprot.IncrementRecursionDepth();
        try
        {
          TField field;
          iprot.ReadStructBegin();
          while (true)
          {
            field = iprot.ReadFieldBegin();
            if (field.Type == TType.Stop) { 
              break;
            }
            switch (field.ID)
            {
              case 1:
                if (field.Type == TType.Struct) {
                  // A fresh RemoteMatchFeedback is created per occurrence, so the last one wins.
                  Feedback = new RemoteMatchFeedback();
                  Feedback.Read(iprot);
                } else { 
                  TProtocolUtil.Skip(iprot, field.Type);
                }
                break;
              default: 
                TProtocolUtil.Skip(iprot, field.Type);
                break;
            }
            iprot.ReadFieldEnd();
          }
          iprot.ReadStructEnd();
        }
        finally
        {
          iprot.DecrementRecursionDepth();
        }
      }

      public void Write(TProtocol oprot) {
        oprot.IncrementRecursionDepth();
        try
        {
          TStruct struc = new TStruct("SetRemoteMatchFeedback_args");
          oprot.WriteStructBegin(struc);
          TField field = new TField();
          // Omitted when null, even with the flag set.
          if (Feedback != null && __isset.feedback) {
            field.Name = "feedback";
            field.Type = TType.Struct;
            field.ID = 1;
            oprot.WriteFieldBegin(field);
            Feedback.Write(oprot);
            oprot.WriteFieldEnd();
          }
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }

      public override string ToString() {
        StringBuilder __sb = new StringBuilder("SetRemoteMatchFeedback_args(");
        bool __first = true;
        if (Feedback != null && __isset.feedback) {
          if(!__first) { __sb.Append(", "); }
          __first = false;
          __sb.Append("Feedback: ");
          __sb.Append(Feedback== null ? "<null>" : Feedback.ToString());
        }
        __sb.Append(")");
        return __sb.ToString();
      }
    }

    [Serializable]
    public partial class SetRemoteMatchFeedback_result : TBase
    {
      /// <summary>
      /// Result struct for SetRemoteMatchFeedback. The bool return value is field 0.
      /// </summary>
      private bool _success;

      public bool Success
      {
        get
        {
          return _success;
        }
        set
        {
          __isset.success = true;
          this._success = value;
        }
      }

      public Isset __isset;
      [Serializable]
      public struct Isset {
        public bool success;
      }

      public SetRemoteMatchFeedback_result() {
      }

      public void Read (TProtocol iprot)
      {
        iprot.IncrementRecursionDepth();
        try
        {
          TField field;
          iprot.ReadStructBegin();
          while (true)
          {
            field = iprot.ReadFieldBegin();
            if (field.Type == TType.Stop) { 
              break;
            }
            switch (field.ID)
            {
              case 0:
                if (field.Type == TType.Bool) {
                  Success = iprot.ReadBool();
                } else { 
                  TProtocolUtil.Skip(iprot, field.Type);
                }
                break;
              default: 
                TProtocolUtil.Skip(iprot, field.Type);
                break;
            }
            iprot.ReadFieldEnd();
          }
          iprot.ReadStructEnd();
        }
        finally
        {
          iprot.DecrementRecursionDepth();
        }
      }

      public void Write(TProtocol oprot) {
        oprot.IncrementRecursionDepth();
        try
        {
          TStruct struc = new TStruct("SetRemoteMatchFeedback_result");
          oprot.WriteStructBegin(struc);
          TField field = new TField();
          if (this.__isset.success) {
            field.Name = "Success";
            field.Type = TType.Bool;
            field.ID = 0;
            oprot.WriteFieldBegin(field);
            oprot.WriteBool(Success);
            oprot.WriteFieldEnd();
          }
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }

      public override string ToString() {
        StringBuilder __sb = new StringBuilder("SetRemoteMatchFeedback_result(");
        bool __first = true;
        if (__isset.success) {
          if(!__first) { __sb.Append(", "); }
          __first = false;
          __sb.Append("Success: ");
          __sb.Append(Success);
        }
        __sb.Append(")");
        return __sb.ToString();
      }
    }

    [Serializable]
    public partial class SetWindowsUsers_args : TBase
    {
      /// <summary>
      /// Argument struct for SetWindowsUsers. The list is field 1, and its elements are structs.
      /// </summary>
      private List<WindowsUser> _windowsUsers;

      public List<WindowsUser> WindowsUsers
      {
        get
        {
          return _windowsUsers;
        }
        set
        {
          __isset.windowsUsers = true;
          this._windowsUsers = value;
        }
      }

      public Isset __isset;
      [Serializable]
      public struct Isset {
        public bool windowsUsers;
      }

      public SetWindowsUsers_args() {
      }

      public void Read (TProtocol iprot)
      {
        iprot.IncrementRecursionDepth();
        try
        {
          TField field;
          iprot.ReadStructBegin();
          while (true)
          {
            field = iprot.ReadFieldBegin();
            if (field.Type == TType.Stop) { 
              break;
            }
            switch (field.ID)
            {
              case 1:
                if (field.Type == TType.List) {
                  {
                    // Each occurrence of field 1 starts a new list, so only the last occurrence's
                    // users remain.
                    WindowsUsers = new List<WindowsUser>();
                    TList _list4 = iprot.ReadListBegin();
                    // Reads exactly the count from the header. Zero yields an empty, non-null
                    // list.
                    for( int _i5 = 0; _i5 < _list4.Count; ++_i5)
                    {
                      WindowsUser _elem6;
                      _elem6 = new WindowsUser();
                      // An element that fails to read leaves WindowsUsers holding only the users
                      // before it.
                      _elem6.Read(iprot);
                      WindowsUsers.Add(_elem6);
                    }
                    iprot.ReadListEnd();
                  }
                } else { 
                  TProtocolUtil.Skip(iprot, field.Type);
                }
                break;
              default: 
                TProtocolUtil.Skip(iprot, field.Type);
                break;
            }
            iprot.ReadFieldEnd();
          }
          iprot.ReadStructEnd();
        }
        finally
        {
          iprot.DecrementRecursionDepth();
        }
      }

      public void Write(TProtocol oprot) {
        oprot.IncrementRecursionDepth();
        try
        {
          TStruct struc = new TStruct("SetWindowsUsers_args");
          oprot.WriteStructBegin(struc);
          TField field = new TField();
          if (WindowsUsers != null && __isset.windowsUsers) {
            field.Name = "windowsUsers";
            field.Type = TType.List;
            field.ID = 1;
            oprot.WriteFieldBegin(field);
            {
              // The count is taken from WindowsUsers.Count before the loop, so the list must stay
              // unchanged until WriteListEnd.
              oprot.WriteListBegin(new TList(TType.Struct, WindowsUsers.Count));
              foreach (WindowsUser _iter7 in WindowsUsers)
              {
                _iter7.Write(oprot);
              }
              oprot.WriteListEnd();
            }
            oprot.WriteFieldEnd();
          }
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }

      public override string ToString() {
        StringBuilder __sb = new StringBuilder("SetWindowsUsers_args(");
        bool __first = true;
        if (WindowsUsers != null && __isset.windowsUsers) {
          if(!__first) { __sb.Append(", "); }
          __first = false;
          __sb.Append("WindowsUsers: ");
          __sb.Append(WindowsUsers);
        }
        __sb.Append(")");
        return __sb.ToString();
      }
    }

    [Serializable]
    public partial class SetWindowsUsers_result : TBase
    {
      /// <summary>
      /// Result struct for SetWindowsUsers. The bool return value is field 0.
      /// </summary>
      private bool _success;

      public bool Success
      {
        get
        {
          return _success;
        }
        set
        {
          __isset.success = true;
          this._success = value;
        }
      }

      public Isset __isset;
      [Serializable]
      public struct Isset {
        public bool success;
      }

      public SetWindowsUsers_result() {
      }

      public void Read (TProtocol iprot)
      {
        iprot.IncrementRecursionDepth();
        try
        {
          TField field;
          iprot.ReadStructBegin();
          while (true)
          {
            field = iprot.ReadFieldBegin();
            if (field.Type == TType.Stop) { 
              break;
            }
            switch (field.ID)
            {
              case 0:
                if (field.Type == TType.Bool) {
                  Success = iprot.ReadBool();
                } else { 
                  TProtocolUtil.Skip(iprot, field.Type);
                }
                break;
              default: 
                TProtocolUtil.Skip(iprot, field.Type);
                break;
            }
            iprot.ReadFieldEnd();
          }
          iprot.ReadStructEnd();
        }
        finally
        {
          iprot.DecrementRecursionDepth();
        }
      }

      public void Write(TProtocol oprot) {
        oprot.IncrementRecursionDepth();
        try
        {
          TStruct struc = new TStruct("SetWindowsUsers_result");
          oprot.WriteStructBegin(struc);
          TField field = new TField();
          if (this.__isset.success) {
            field.Name = "Success";
            field.Type = TType.Bool;
            field.ID = 0;
            oprot.WriteFieldBegin(field);
            oprot.WriteBool(Success);
            oprot.WriteFieldEnd();
          }
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }

      public override string ToString() {
        StringBuilder __sb = new StringBuilder("SetWindowsUsers_result(");
        bool __first = true;
        if (__isset.success) {
          if(!__first) { __sb.Append(", "); }
          __first = false;
          __sb.Append("Success: ");
          __sb.Append(Success);
        }
        __sb.Append(")");
        return __sb.ToString();
      }
    }

    [Serializable]
    public partial class Close_args : TBase
    {
      /// <summary>
      /// No fields. Read skips any field a peer sends, so a sender that adds arguments does not
      /// break this reader.
      /// </summary>
      public Close_args() {
      }

      public void Read (TProtocol iprot)
      {
        iprot.IncrementRecursionDepth();
        try
        {
          TField field;
          iprot.ReadStructBegin();
          while (true)
          {
            field = iprot.ReadFieldBegin();
            if (field.Type == TType.Stop) { 
              break;
            }
            switch (field.ID)
            {
              // With no known IDs, every field lands here and is discarded.
              default: 
                TProtocolUtil.Skip(iprot, field.Type);
                break;
            }
            iprot.ReadFieldEnd();
          }
          iprot.ReadStructEnd();
        }
        finally
        {
          iprot.DecrementRecursionDepth();
        }
      }

      public void Write(TProtocol oprot) {
        oprot.IncrementRecursionDepth();
        try
        {
          TStruct struc = new TStruct("Close_args");
          oprot.WriteStructBegin(struc);
          TField field = new TField();
          // Only the stop marker is written.
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }

      public override string ToString() {
        StringBuilder __sb = new StringBuilder("Close_args(");
        __sb.Append(")");
        return __sb.ToString();
      }
    }

    [Serializable]
    public partial class Close_result : TBase
    {
      /// <summary>
      /// Result struct for Close. The bool return value is field 0.
      /// </summary>
      private bool _success;

      public bool Success
      {
        get
        {
          return _success;
        }
        set
        {
          __isset.success = true;
          this._success = value;
        }
      }

      public Isset __isset;
      [Serializable]
      public struct Isset {
        public bool success;
      }

      public Close_result() {
      }

      public void Read (TProtocol iprot)
      {
        iprot.IncrementRecursionDepth();
        try
        {
          TField field;
          iprot.ReadStructBegin();
          while (true)
          {
            field = iprot.ReadFieldBegin();
            if (field.Type == TType.Stop) { 
              break;
            }
            switch (field.ID)
            {
              case 0:
                if (field.Type == TType.Bool) {
                  Success = iprot.ReadBool();
                } else { 
                  TProtocolUtil.Skip(iprot, field.Type);
                }
                break;
              default: 
                TProtocolUtil.Skip(iprot, field.Type);
                break;
            }
            iprot.ReadFieldEnd();
          }
          iprot.ReadStructEnd();
        }
        finally
        {
          iprot.DecrementRecursionDepth();
        }
      }

      public void Write(TProtocol oprot) {
        oprot.IncrementRecursionDepth();
        try
        {
          TStruct struc = new TStruct("Close_result");
          oprot.WriteStructBegin(struc);
          TField field = new TField();
          if (this.__isset.success) {
            field.Name = "Success";
            field.Type = TType.Bool;
            field.ID = 0;
            oprot.WriteFieldBegin(field);
            oprot.WriteBool(Success);
            oprot.WriteFieldEnd();
          }
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }

      public override string ToString() {
        StringBuilder __sb = new StringBuilder("Close_result(");
        bool __first = true;
        if (__isset.success) {
          if(!__first) { __sb.Append(", "); }
          __first = false;
          __sb.Append("Success: ");
          __sb.Append(Success);
        }
        __sb.Append(")");
        return __sb.ToString();
      }
    }

    [Serializable]
    public partial class SetHybridMatchFeedback_args : TBase
    {
      /// <summary>
      /// Argument struct for SetHybridMatchFeedback. It has the same layout as
      /// SetRemoteMatchFeedback_args, with feedback as field 1.
      /// </summary>
      private RemoteMatchFeedback _feedback;

      public RemoteMatchFeedback Feedback
      {
        get
        {
          return _feedback;
        }
        set
        {
          __isset.feedback = true;
          this._feedback = value;
        }
      }

      public Isset __isset;
      [Serializable]
      public struct Isset {
        public bool feedback;
      }

      public SetHybridMatchFeedback_args() {
      }

      public void Read (TProtocol iprot)
      {
        iprot.IncrementRecursionDepth();
        try
        {
          TField field;
          iprot.ReadStructBegin();
          while (true)
          {
            field = iprot.ReadFieldBegin();
            if (field.Type == TType.Stop) { 
              break;
            }
            switch (field.ID)
            {
              case 1:
                if (field.Type == TType.Struct) {
                  // Replaced with a new instance before reading, so a repeated field keeps the
                  // last value.
                  Feedback = new RemoteMatchFeedback();
                  Feedback.Read(iprot);
                } else { 
                  TProtocolUtil.Skip(iprot, field.Type);
                }
                break;
              default: 
                TProtocolUtil.Skip(iprot, field.Type);
                break;
            }
            iprot.ReadFieldEnd();
          }
          iprot.ReadStructEnd();
        }
        finally
        {
          iprot.DecrementRecursionDepth();
        }
      }

      public void Write(TProtocol oprot) {
        oprot.IncrementRecursionDepth();
        try
        {
          TStruct struc = new TStruct("SetHybridMatchFeedback_args");
          oprot.WriteStructBegin(struc);
          TField field = new TField();
          // Omitted when null, regardless of the flag.
          if (Feedback != null && __isset.feedback) {
            field.Name = "feedback";
            field.Type = TType.Struct;
            field.ID = 1;
            oprot.WriteFieldBegin(field);
            Feedback.Write(oprot);
            oprot.WriteFieldEnd();
          }
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }

      public override string ToString() {
        StringBuilder __sb = new StringBuilder("SetHybridMatchFeedback_args(");
        bool __first = true;
        if (Feedback != null && __isset.feedback) {
          if(!__first) { __sb.Append(", "); }
          __first = false;
          __sb.Append("Feedback: ");
          __sb.Append(Feedback== null ? "<null>" : Feedback.ToString());
        }
        __sb.Append(")");
        return __sb.ToString();
      }
    }

    [Serializable]
    public partial class SetHybridMatchFeedback_result : TBase
    {
      /// <summary>
      /// Result struct for SetHybridMatchFeedback. The bool return value is field 0.
      /// </summary>
      private bool _success;

      public bool Success
      {
        get
        {
          return _success;
        }
        set
        {
          __isset.success = true;
          this._success = value;
        }
      }

      public Isset __isset;
      [Serializable]
      public struct Isset {
        public bool success;
      }

      public SetHybridMatchFeedback_result() {
      }

      public void Read (TProtocol iprot)
      {
        iprot.IncrementRecursionDepth();
        try
        {
          TField field;
          iprot.ReadStructBegin();
          while (true)
          {
            field = iprot.ReadFieldBegin();
            if (field.Type == TType.Stop) { 
              break;
            }
            switch (field.ID)
            {
              case 0:
                if (field.Type == TType.Bool) {
                  Success = iprot.ReadBool();
                } else { 
                  TProtocolUtil.Skip(iprot, field.Type);
                }
                break;
              default: 
                TProtocolUtil.Skip(iprot, field.Type);
                break;
            }
            iprot.ReadFieldEnd();
          }
          iprot.ReadStructEnd();
        }
        finally
        {
          iprot.DecrementRecursionDepth();
        }
      }

      public void Write(TProtocol oprot) {
        oprot.IncrementRecursionDepth();
        try
        {
          TStruct struc = new TStruct("SetHybridMatchFeedback_result");
          oprot.WriteStructBegin(struc);
          TField field = new TField();
          if (this.__isset.success) {
            field.Name = "Success";
            field.Type = TType.Bool;
            field.ID = 0;
            oprot.WriteFieldBegin(field);
            oprot.WriteBool(Success);
            oprot.WriteFieldEnd();
          }
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }

      public override string ToString() {
        StringBuilder __sb = new StringBuilder("SetHybridMatchFeedback_result(");
        bool __first = true;
        if (__isset.success) {
          if(!__first) { __sb.Append(", "); }
          __first = false;
          __sb.Append("Success: ");
          __sb.Append(Success);
        }
        __sb.Append(")");
        return __sb.ToString();
      }
    }

    [Serializable]
    public partial class DeviceAuthenticated_args : TBase
    {
      /// <summary>
      /// Argument struct for DeviceAuthenticated. user is field 1 and proximityDevice is field 2,
      /// both strings.
      /// </summary>
      private string _user;
      private string _proximityDevice;

      public string User
      {
        get
        {
          return _user;
        }
        set
        {
          __isset.user = true;
          this._user = value;
        }
      }

      public string ProximityDevice
      {
        get
        {
          return _proximityDevice;
        }
        set
        {
          __isset.proximityDevice = true;
          this._proximityDevice = value;
        }
      }

      public Isset __isset;
      [Serializable]
      public struct Isset {
        public bool user;
        public bool proximityDevice;
      }

      public DeviceAuthenticated_args() {
      }

      public void Read (TProtocol iprot)
      {
        iprot.IncrementRecursionDepth();
        try
        {
          TField field;
          iprot.ReadStructBegin();
          while (true)
          {
            field = iprot.ReadFieldBegin();
            if (field.Type == TType.Stop) { 
              break;
            }
            switch (field.ID)
            {
              // Fields are matched by ID, so their order on the wire does not matter. A repeated
              // ID overwrites the earlier value.
              case 1:
                if (field.Type == TType.String) {
                  User = iprot.ReadString();
                } else { 
                  TProtocolUtil.Skip(iprot, field.Type);
                }
                break;
              case 2:
                if (field.Type == TType.String) {
                  ProximityDevice = iprot.ReadString();
                } else { 
                  TProtocolUtil.Skip(iprot, field.Type);
                }
                break;
              default: 
                TProtocolUtil.Skip(iprot, field.Type);
                break;
            }
            iprot.ReadFieldEnd();
          }
          iprot.ReadStructEnd();
        }
        finally
        {
          iprot.DecrementRecursionDepth();
        }
      }

      public void Write(TProtocol oprot) {
        oprot.IncrementRecursionDepth();
        try
        {
          TStruct struc = new TStruct("DeviceAuthenticated_args");
          oprot.WriteStructBegin(struc);
          TField field = new TField();
          // Each string is written only when it is non-null and flagged. An empty string is still
          // written.
          if (User != null && __isset.user) {
            field.Name = "user";
            field.Type = TType.String;
            field.ID = 1;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(User);
            oprot.WriteFieldEnd();
          }
          if (ProximityDevice != null && __isset.proximityDevice) {
            field.Name = "proximityDevice";
            field.Type = TType.String;
            field.ID = 2;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(ProximityDevice);
            oprot.WriteFieldEnd();
          }
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }

      public override string ToString() {
        StringBuilder __sb = new StringBuilder("DeviceAuthenticated_args(");
        bool __first = true;
        if (User != null && __isset.user) {
          if(!__first) { __sb.Append(", "); }
          __first = false;
          __sb.Append("User: ");
          __sb.Append(User);
        }
        if (ProximityDevice != null && __isset.proximityDevice) {
          if(!__first) { __sb.Append(", "); }
          __first = false;
          __sb.Append("ProximityDevice: ");
          __sb.Append(ProximityDevice);
        }
        __sb.Append(")");
        return __sb.ToString();
      }
    }

    [Serializable]
    public partial class DeviceAuthenticated_result : TBase
    {
      /// <summary>
      /// Result struct for DeviceAuthenticated. The bool return value is field 0.
      /// </summary>
      private bool _success;

      public bool Success
      {
        get
        {
          return _success;
        }
        set
        {
          __isset.success = true;
          this._success = value;
        }
      }

      public Isset __isset;
      [Serializable]
      public struct Isset {
        public bool success;
      }

      public DeviceAuthenticated_result() {
      }

      public void Read (TProtocol iprot)
      {
        iprot.IncrementRecursionDepth();
        try
        {
          TField field;
          iprot.ReadStructBegin();
          while (true)
          {
            field = iprot.ReadFieldBegin();
            if (field.Type == TType.Stop) { 
              break;
            }
            switch (field.ID)
            {
              case 0:
                if (field.Type == TType.Bool) {
                  Success = iprot.ReadBool();
                } else { 
                  // A mistyped field 0 is skipped and leaves the flag clear, which the caller
                  // reports as MissingResult.
                  TProtocolUtil.Skip(iprot, field.Type);
                }
                break;
              default: 
                TProtocolUtil.Skip(iprot, field.Type);
                break;
            }
            iprot.ReadFieldEnd();
          }
          iprot.ReadStructEnd();
        }
        finally
        {
          iprot.DecrementRecursionDepth();
        }
      }

      public void Write(TProtocol oprot) {
        oprot.IncrementRecursionDepth();
        try
        {
          TStruct struc = new TStruct("DeviceAuthenticated_result");
          oprot.WriteStructBegin(struc);
          TField field = new TField();
          if (this.__isset.success) {
            field.Name = "Success";
            field.Type = TType.Bool;
            field.ID = 0;
            oprot.WriteFieldBegin(field);
            oprot.WriteBool(Success);
            oprot.WriteFieldEnd();
          }
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }

      public override string ToString() {
        StringBuilder __sb = new StringBuilder("DeviceAuthenticated_result(");
        bool __first = true;
        if (__isset.success) {
          if(!__first) { __sb.Append(", "); }
          __first = false;
          __sb.Append("Success: ");
          __sb.Append(Success);
        }
        __sb.Append(")");
        return __sb.ToString();
      }
    }
  }
}
