using System;
using System.Collections.Generic;
using Thrift;
using Thrift.Protocol;

namespace ZenleRen.YAP.Service.RPC
{
  public partial class YAPServiceAPI {
    public partial class Client {
      /// <summary>
      /// Uses one protocol for both directions, so requests and replies travel over the same
      /// transport. Both fields then point at the same object, and Dispose reaches that one object
      /// through both of them.
      /// </summary>
      public Client(TProtocol prot) : this(prot, prot)
      {
      }

      /// <summary>
      /// The client takes ownership of both protocols: Dispose disposes them, so callers should not
      /// keep using or disposing them separately afterwards.
      /// </summary>
      public Client(TProtocol iprot, TProtocol oprot)
      {
        iprot_ = iprot;
        oprot_ = oprot;
      }

      /// <summary>
      /// Every recv_ method reads the next message from this protocol, whatever it is. A client
      /// instance therefore supports one call in flight at a time. Two threads sharing it could
      /// each read the other's reply.
      /// </summary>
      protected TProtocol iprot_;
      /// <summary>
      /// Every send_ method writes one complete message here and flushes it before returning.
      /// </summary>
      protected TProtocol oprot_;
      /// <summary>
      /// Written into the header of every outgoing call. The recv_ methods here do not compare the
      /// reply's sequence id with it, so replies are matched purely by their order on the stream.
      /// </summary>
      protected int seqid_;

      #region " IDisposable Support "
      /// <summary>
      /// Once true, later Dispose calls do nothing. This keeps the protocols from being disposed a
      /// second time through this object.
      /// </summary>
      private bool _IsDisposed;

      // IDisposable
      public void Dispose()
      {
        // The finalizer-style path (disposing == false) is not used here. Only this explicit call
        // releases the protocols.
        Dispose(true);
      }

