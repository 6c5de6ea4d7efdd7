/*
 * Carries remote procedure calls for the YAP service over Thrift protocols, on both the calling
 * and the serving side. On the calling side, Client calls are blocking round trips. A send_ method
 * writes a Call message tagged with seqid_ and flushes it. The matching recv_ method then reads
 * the reply and does one of three things: returns the result, throws the declared service
 * exception, or throws a TApplicationException. On the serving side, the Processor reads one
 * message header at a time and looks up a handler by method name in processMap_. That handler
 * decodes the arguments, calls the Iface implementation and writes a Reply that carries the
 * caller's sequence id.
 */
namespace ZenleRen.YAP.Service.RPC {
  using System;
  using System.Collections.Generic;
  using System.IO;
  using Thrift;
  using Thrift.Collections;
  using Thrift.Protocol;
  using Thrift.Transport;

  public partial class YAPServiceAPI {

    public partial class Client : IDisposable, YAPServiceAPI.Iface {
      /// <summary>
      /// Decodes the reply to an AuthenticateWithCADevice call; the request must already have been
      /// written on oprot_. The success field is checked before the declared exception, so if both
      /// were set the value would be returned.
      /// </summary>
      public CAAuthResponse recv_AuthenticateWithCADevice() 
      {
        // The header tells whether the server answered with a normal Reply or with a
        // protocol-level Exception, such as the unknown-method reply that Processor.Process
        // writes.
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception) {
          TApplicationException x = TApplicationException.Read(iprot_);
          // The message is closed before throwing so the input protocol is left positioned after
          // this reply.
          iprot_.ReadMessageEnd();
          throw x;
        }
        AuthenticateWithCADevice_result result = new AuthenticateWithCADevice_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        // The __isset flags record which result fields were actually present on the wire. A
        // default Success value alone cannot tell an absent field from a real default value.
        if (result.__isset.success) {
          return result.Success;
        }
        if (result.__isset.ex) {
          throw result.Ex;
        }
        // Reached when the reply carried neither a value nor the declared exception; this is
        // reported as MissingResult.
        throw new TApplicationException(TApplicationException.ExceptionType.MissingResult, "AuthenticateWithCADevice failed: unknown result");
      }

      /// <summary>
      /// Blocking round trip: the request for registrationId is written and flushed, then the
      /// thread waits on iprot_ for the reply. recv_Logout does not compare sequence ids, so the
      /// next message read is taken as this call's answer.
      /// </summary>
      public bool Logout(int registrationId)
      {
        send_Logout(registrationId);
        return recv_Logout();
      }

      public void send_Logout(int registrationId)
      {
        // seqid_ goes out as the message sequence id, and the serving handlers echo it back in
        // their Reply header.
        oprot_.WriteMessageBegin(new TMessage("Logout", TMessageType.Call, seqid_));
        Logout_args args = new Logout_args();
        args.RegistrationId = registrationId;
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        // Flush pushes the buffered request onto the transport. Without it, a buffering transport
        // could hold the bytes and recv_Logout would wait for a reply to a request never sent.
        oprot_.Transport.Flush();
      }

      public bool recv_Logout() 
      {
        // Same decoding steps as recv_AuthenticateWithCADevice, applied to the Logout reply.
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception) {
          TApplicationException x = TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        Logout_result result = new Logout_result();
        result.Read(iprot_);
        // The message is closed before the flags are inspected, so the stream is ready for the
        // next reply whichever branch follows.
        iprot_.ReadMessageEnd();
        // A false result still has its flag set and is returned as false, not treated as missing.
        if (result.__isset.success) {
          return result.Success;
        }
        if (result.__isset.ex) {
          throw result.Ex;
        }
        throw new TApplicationException(TApplicationException.ExceptionType.MissingResult, "Logout failed: unknown result");
      }
    }
    public partial class Processor : TProcessor {
      /// <summary>
      /// Service implementation that every handler forwards its decoded arguments to and whose
      /// results or declared exceptions it writes back.
      /// </summary>
      private Iface iface_;
      /// <summary>
      /// Keys are the method names carried in incoming message headers. The default dictionary
      /// comparer is ordinal and case-sensitive, so a name must match exactly, letter case
      /// included.
      /// </summary>
      protected Dictionary<string, ProcessFunction> processMap_ = new Dictionary<string, ProcessFunction>();