      /// <summary>
      /// Override point for subclasses. Overrides should call this base so the protocols are still
      /// released.
      /// </summary>
      protected virtual void Dispose(bool disposing)
      {
        // Guard against repeated Dispose. Without it, a second call would dispose the protocols
        // again.
        if (!_IsDisposed)
        {
          // Managed protocol objects are touched only on the explicit Dispose path, not when
          // disposing is false.
          if (disposing)
          {
            // Each protocol is null-checked on its own, so a client built with one side null can
            // still be disposed. The cast assumes the protocol implements IDisposable.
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
        // Set even when disposing is false, so the object counts as disposed after either path.
        _IsDisposed = true;
      }
      #endregion

      /// <summary>
      /// Blocking call: the request is written and flushed, then this thread waits on iprot_ for
      /// the reply. The returned int is whatever the server put in the result's success field.
      /// Server-side YAPServiceAPIException arrives here rethrown.
      /// </summary>
      public int RegisterClient(YAPClient client)
      {
        send_RegisterClient(client);
        return recv_RegisterClient();
      }

      /// <summary>
      /// Split from the receive half so a caller can send now and read the reply later. No other
      /// call may be sent or received on this client in between, or replies will be read out of
      /// order.
      /// </summary>
      public void send_RegisterClient(YAPClient client)
      {
        // The method name in the header must match the name the server's processor dispatches on.
        // Renaming it here without changing the server breaks the call.
        oprot_.WriteMessageBegin(new TMessage("RegisterClient", TMessageType.Call, seqid_));
        RegisterClient_args args = new RegisterClient_args();
        args.Client = client;
        // The arguments struct is written between the message begin and end markers. The server
        // reads exactly this struct before it calls its handler.
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        // Without the flush, a buffered transport may hold the request. The following recv_ would
        // then wait for a reply to a call the server never received.
        oprot_.Transport.Flush();
      }

      /// <summary>
      /// Reads one reply message. It throws TApplicationException for protocol-level failures, the
      /// service exception for declared failures, and MissingResult when the reply carries neither
      /// success nor an exception.
      /// </summary>
      public int recv_RegisterClient()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        // An Exception-type reply carries a TApplicationException in place of the result struct.
        // Reading it as RegisterClient_result would misparse the stream.
        if (msg.Type == TMessageType.Exception) {
          TApplicationException x = TApplicationException.Read(iprot_);
          // The message end is consumed before throwing. This leaves the input positioned at the
          // next message, so the client can still be used after the failure.
          iprot_.ReadMessageEnd();
          throw x;
        }
        RegisterClient_result result = new RegisterClient_result();
        result.Read(iprot_);
        // Consumed before inspecting the result for the same reason: every exit from this method
        // leaves a whole message read.
        iprot_.ReadMessageEnd();
        // Success is checked before the exception field. If a reply somehow set both, the value is
        // returned and the exception ignored.
        if (result.__isset.success) {
          return result.Success;
        }
        // Rethrows the exception object the server filled in. The caller sees it as if the local
        // call had thrown it.
        if (result.__isset.ex) {
          throw result.Ex;
        }
        // Reached when the reply decoded cleanly but set no field. An example is a server whose
        // result struct for this method differs from the one compiled here.
        throw new TApplicationException(TApplicationException.ExceptionType.MissingResult, "RegisterClient failed: unknown result");
      }

      /// <summary>
      /// Same blocking send-then-receive pairing as RegisterClient, keyed by the client id.
      /// </summary>
      public bool UnregisterClient(int clientId)
      {
        send_UnregisterClient(clientId);
        return recv_UnregisterClient();
      }

      public void send_UnregisterClient(int clientId)
      {
        oprot_.WriteMessageBegin(new TMessage("UnregisterClient", TMessageType.Call, seqid_));
        UnregisterClient_args args = new UnregisterClient_args();
        args.ClientId = clientId;
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public bool recv_UnregisterClient()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception) {
          TApplicationException x = TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        UnregisterClient_result result = new UnregisterClient_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (result.__isset.success) {
          return result.Success;
        }
        if (result.__isset.ex) {
          throw result.Ex;
        }
        throw new TApplicationException(TApplicationException.ExceptionType.MissingResult, "UnregisterClient failed: unknown result");
      }

      /// <summary>
      /// The Async in the name does not make this call non-blocking: it still waits for the
      /// server's reply. The bool is only the server's answer to the request.
      /// </summary>
      public bool AsyncStartPreview(int clientId)
      {
        send_AsyncStartPreview(clientId);
        return recv_AsyncStartPreview();
      }

      public void send_AsyncStartPreview(int clientId)
      {
        oprot_.WriteMessageBegin(new TMessage("AsyncStartPreview", TMessageType.Call, seqid_));
        AsyncStartPreview_args args = new AsyncStartPreview_args();
        args.ClientId = clientId;
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public bool recv_AsyncStartPreview()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception) {
          TApplicationException x = TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        AsyncStartPreview_result result = new AsyncStartPreview_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        // Only the success field is checked for this method. A reply without it becomes
        // MissingResult rather than a service exception.
        if (result.__isset.success) {
          return result.Success;
        }
        // The message names the method so a MissingResult can be traced to the call that produced
        // it.
        throw new TApplicationException(TApplicationException.ExceptionType.MissingResult, "AsyncStartPreview failed: unknown result");
      }

      public bool StopPreview(int clientId)
      {
        send_StopPreview(clientId);
        return recv_StopPreview();
      }

      public void send_StopPreview(int clientId)
      {
        oprot_.WriteMessageBegin(new TMessage("StopPreview", TMessageType.Call, seqid_));
        StopPreview_args args = new StopPreview_args();
        args.ClientId = clientId;
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public bool recv_StopPreview()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception) {
          TApplicationException x = TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        StopPreview_result result = new StopPreview_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (result.__isset.success) {
          return result.Success;
        }
        // As with AsyncStartPreview, no service-exception field is examined here. Any reply
        // lacking success ends in this throw.
        throw new TApplicationException(TApplicationException.ExceptionType.MissingResult, "StopPreview failed: unknown result");
      }

      /// <summary>
      /// The credential is serialized into the request as part of the arguments struct, so it
      /// travels over whatever transport the protocols wrap.
      /// </summary>
      public bool AsyncLocalEnrollment(int clientId, Operation operation, Credential credential)
      {
        send_AsyncLocalEnrollment(clientId, operation, credential);
        return recv_AsyncLocalEnrollment();
      }

      /// <summary>
      /// Three arguments are set before Write. Any argument left unset is simply not assigned on
      /// the args struct before it is written.
      /// </summary>
      public void send_AsyncLocalEnrollment(int clientId, Operation operation, Credential credential)
      {
        oprot_.WriteMessageBegin(new TMessage("AsyncLocalEnrollment", TMessageType.Call, seqid_));
        AsyncLocalEnrollment_args args = new AsyncLocalEnrollment_args();
        args.ClientId = clientId;
        args.Operation = operation;
        args.Credential = credential;
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public bool recv_AsyncLocalEnrollment()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception) {
          TApplicationException x = TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        AsyncLocalEnrollment_result result = new AsyncLocalEnrollment_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (result.__isset.success) {
          return result.Success;
        }
        if (result.__isset.ex) {
          throw result.Ex;
        }
        throw new TApplicationException(TApplicationException.ExceptionType.MissingResult, "AsyncLocalEnrollment failed: unknown result");
      }

      public bool AsyncLocalMatch(int clientId, LivenessType livenessType)
      {
        send_AsyncLocalMatch(clientId, livenessType);
        return recv_AsyncLocalMatch();
      }

      public void send_AsyncLocalMatch(int clientId, LivenessType livenessType)
      {
        oprot_.WriteMessageBegin(new TMessage("AsyncLocalMatch", TMessageType.Call, seqid_));
        AsyncLocalMatch_args args = new AsyncLocalMatch_args();
        args.ClientId = clientId;
        args.LivenessType = livenessType;
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public bool recv_AsyncLocalMatch()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception) {
          TApplicationException x = TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        AsyncLocalMatch_result result = new AsyncLocalMatch_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (result.__isset.success) {
          return result.Success;
        }
        if (result.__isset.ex) {
          throw result.Ex;
        }
        throw new TApplicationException(TApplicationException.ExceptionType.MissingResult, "AsyncLocalMatch failed: unknown result");
      }

      /// <summary>
      /// Returns the list decoded from the reply. When the server sends an empty list, the result
      /// is an empty list rather than a MissingResult.
      /// </summary>
      public List<CameraInformation> GetVideoDeviceIDs()
      {
        send_GetVideoDeviceIDs();
        return recv_GetVideoDeviceIDs();
      }

      public void send_GetVideoDeviceIDs()
      {
        oprot_.WriteMessageBegin(new TMessage("GetVideoDeviceIDs", TMessageType.Call, seqid_));
        // Even with no parameters, an empty arguments struct is written. The server's processor
        // always reads one struct after the message header.
        GetVideoDeviceIDs_args args = new GetVideoDeviceIDs_args();
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public List<CameraInformation> recv_GetVideoDeviceIDs()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception) {
          TApplicationException x = TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        GetVideoDeviceIDs_result result = new GetVideoDeviceIDs_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        // The list instance comes from the decoded reply, so changes to it affect only this
        // caller's copy of the reply.
        if (result.__isset.success) {
          return result.Success;
        }
        if (result.__isset.ex) {
          throw result.Ex;
        }
        throw new TApplicationException(TApplicationException.ExceptionType.MissingResult, "GetVideoDeviceIDs failed: unknown result");
      }

      /// <summary>
      /// Blocking call with no parameters. Like every call here, it must not overlap another call
      /// on the same client.
      /// </summary>
      public List<CloudServer> GetCloudServers()
      {
        send_GetCloudServers();
        return recv_GetCloudServers();
      }

      public void send_GetCloudServers()
      {
        oprot_.WriteMessageBegin(new TMessage("GetCloudServers", TMessageType.Call, seqid_));
        GetCloudServers_args args = new GetCloudServers_args();
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public List<CloudServer> recv_GetCloudServers()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception) {
          TApplicationException x = TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        GetCloudServers_result result = new GetCloudServers_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (result.__isset.success) {
          return result.Success;
        }
        if (result.__isset.ex) {
          throw result.Ex;
        }
        throw new TApplicationException(TApplicationException.ExceptionType.MissingResult, "GetCloudServers failed: unknown result");
      }

      /// <summary>
      /// Blocking status query. Protocol failures surface as TApplicationException, not as a status
      /// value.
      /// </summary>
      public VideoDeviceStatus GetVideoDeviceStatus()
      {
        send_GetVideoDeviceStatus();
        return recv_GetVideoDeviceStatus();
      }

      public void send_GetVideoDeviceStatus()
      {
        oprot_.WriteMessageBegin(new TMessage("GetVideoDeviceStatus", TMessageType.Call, seqid_));
        GetVideoDeviceStatus_args args = new GetVideoDeviceStatus_args();
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public VideoDeviceStatus recv_GetVideoDeviceStatus()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception) {
          TApplicationException x = TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        GetVideoDeviceStatus_result result = new GetVideoDeviceStatus_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (result.__isset.success) {
          return result.Success;
        }
        if (result.__isset.ex) {
          throw result.Ex;
        }
        throw new TApplicationException(TApplicationException.ExceptionType.MissingResult, "GetVideoDeviceStatus failed: unknown result");
      }

      /// <summary>
      /// The camera entry is sent as a struct inside the arguments. The server receives its fields
      /// as they are at the moment of the call.
      /// </summary>
      public bool SetVideoDeviceID(int clientId, CameraInformation id)
      {
        send_SetVideoDeviceID(clientId, id);
        return recv_SetVideoDeviceID();
      }

      public void send_SetVideoDeviceID(int clientId, CameraInformation id)
      {
        oprot_.WriteMessageBegin(new TMessage("SetVideoDeviceID", TMessageType.Call, seqid_));
        SetVideoDeviceID_args args = new SetVideoDeviceID_args();
        args.ClientId = clientId;
        args.Id = id;
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public bool recv_SetVideoDeviceID()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception) {
          TApplicationException x = TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        SetVideoDeviceID_result result = new SetVideoDeviceID_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (result.__isset.success) {
          return result.Success;
        }
        if (result.__isset.ex) {
          throw result.Ex;
        }
        throw new TApplicationException(TApplicationException.ExceptionType.MissingResult, "SetVideoDeviceID failed: unknown result");
      }

      public bool AsyncRemoteEnrollment(int clientId, Operation operation)
      {
        send_AsyncRemoteEnrollment(clientId, operation);
        return recv_AsyncRemoteEnrollment();
      }

      public void send_AsyncRemoteEnrollment(int clientId, Operation operation)
      {
        oprot_.WriteMessageBegin(new TMessage("AsyncRemoteEnrollment", TMessageType.Call, seqid_));
        AsyncRemoteEnrollment_args args = new AsyncRemoteEnrollment_args();
        args.ClientId = clientId;
        args.Operation = operation;
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public bool recv_AsyncRemoteEnrollment()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception) {
          TApplicationException x = TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        AsyncRemoteEnrollment_result result = new AsyncRemoteEnrollment_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (result.__isset.success) {
          return result.Success;
        }
        if (result.__isset.ex) {
          throw result.Ex;
        }
        throw new TApplicationException(TApplicationException.ExceptionType.MissingResult, "AsyncRemoteEnrollment failed: unknown result");
      }

      /// <summary>
      /// Argument order on the wire is fixed by the args struct, not by this parameter list.
      /// Reordering parameters here does not change the wire layout.
      /// </summary>
      public bool AsyncRemoteMatch(int clientId, RemoteContext remoteMatchContext, LivenessType livenessType)
      {
        send_AsyncRemoteMatch(clientId, remoteMatchContext, livenessType);
        return recv_AsyncRemoteMatch();
      }

      public void send_AsyncRemoteMatch(int clientId, RemoteContext remoteMatchContext, LivenessType livenessType)
      {
        oprot_.WriteMessageBegin(new TMessage("AsyncRemoteMatch", TMessageType.Call, seqid_));
        AsyncRemoteMatch_args args = new AsyncRemoteMatch_args();
        args.ClientId = clientId;
        args.RemoteMatchContext = remoteMatchContext;
        args.LivenessType = livenessType;
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public bool recv_AsyncRemoteMatch()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception) {
          TApplicationException x = TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        AsyncRemoteMatch_result result = new AsyncRemoteMatch_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (result.__isset.success) {
          return result.Success;
        }
        if (result.__isset.ex) {
          throw result.Ex;
        }
        throw new TApplicationException(TApplicationException.ExceptionType.MissingResult, "AsyncRemoteMatch failed: unknown result");
      }

      public bool SetFaceIndicatorColor(FaceIndicatorColor color)
      {
        send_SetFaceIndicatorColor(color);
        return recv_SetFaceIndicatorColor();
      }

      public void send_SetFaceIndicatorColor(FaceIndicatorColor color)
      {
        oprot_.WriteMessageBegin(new TMessage("SetFaceIndicatorColor", TMessageType.Call, seqid_));
        SetFaceIndicatorColor_args args = new SetFaceIndicatorColor_args();
        args.Color = color;
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public bool recv_SetFaceIndicatorColor()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception) {
          TApplicationException x = TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        SetFaceIndicatorColor_result result = new SetFaceIndicatorColor_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (result.__isset.success) {
          return result.Success;
        }
        if (result.__isset.ex) {
          throw result.Ex;
        }
        throw new TApplicationException(TApplicationException.ExceptionType.MissingResult, "SetFaceIndicatorColor failed: unknown result");
      }

      public bool SetPreviewType(PreviewTypes previewType)
      {
        send_SetPreviewType(previewType);
        return recv_SetPreviewType();
      }

      public void send_SetPreviewType(PreviewTypes previewType)
      {
        oprot_.WriteMessageBegin(new TMessage("SetPreviewType", TMessageType.Call, seqid_));
        SetPreviewType_args args = new SetPreviewType_args();
        args.PreviewType = previewType;
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public bool recv_SetPreviewType()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception) {
          TApplicationException x = TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        SetPreviewType_result result = new SetPreviewType_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (result.__isset.success) {
          return result.Success;
        }
        if (result.__isset.ex) {
          throw result.Ex;
        }
        throw new TApplicationException(TApplicationException.ExceptionType.MissingResult, "SetPreviewType failed: unknown result");
      }

      /// <summary>
      /// The capitalized parameters map one-to-one onto args fields of the same names. A null
      /// string here is passed through to args unchanged.
      /// </summary>
      public bool AsyncHybridEnrollment(int clientId, Operation operation, string OAuthTransId, bool ReEnroll, string email)
      {
        send_AsyncHybridEnrollment(clientId, operation, OAuthTransId, ReEnroll, email);
        return recv_AsyncHybridEnrollment();
      }

      public void send_AsyncHybridEnrollment(int clientId, Operation operation, string OAuthTransId, bool ReEnroll, string email)
      {
        oprot_.WriteMessageBegin(new TMessage("AsyncHybridEnrollment", TMessageType.Call, seqid_));
        AsyncHybridEnrollment_args args = new AsyncHybridEnrollment_args();
        args.ClientId = clientId;
        args.Operation = operation;
        args.OAuthTransId = OAuthTransId;
        args.ReEnroll = ReEnroll;
        args.Email = email;
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public bool recv_AsyncHybridEnrollment()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception) {
          TApplicationException x = TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        AsyncHybridEnrollment_result result = new AsyncHybridEnrollment_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (result.__isset.success) {
          return result.Success;
        }
        if (result.__isset.ex) {
          throw result.Ex;
        }
        throw new TApplicationException(TApplicationException.ExceptionType.MissingResult, "AsyncHybridEnrollment failed: unknown result");
      }

      /// <summary>
      /// Same pattern as AsyncRemoteMatch, with the liveness type placed before the context in this
      /// signature.
      /// </summary>
      public bool AsyncHybridMatch(int clientId, LivenessType livenessType, RemoteContext remoteMatchContext, HybridOperation operation)
      {
        send_AsyncHybridMatch(clientId, livenessType, remoteMatchContext, operation);
        return recv_AsyncHybridMatch();
      }

      public void send_AsyncHybridMatch(int clientId, LivenessType livenessType, RemoteContext remoteMatchContext, HybridOperation operation)
      {
        oprot_.WriteMessageBegin(new TMessage("AsyncHybridMatch", TMessageType.Call, seqid_));
        AsyncHybridMatch_args args = new AsyncHybridMatch_args();
        args.ClientId = clientId;
        args.LivenessType = livenessType;
        args.RemoteMatchContext = remoteMatchContext;
        args.Operation = operation;
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public bool recv_AsyncHybridMatch()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception) {
          TApplicationException x = TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        AsyncHybridMatch_result result = new AsyncHybridMatch_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (result.__isset.success) {
          return result.Success;
        }
        if (result.__isset.ex) {
          throw result.Ex;
        }
        throw new TApplicationException(TApplicationException.ExceptionType.MissingResult, "AsyncHybridMatch failed: unknown result");
      }

      public bool AsyncAddDevice(int clientId, LivenessType livenessType, RemoteContext remoteMatchContext, string OAuthTransId)
      {
        send_AsyncAddDevice(clientId, livenessType, remoteMatchContext, OAuthTransId);
        return recv_AsyncAddDevice();
      }

      public void send_AsyncAddDevice(int clientId, LivenessType livenessType, RemoteContext remoteMatchContext, string OAuthTransId)
      {
        oprot_.WriteMessageBegin(new TMessage("AsyncAddDevice", TMessageType.Call, seqid_));
        AsyncAddDevice_args args = new AsyncAddDevice_args();
        args.ClientId = clientId;
        args.LivenessType = livenessType;
        args.RemoteMatchContext = remoteMatchContext;
        args.OAuthTransId = OAuthTransId;
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public bool recv_AsyncAddDevice()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception) {
          TApplicationException x = TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        AsyncAddDevice_result result = new AsyncAddDevice_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (result.__isset.success) {
          return result.Success;
        }
        if (result.__isset.ex) {
          throw result.Ex;
        }
        throw new TApplicationException(TApplicationException.ExceptionType.MissingResult, "AsyncAddDevice failed: unknown result");
      }

      /// <summary>
      /// The id token is carried as a plain string argument in the request.
      /// </summary>
      public bool AsyncTryMatch(int clientId, LivenessType livenessType, RemoteContext remoteMatchContext, HybridOperation operation, string idToken)
      {
        send_AsyncTryMatch(clientId, livenessType, remoteMatchContext, operation, idToken);
        return recv_AsyncTryMatch();
      }

      public void send_AsyncTryMatch(int clientId, LivenessType livenessType, RemoteContext remoteMatchContext, HybridOperation operation, string idToken)
      {
        oprot_.WriteMessageBegin(new TMessage("AsyncTryMatch", TMessageType.Call, seqid_));
        AsyncTryMatch_args args = new AsyncTryMatch_args();
        args.ClientId = clientId;
        args.LivenessType = livenessType;
        args.RemoteMatchContext = remoteMatchContext;
        args.Operation = operation;
        args.IdToken = idToken;
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public bool recv_AsyncTryMatch()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception) {
          TApplicationException x = TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        AsyncTryMatch_result result = new AsyncTryMatch_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (result.__isset.success) {
          return result.Success;
        }
        if (result.__isset.ex) {
          throw result.Ex;
        }
        throw new TApplicationException(TApplicationException.ExceptionType.MissingResult, "AsyncTryMatch failed: unknown result");
      }

      /// <summary>
      /// Returns the status code decoded from the reply. Non-success statuses come back as values,
      /// while declared failures come back as the thrown service exception.
      /// </summary>
      public FPAuthStatusCode AddFingerprintFactor(int registrationId, string email, string sid, string ngClientId, string culture, string oauthTransId)
      {
        send_AddFingerprintFactor(registrationId, email, sid, ngClientId, culture, oauthTransId);
        return recv_AddFingerprintFactor();
      }

      public void send_AddFingerprintFactor(int registrationId, string email, string sid, string ngClientId, string culture, string oauthTransId)
      {
        oprot_.WriteMessageBegin(new TMessage("AddFingerprintFactor", TMessageType.Call, seqid_));
        AddFingerprintFactor_args args = new AddFingerprintFactor_args();
        args.RegistrationId = registrationId;
        args.Email = email;
        args.Sid = sid;
        args.NgClientId = ngClientId;
        args.Culture = culture;
        args.OauthTransId = oauthTransId;
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public FPAuthStatusCode recv_AddFingerprintFactor()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception) {
          TApplicationException x = TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        AddFingerprintFactor_result result = new AddFingerprintFactor_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (result.__isset.success) {
          return result.Success;
        }
        if (result.__isset.ex) {
          throw result.Ex;
        }
        throw new TApplicationException(TApplicationException.ExceptionType.MissingResult, "AddFingerprintFactor failed: unknown result");
      }

      /// <summary>
      /// Eight arguments are sent in one struct. The reply is a response struct, which comes back
      /// as null only if the server sent it so.
      /// </summary>
      public FPAuthResponse AuthenticateFingerprint(int registrationId, string email, string sid, string ngClientId, string culture, string oauthTransId, string nonce, string version)
      {
        send_AuthenticateFingerprint(registrationId, email, sid, ngClientId, culture, oauthTransId, nonce, version);
        return recv_AuthenticateFingerprint();
      }

      public void send_AuthenticateFingerprint(int registrationId, string email, string sid, string ngClientId, string culture, string oauthTransId, string nonce, string version)
      {
        oprot_.WriteMessageBegin(new TMessage("AuthenticateFingerprint", TMessageType.Call, seqid_));
        AuthenticateFingerprint_args args = new AuthenticateFingerprint_args();
        args.RegistrationId = registrationId;
        args.Email = email;
        args.Sid = sid;
        args.NgClientId = ngClientId;
        args.Culture = culture;
        args.OauthTransId = oauthTransId;
        args.Nonce = nonce;
        args.Version = version;
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public FPAuthResponse recv_AuthenticateFingerprint()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception) {
          TApplicationException x = TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        AuthenticateFingerprint_result result = new AuthenticateFingerprint_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (result.__isset.success) {
          return result.Success;
        }
        if (result.__isset.ex) {
          throw result.Ex;
        }
        throw new TApplicationException(TApplicationException.ExceptionType.MissingResult, "AuthenticateFingerprint failed: unknown result");
      }

      /// <summary>
      /// Same pairing as the other calls. Because it waits on iprot_, a hung or closed transport
      /// blocks or throws here, so it gives no answer without a live connection.
      /// </summary>
      public InitStatus IsAlive()
      {
        send_IsAlive();
        return recv_IsAlive();
      }

      /// <summary>
      /// The empty args struct is still written so the server-side read stays aligned.
      /// </summary>
      public void send_IsAlive()
      {
        oprot_.WriteMessageBegin(new TMessage("IsAlive", TMessageType.Call, seqid_));
        IsAlive_args args = new IsAlive_args();
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }
    }

    public partial class Processor {
      /// <summary>
      /// Signature shared by every *_Process handler: the request header has already been read, and
      /// the handler finishes the message and writes the reply.
      /// </summary>
      protected delegate void ProcessFunction(int seqid, TProtocol iprot, TProtocol oprot);

      /// <summary>
      /// Runs after the message header has been consumed by the caller. It reads the arguments,
      /// calls the handler, and always writes a reply unless a non-service exception escapes.
      /// </summary>
      public void ChangePassword_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        ChangePassword_args args = new ChangePassword_args();
        // Reads exactly the arguments struct the client wrote.
        args.Read(iprot);
        // The request is fully consumed before the handler runs. The input is then positioned at
        // the next message even if the handler throws.
        iprot.ReadMessageEnd();
        ChangePassword_result result = new ChangePassword_result();
        // Only YAPServiceAPIException is turned into a reply. Any other exception leaves this
        // method before a reply is written, and the client's recv_ is left waiting or reading a
        // later message.
        try {
          result.Success = iface_.ChangePassword(args.ClientId, args.NewCredential);
        } catch (YAPServiceAPIException ex) {
          result.Ex = ex;
        }
        // The reply reuses the request's sequence id and method name, so the reply header matches
        // the call it answers.
        oprot.WriteMessageBegin(new TMessage("ChangePassword", TMessageType.Reply, seqid)); 
        result.Write(oprot);
        oprot.WriteMessageEnd();
        // Flushes so a buffered transport delivers the reply while the client is waiting on it.
        oprot.Transport.Flush();
      }