      /// <summary>
      /// Each entry binds a wire method name to its handler. Indexer assignment overwrites, so
      /// registering a name twice would keep only the later handler.
      /// </summary>
      public Processor(Iface iface)
      {
        iface_ = iface;
        processMap_["RegisterClient"] = RegisterClient_Process;
        processMap_["UnregisterClient"] = UnregisterClient_Process;
        processMap_["AsyncStartPreview"] = AsyncStartPreview_Process;
        processMap_["StopPreview"] = StopPreview_Process;
        processMap_["AsyncLocalEnrollment"] = AsyncLocalEnrollment_Process;
        processMap_["AsyncLocalMatch"] = AsyncLocalMatch_Process;
        processMap_["GetVideoDeviceIDs"] = GetVideoDeviceIDs_Process;
        processMap_["GetCloudServers"] = GetCloudServers_Process;
        processMap_["GetVideoDeviceStatus"] = GetVideoDeviceStatus_Process;
        processMap_["SetVideoDeviceID"] = SetVideoDeviceID_Process;
        processMap_["AsyncRemoteEnrollment"] = AsyncRemoteEnrollment_Process;
        processMap_["AsyncRemoteMatch"] = AsyncRemoteMatch_Process;
        processMap_["SetFaceIndicatorColor"] = SetFaceIndicatorColor_Process;
        processMap_["SetPreviewType"] = SetPreviewType_Process;
        processMap_["AsyncHybridEnrollment"] = AsyncHybridEnrollment_Process;
        processMap_["AsyncHybridMatch"] = AsyncHybridMatch_Process;
        processMap_["AsyncAddDevice"] = AsyncAddDevice_Process;
        processMap_["AsyncTryMatch"] = AsyncTryMatch_Process;
        processMap_["AddFingerprintFactor"] = AddFingerprintFactor_Process;
        processMap_["AuthenticateFingerprint"] = AuthenticateFingerprint_Process;
        processMap_["IsAlive"] = IsAlive_Process;
        processMap_["RetryOperations"] = RetryOperations_Process;
        processMap_["GetYAPServiceStatus"] = GetYAPServiceStatus_Process;
        processMap_["GetYAPServiceInfo"] = GetYAPServiceInfo_Process;
        processMap_["AsyncGetWindowsUsers"] = AsyncGetWindowsUsers_Process;
        processMap_["ChangePassword"] = ChangePassword_Process;
        processMap_["ChangePasswordWName"] = ChangePasswordWName_Process;
        processMap_["GetRemoteUsers"] = GetRemoteUsers_Process;
        processMap_["CleanupOperation"] = CleanupOperation_Process;
        processMap_["ReportMetric"] = ReportMetric_Process;
        processMap_["ReportLog"] = ReportLog_Process;
        processMap_["ReportInstrumentation"] = ReportInstrumentation_Process;
        processMap_["RemoteSessionSync"] = RemoteSessionSync_Process;
        processMap_["RemoteUsersSync"] = RemoteUsersSync_Process;
        processMap_["SignPacket"] = SignPacket_Process;
        processMap_["GetDeviceContext"] = GetDeviceContext_Process;
        processMap_["SetLocalSetting"] = SetLocalSetting_Process;
        processMap_["GetLocalSetting"] = GetLocalSetting_Process;
        processMap_["AnonymousPairing"] = AnonymousPairing_Process;
        processMap_["SecureExecute"] = SecureExecute_Process;
        processMap_["GetNewPairedDevices"] = GetNewPairedDevices_Process;
        processMap_["AddCADevice"] = AddCADevice_Process;
        processMap_["AuthenticateWithCADevice"] = AuthenticateWithCADevice_Process;
        processMap_["Logout"] = Logout_Process;
      }

      /// <summary>
      /// Handles exactly one request message per call. It returns true after a reply has been
      /// written, including the reply to an unknown method. It returns false when an IOException
      /// occurs, which a serving loop can take as the connection ending. Other exception types are
      /// not caught here and leave this method.
      /// </summary>
      public bool Process(TProtocol iprot, TProtocol oprot)
      {
        try
        {
          TMessage msg = iprot.ReadMessageBegin();
          ProcessFunction fn;
          // TryGetValue leaves fn null when the name is not registered, and the next branch
          // handles that case.
          processMap_.TryGetValue(msg.Name, out fn);

          if (fn == null)
          {
            // The unread argument struct is skipped so the input is positioned at the next
            // message. An UnknownMethod exception is then sent back under the caller's sequence
            // id. For example, a header named Foo produces the text Invalid method name: 'Foo'.
            TProtocolUtil.Skip(iprot, TType.Struct);
            iprot.ReadMessageEnd();
            TApplicationException x = new TApplicationException (TApplicationException.ExceptionType.UnknownMethod, "Invalid method name: '"+msg.Name+"'");
            oprot.WriteMessageBegin(new TMessage(msg.Name, TMessageType.Exception, msg.SeqID));
            x.Write(oprot);
            oprot.WriteMessageEnd();
            oprot.Transport.Flush();
            return true;
          }

          // The handler reads the rest of the message, including its end, and writes and flushes
          // the whole reply itself.
          fn(msg.SeqID, iprot, oprot);

        }
        catch (IOException)
        {
          return false;
        }

        return true;
      }