      public void ChangePasswordWName_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        ChangePasswordWName_args args = new ChangePasswordWName_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        ChangePasswordWName_result result = new ChangePasswordWName_result();
        try {
          result.Success = iface_.ChangePasswordWName(args.ClientId, args.NewPassword);
        } catch (YAPServiceAPIException ex) {
          result.Ex = ex;
        }
        oprot.WriteMessageBegin(new TMessage("ChangePasswordWName", TMessageType.Reply, seqid)); 
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// Four arguments are passed through in the order the handler expects, regardless of their
      /// order on the wire.
      /// </summary>
      public void GetRemoteUsers_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        GetRemoteUsers_args args = new GetRemoteUsers_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        GetRemoteUsers_result result = new GetRemoteUsers_result();
        try {
          result.Success = iface_.GetRemoteUsers(args.ClientId, args.ActiveUserSid, args.HasActiveUserFPEnrollments, args.Email);
        } catch (YAPServiceAPIException ex) {
          result.Ex = ex;
        }
        oprot.WriteMessageBegin(new TMessage("GetRemoteUsers", TMessageType.Reply, seqid)); 
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void CleanupOperation_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        CleanupOperation_args args = new CleanupOperation_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        CleanupOperation_result result = new CleanupOperation_result();
        try {
          result.Success = iface_.CleanupOperation(args.ClientId, args.Op);
        } catch (YAPServiceAPIException ex) {
          result.Ex = ex;
        }
        oprot.WriteMessageBegin(new TMessage("CleanupOperation", TMessageType.Reply, seqid)); 
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// Same shape as the other handlers: any YAPServiceAPIException from ReportMetric is returned
      /// in the reply, not raised on this side.
      /// </summary>
      public void ReportMetric_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        ReportMetric_args args = new ReportMetric_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        ReportMetric_result result = new ReportMetric_result();
        try {
          result.Success = iface_.ReportMetric(args.ClientId, args.EventSource, args.EventId, args.Severity, args.Json, args.Category);
        } catch (YAPServiceAPIException ex) {
          result.Ex = ex;
        }
        oprot.WriteMessageBegin(new TMessage("ReportMetric", TMessageType.Reply, seqid)); 
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void ReportLog_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        ReportLog_args args = new ReportLog_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        ReportLog_result result = new ReportLog_result();
        try {
          result.Success = iface_.ReportLog(args.ClientId, args.Data);
        } catch (YAPServiceAPIException ex) {
          result.Ex = ex;
        }
        oprot.WriteMessageBegin(new TMessage("ReportLog", TMessageType.Reply, seqid)); 
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void ReportInstrumentation_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        ReportInstrumentation_args args = new ReportInstrumentation_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        ReportInstrumentation_result result = new ReportInstrumentation_result();
        try {
          result.Success = iface_.ReportInstrumentation(args.ClientId, args.Data);
        } catch (YAPServiceAPIException ex) {
          result.Ex = ex;
        }
        oprot.WriteMessageBegin(new TMessage("ReportInstrumentation", TMessageType.Reply, seqid)); 
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void RemoteSessionSync_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        RemoteSessionSync_args args = new RemoteSessionSync_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        RemoteSessionSync_result result = new RemoteSessionSync_result();
        try {
          result.Success = iface_.RemoteSessionSync(args.ClientId, args.OAuthTransId, args.Operation, args.Email, args.Action);
        } catch (YAPServiceAPIException ex) {
          result.Ex = ex;
        }
        oprot.WriteMessageBegin(new TMessage("RemoteSessionSync", TMessageType.Reply, seqid)); 
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void RemoteUsersSync_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        RemoteUsersSync_args args = new RemoteUsersSync_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        RemoteUsersSync_result result = new RemoteUsersSync_result();
        try {
          result.Success = iface_.RemoteUsersSync(args.ClientId, args.Arguments);
        } catch (YAPServiceAPIException ex) {
          result.Ex = ex;
        }
        oprot.WriteMessageBegin(new TMessage("RemoteUsersSync", TMessageType.Reply, seqid)); 
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// The handler's return value becomes the reply's success field as is.
      /// </summary>
      public void SignPacket_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        SignPacket_args args = new SignPacket_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        SignPacket_result result = new SignPacket_result();
        try {
          result.Success = iface_.SignPacket(args.ClientId, args.InputData);
        } catch (YAPServiceAPIException ex) {
          result.Ex = ex;
        }
        oprot.WriteMessageBegin(new TMessage("SignPacket", TMessageType.Reply, seqid)); 
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void GetDeviceContext_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        GetDeviceContext_args args = new GetDeviceContext_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        GetDeviceContext_result result = new GetDeviceContext_result();
        try {
          result.Success = iface_.GetDeviceContext(args.ClientId, args.Request);
        } catch (YAPServiceAPIException ex) {
          result.Ex = ex;
        }
        oprot.WriteMessageBegin(new TMessage("GetDeviceContext", TMessageType.Reply, seqid)); 
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void SetLocalSetting_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        SetLocalSetting_args args = new SetLocalSetting_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        SetLocalSetting_result result = new SetLocalSetting_result();
        try {
          result.Success = iface_.SetLocalSetting(args.ClientId, args.Setting);
        } catch (YAPServiceAPIException ex) {
          result.Ex = ex;
        }
        oprot.WriteMessageBegin(new TMessage("SetLocalSetting", TMessageType.Reply, seqid)); 
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void GetLocalSetting_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        GetLocalSetting_args args = new GetLocalSetting_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        GetLocalSetting_result result = new GetLocalSetting_result();
        try {
          result.Success = iface_.GetLocalSetting(args.ClientId, args.SettingID);
        } catch (YAPServiceAPIException ex) {
          result.Ex = ex;
        }
        oprot.WriteMessageBegin(new TMessage("GetLocalSetting", TMessageType.Reply, seqid)); 
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// Unlike most handlers here, no client id is passed. The handler receives only the encoded
      /// value and the operation.
      /// </summary>
      public void AnonymousPairing_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        AnonymousPairing_args args = new AnonymousPairing_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        AnonymousPairing_result result = new AnonymousPairing_result();
        try {
          result.Success = iface_.AnonymousPairing(args.EncodedRat, args.Operation);
        } catch (YAPServiceAPIException ex) {
          result.Ex = ex;
        }
        oprot.WriteMessageBegin(new TMessage("AnonymousPairing", TMessageType.Reply, seqid)); 
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// The executable path comes straight from the request arguments and is handed to the handler
      /// unchanged.
      /// </summary>
      public void SecureExecute_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        SecureExecute_args args = new SecureExecute_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        SecureExecute_result result = new SecureExecute_result();
        try {
          result.Success = iface_.SecureExecute(args.ClientId, args.ExecutablePath);
        } catch (YAPServiceAPIException ex) {
          result.Ex = ex;
        }
        oprot.WriteMessageBegin(new TMessage("SecureExecute", TMessageType.Reply, seqid)); 
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// The paired-device list from the request is passed to the handler as decoded.
      /// </summary>
      public void GetNewPairedDevices_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        GetNewPairedDevices_args args = new GetNewPairedDevices_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        GetNewPairedDevices_result result = new GetNewPairedDevices_result();
        try {
          result.Success = iface_.GetNewPairedDevices(args.PairedDevices);
        } catch (YAPServiceAPIException ex) {
          result.Ex = ex;
        }
        oprot.WriteMessageBegin(new TMessage("GetNewPairedDevices", TMessageType.Reply, seqid)); 
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// Keyed by the registration id rather than a client id, like the other registration-based
      /// handlers.
      /// </summary>
      public void AddCADevice_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        AddCADevice_args args = new AddCADevice_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        AddCADevice_result result = new AddCADevice_result();
        try {
          result.Success = iface_.AddCADevice(args.RegistrationId, args.Email, args.ProximityDevice, args.NgClientId, args.Culture, args.IdToken);
        } catch (YAPServiceAPIException ex) {
          result.Ex = ex;
        }
        oprot.WriteMessageBegin(new TMessage("AddCADevice", TMessageType.Reply, seqid)); 
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void AuthenticateWithCADevice_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        AuthenticateWithCADevice_args args = new AuthenticateWithCADevice_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        AuthenticateWithCADevice_result result = new AuthenticateWithCADevice_result();
        try {
          result.Success = iface_.AuthenticateWithCADevice(args.RegistrationId, args.Email, args.NgClientId, args.Culture);
        } catch (YAPServiceAPIException ex) {
          result.Ex = ex;
        }
        oprot.WriteMessageBegin(new TMessage("AuthenticateWithCADevice", TMessageType.Reply, seqid)); 
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// Takes only the registration id. The handler's success value and any service exception are
      /// returned the same way as elsewhere.
      /// </summary>
      public void Logout_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        Logout_args args = new Logout_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        Logout_result result = new Logout_result();
        try {
          result.Success = iface_.Logout(args.RegistrationId);
        } catch (YAPServiceAPIException ex) {
          result.Ex = ex;
        }
        oprot.WriteMessageBegin(new TMessage("Logout", TMessageType.Reply, seqid)); 
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }
    }
  }
}