      /// <summary>
      /// Pattern shared by most handlers: read the args, finish the input message, call the
      /// service, then write a Reply. A YAPServiceAPIException from the service is stored in
      /// result.Ex and reaches the client as the declared exception, which the client's recv_
      /// method rethrows. Other exception types are not caught.
      /// </summary>
      public void RegisterClient_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        RegisterClient_args args = new RegisterClient_args();
        args.Read(iprot);
        // The request is consumed completely before the service runs, so the reply below is
        // written only after the whole request has been read.
        iprot.ReadMessageEnd();
        RegisterClient_result result = new RegisterClient_result();
        try {
          result.Success = iface_.RegisterClient(args.Client);
        } catch (YAPServiceAPIException ex) {
          result.Ex = ex;
        }
        // The reply reuses the incoming seqid so the client can pair it with its request.
        oprot.WriteMessageBegin(new TMessage("RegisterClient", TMessageType.Reply, seqid)); 
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// Same flow as RegisterClient_Process, keyed by the client id read from the arguments.
      /// </summary>
      public void UnregisterClient_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        UnregisterClient_args args = new UnregisterClient_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        UnregisterClient_result result = new UnregisterClient_result();
        try {
          result.Success = iface_.UnregisterClient(args.ClientId);
        } catch (YAPServiceAPIException ex) {
          result.Ex = ex;
        }
        oprot.WriteMessageBegin(new TMessage("UnregisterClient", TMessageType.Reply, seqid)); 
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// This handler has no catch around the service call. Any exception from AsyncStartPreview,
      /// the declared one included, propagates out through Process, and no reply is written for
      /// this seqid.
      /// </summary>
      public void AsyncStartPreview_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        AsyncStartPreview_args args = new AsyncStartPreview_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        AsyncStartPreview_result result = new AsyncStartPreview_result();
        result.Success = iface_.AsyncStartPreview(args.ClientId);
        oprot.WriteMessageBegin(new TMessage("AsyncStartPreview", TMessageType.Reply, seqid)); 
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// As in AsyncStartPreview_Process, nothing is caught here, so only a normal return from
      /// StopPreview produces a Reply.
      /// </summary>
      public void StopPreview_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        StopPreview_args args = new StopPreview_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        StopPreview_result result = new StopPreview_result();
        result.Success = iface_.StopPreview(args.ClientId);
        oprot.WriteMessageBegin(new TMessage("StopPreview", TMessageType.Reply, seqid)); 
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void AsyncLocalEnrollment_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        AsyncLocalEnrollment_args args = new AsyncLocalEnrollment_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        AsyncLocalEnrollment_result result = new AsyncLocalEnrollment_result();
        try {
          // Arguments go to the service in the order ClientId, Operation, Credential. Fields
          // absent from the wire keep their struct defaults when passed on.
          result.Success = iface_.AsyncLocalEnrollment(args.ClientId, args.Operation, args.Credential);
        } catch (YAPServiceAPIException ex) {
          result.Ex = ex;
        }
        oprot.WriteMessageBegin(new TMessage("AsyncLocalEnrollment", TMessageType.Reply, seqid)); 
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void AsyncLocalMatch_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        AsyncLocalMatch_args args = new AsyncLocalMatch_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        AsyncLocalMatch_result result = new AsyncLocalMatch_result();
        try {
          result.Success = iface_.AsyncLocalMatch(args.ClientId, args.LivenessType);
        } catch (YAPServiceAPIException ex) {
          result.Ex = ex;
        }
        oprot.WriteMessageBegin(new TMessage("AsyncLocalMatch", TMessageType.Reply, seqid)); 
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// Takes no arguments, but the empty args struct is still read so its end marker is consumed
      /// before the message end.
      /// </summary>
      public void GetVideoDeviceIDs_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        GetVideoDeviceIDs_args args = new GetVideoDeviceIDs_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        GetVideoDeviceIDs_result result = new GetVideoDeviceIDs_result();
        try {
          result.Success = iface_.GetVideoDeviceIDs();
        } catch (YAPServiceAPIException ex) {
          result.Ex = ex;
        }
        oprot.WriteMessageBegin(new TMessage("GetVideoDeviceIDs", TMessageType.Reply, seqid)); 
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void GetCloudServers_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        GetCloudServers_args args = new GetCloudServers_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        GetCloudServers_result result = new GetCloudServers_result();
        try {
          result.Success = iface_.GetCloudServers();
        } catch (YAPServiceAPIException ex) {
          result.Ex = ex;
        }
        oprot.WriteMessageBegin(new TMessage("GetCloudServers", TMessageType.Reply, seqid)); 
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void GetVideoDeviceStatus_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        GetVideoDeviceStatus_args args = new GetVideoDeviceStatus_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        GetVideoDeviceStatus_result result = new GetVideoDeviceStatus_result();
        try {
          result.Success = iface_.GetVideoDeviceStatus();
        } catch (YAPServiceAPIException ex) {
          result.Ex = ex;
        }
        oprot.WriteMessageBegin(new TMessage("GetVideoDeviceStatus", TMessageType.Reply, seqid)); 
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void SetVideoDeviceID_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        SetVideoDeviceID_args args = new SetVideoDeviceID_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        SetVideoDeviceID_result result = new SetVideoDeviceID_result();
        try {
          result.Success = iface_.SetVideoDeviceID(args.ClientId, args.Id);
        } catch (YAPServiceAPIException ex) {
          result.Ex = ex;
        }
        oprot.WriteMessageBegin(new TMessage("SetVideoDeviceID", TMessageType.Reply, seqid)); 
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void AsyncRemoteEnrollment_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        AsyncRemoteEnrollment_args args = new AsyncRemoteEnrollment_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        AsyncRemoteEnrollment_result result = new AsyncRemoteEnrollment_result();
        try {
          result.Success = iface_.AsyncRemoteEnrollment(args.ClientId, args.Operation);
        } catch (YAPServiceAPIException ex) {
          result.Ex = ex;
        }
        oprot.WriteMessageBegin(new TMessage("AsyncRemoteEnrollment", TMessageType.Reply, seqid)); 
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void AsyncRemoteMatch_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        AsyncRemoteMatch_args args = new AsyncRemoteMatch_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        AsyncRemoteMatch_result result = new AsyncRemoteMatch_result();
        try {
          // RemoteMatchContext is passed before LivenessType here, the reverse of the order used
          // by AsyncHybridMatch_Process and AsyncAddDevice_Process.
          result.Success = iface_.AsyncRemoteMatch(args.ClientId, args.RemoteMatchContext, args.LivenessType);
        } catch (YAPServiceAPIException ex) {
          result.Ex = ex;
        }
        oprot.WriteMessageBegin(new TMessage("AsyncRemoteMatch", TMessageType.Reply, seqid)); 
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void SetFaceIndicatorColor_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        SetFaceIndicatorColor_args args = new SetFaceIndicatorColor_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        SetFaceIndicatorColor_result result = new SetFaceIndicatorColor_result();
        try {
          result.Success = iface_.SetFaceIndicatorColor(args.Color);
        } catch (YAPServiceAPIException ex) {
          result.Ex = ex;
        }
        oprot.WriteMessageBegin(new TMessage("SetFaceIndicatorColor", TMessageType.Reply, seqid)); 
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void SetPreviewType_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        SetPreviewType_args args = new SetPreviewType_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        SetPreviewType_result result = new SetPreviewType_result();
        try {
          result.Success = iface_.SetPreviewType(args.PreviewType);
        } catch (YAPServiceAPIException ex) {
          result.Ex = ex;
        }
        oprot.WriteMessageBegin(new TMessage("SetPreviewType", TMessageType.Reply, seqid)); 
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void AsyncHybridEnrollment_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        AsyncHybridEnrollment_args args = new AsyncHybridEnrollment_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        AsyncHybridEnrollment_result result = new AsyncHybridEnrollment_result();
        try {
          // Forwards five decoded fields positionally to the service, with ReEnroll and Email
          // following OAuthTransId.
          result.Success = iface_.AsyncHybridEnrollment(args.ClientId, args.Operation, args.OAuthTransId, args.ReEnroll, args.Email);
        } catch (YAPServiceAPIException ex) {
          result.Ex = ex;
        }
        oprot.WriteMessageBegin(new TMessage("AsyncHybridEnrollment", TMessageType.Reply, seqid)); 
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void AsyncHybridMatch_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        AsyncHybridMatch_args args = new AsyncHybridMatch_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        AsyncHybridMatch_result result = new AsyncHybridMatch_result();
        try {
          // LivenessType comes before RemoteMatchContext and Operation is last. Each handler's
          // argument order follows its own Iface method, not a shared layout.
          result.Success = iface_.AsyncHybridMatch(args.ClientId, args.LivenessType, args.RemoteMatchContext, args.Operation);
        } catch (YAPServiceAPIException ex) {
          result.Ex = ex;
        }
        oprot.WriteMessageBegin(new TMessage("AsyncHybridMatch", TMessageType.Reply, seqid)); 
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void AsyncAddDevice_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        AsyncAddDevice_args args = new AsyncAddDevice_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        AsyncAddDevice_result result = new AsyncAddDevice_result();
        try {
          // Same leading three arguments as AsyncHybridMatch_Process, but the fourth is the OAuth
          // transaction id rather than an operation.
          result.Success = iface_.AsyncAddDevice(args.ClientId, args.LivenessType, args.RemoteMatchContext, args.OAuthTransId);
        } catch (YAPServiceAPIException ex) {
          result.Ex = ex;
        }
        oprot.WriteMessageBegin(new TMessage("AsyncAddDevice", TMessageType.Reply, seqid)); 
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void AsyncTryMatch_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        AsyncTryMatch_args args = new AsyncTryMatch_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        AsyncTryMatch_result result = new AsyncTryMatch_result();
        try {
          // Extends the AsyncHybridMatch_Process argument list with IdToken as a fifth value.
          result.Success = iface_.AsyncTryMatch(args.ClientId, args.LivenessType, args.RemoteMatchContext, args.Operation, args.IdToken);
        } catch (YAPServiceAPIException ex) {
          result.Ex = ex;
        }
        oprot.WriteMessageBegin(new TMessage("AsyncTryMatch", TMessageType.Reply, seqid)); 
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void AddFingerprintFactor_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        AddFingerprintFactor_args args = new AddFingerprintFactor_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        AddFingerprintFactor_result result = new AddFingerprintFactor_result();
        try {
          // Fields are forwarded in the order registration id, email, sid, NgClientId, culture,
          // OauthTransId.
          result.Success = iface_.AddFingerprintFactor(args.RegistrationId, args.Email, args.Sid, args.NgClientId, args.Culture, args.OauthTransId);
        } catch (YAPServiceAPIException ex) {
          result.Ex = ex;
        }
        oprot.WriteMessageBegin(new TMessage("AddFingerprintFactor", TMessageType.Reply, seqid)); 
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void AuthenticateFingerprint_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        AuthenticateFingerprint_args args = new AuthenticateFingerprint_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        AuthenticateFingerprint_result result = new AuthenticateFingerprint_result();
        try {
          // Passes the same six fields as AddFingerprintFactor_Process, in the same order, plus
          // Nonce and Version at the end.
          result.Success = iface_.AuthenticateFingerprint(args.RegistrationId, args.Email, args.Sid, args.NgClientId, args.Culture, args.OauthTransId, args.Nonce, args.Version);
        } catch (YAPServiceAPIException ex) {
          result.Ex = ex;
        }
        oprot.WriteMessageBegin(new TMessage("AuthenticateFingerprint", TMessageType.Reply, seqid)); 
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// A liveness probe that still goes through the full read, call and reply cycle. A successful
      /// reply shows that the processor and the service are both answering on this connection.
      /// </summary>
      public void IsAlive_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        IsAlive_args args = new IsAlive_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        IsAlive_result result = new IsAlive_result();
        try {
          result.Success = iface_.IsAlive();
        } catch (YAPServiceAPIException ex) {
          result.Ex = ex;
        }
        oprot.WriteMessageBegin(new TMessage("IsAlive", TMessageType.Reply, seqid)); 
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void RetryOperations_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        RetryOperations_args args = new RetryOperations_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        RetryOperations_result result = new RetryOperations_result();
        try {
          // The client id and the OpManager value decoded from the wire are handed to the service
          // unchanged.
          result.Success = iface_.RetryOperations(args.ClientId, args.OpManager);
        } catch (YAPServiceAPIException ex) {
          result.Ex = ex;
        }
        oprot.WriteMessageBegin(new TMessage("RetryOperations", TMessageType.Reply, seqid)); 
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void GetYAPServiceStatus_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        GetYAPServiceStatus_args args = new GetYAPServiceStatus_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        GetYAPServiceStatus_result result = new GetYAPServiceStatus_result();
        try {
          result.Success = iface_.GetYAPServiceStatus();
        } catch (YAPServiceAPIException ex) {
          result.Ex = ex;
        }
        oprot.WriteMessageBegin(new TMessage("GetYAPServiceStatus", TMessageType.Reply, seqid)); 
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// Parameterless like GetYAPServiceStatus_Process. A YAPServiceAPIException from the service
      /// still yields a Reply, carrying Ex instead of Success.
      /// </summary>
      public void GetYAPServiceInfo_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        GetYAPServiceInfo_args args = new GetYAPServiceInfo_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        GetYAPServiceInfo_result result = new GetYAPServiceInfo_result();
        try {
          result.Success = iface_.GetYAPServiceInfo();
        } catch (YAPServiceAPIException ex) {
          result.Ex = ex;
        }
        oprot.WriteMessageBegin(new TMessage("GetYAPServiceInfo", TMessageType.Reply, seqid)); 
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void AsyncGetWindowsUsers_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        AsyncGetWindowsUsers_args args = new AsyncGetWindowsUsers_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        AsyncGetWindowsUsers_result result = new AsyncGetWindowsUsers_result();
        try {
          // Forwards only the client id. The reply is written as soon as the service call returns,
          // with whatever result value it produced.
          result.Success = iface_.AsyncGetWindowsUsers(args.ClientId);
        } catch (YAPServiceAPIException ex) {
          result.Ex = ex;
        }
        oprot.WriteMessageBegin(new TMessage("AsyncGetWindowsUsers", TMessageType.Reply, seqid)); 
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

    }

  }
}
