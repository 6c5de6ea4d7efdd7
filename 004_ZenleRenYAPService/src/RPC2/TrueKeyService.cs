using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Thrift;
using Thrift.Protocol;

namespace ZenleRen.YAP.Service.RPC2
{
  public partial class TrueKeyService {
    /// <summary>
    /// Contract shared by the server handler and Client. Each method either returns its value or
    /// raises ServiceException, which travels back inside the reply.
    /// </summary>
    public interface Iface {
      int Register(YAPClient client);
      void Unregister(int clientId);
      string InvokeSync(int clientId, YAPComponentType componentType, string funcName, string jsonIn);
    }

    /// <summary>
    /// Blocking client: each call writes a request, flushes, then reads the next message from
    /// iprot_ as its reply. The reply's name and sequence number are not checked, so calls on one
    /// instance must not overlap.
    /// </summary>
    public class Client : IDisposable, Iface {
      /// <summary>
      /// One protocol object serves both directions.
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
      protected int seqid_;

      #region " IDisposable Support "
      private bool _IsDisposed;

      // IDisposable
      public void Dispose()
      {
        Dispose(true);
      }

      /// <summary>
      /// Disposes both protocols on the first call only; later calls do nothing because the flag is
      /// already set.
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
        _IsDisposed = true;
      }
      #endregion

      public int Register(YAPClient client)
      {
        send_Register(client);
        return recv_Register();
      }

      public void send_Register(YAPClient client)
      {
        // The message name must match a key in the server's processMap_, otherwise the reply is an
        // UnknownMethod exception.
        oprot_.WriteMessageBegin(new TMessage("Register", TMessageType.Call, seqid_));
        Register_args args = new Register_args();
        args.Client = client;
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        // Flush pushes the buffered request out; without it recv_Register could block waiting for
        // a reply to a call never sent.
        oprot_.Transport.Flush();
      }

      public int recv_Register()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        // A server-side protocol failure arrives as an Exception message. Its body is read and the
        // message closed before throwing, so the stream stays aligned for the next call.
        if (msg.Type == TMessageType.Exception) {
          TApplicationException x = TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        Register_result result = new Register_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        // Success is checked before Ex; the server writes at most one of them.
        if (result.__isset.success) {
          return result.Success;
        }
        if (result.__isset.ex) {
          throw result.Ex;
        }
        // Reached when the reply held only the stop marker, with neither a value nor an exception.
        throw new TApplicationException(TApplicationException.ExceptionType.MissingResult, "Register failed: unknown result");
      }

      public void Unregister(int clientId)
      {
        send_Unregister(clientId);
        recv_Unregister();
      }

      public void send_Unregister(int clientId)
      {
        oprot_.WriteMessageBegin(new TMessage("Unregister", TMessageType.Call, seqid_));
        Unregister_args args = new Unregister_args();
        args.ClientId = clientId;
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public void recv_Unregister()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception) {
          TApplicationException x = TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        Unregister_result result = new Unregister_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        // Unregister returns nothing, so a reply without Ex means success.
        if (result.__isset.ex) {
          throw result.Ex;
        }
        return;
      }

      public string InvokeSync(int clientId, YAPComponentType componentType, string funcName, string jsonIn)
      {
        send_InvokeSync(clientId, componentType, funcName, jsonIn);
        return recv_InvokeSync();
      }

      public void send_InvokeSync(int clientId, YAPComponentType componentType, string funcName, string jsonIn)
      {
        oprot_.WriteMessageBegin(new TMessage("InvokeSync", TMessageType.Call, seqid_));
        InvokeSync_args args = new InvokeSync_args();
        args.ClientId = clientId;
        args.ComponentType = componentType;
        args.FuncName = funcName;
        args.JsonIn = jsonIn;
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public string recv_InvokeSync()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception) {
          TApplicationException x = TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        InvokeSync_result result = new InvokeSync_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (result.__isset.success) {
          return result.Success;
        }
        if (result.__isset.ex) {
          throw result.Ex;
        }
        // Also reached when the server set Success to null, because a null string is not written
        // into the reply.
        throw new TApplicationException(TApplicationException.ExceptionType.MissingResult, "InvokeSync failed: unknown result");
      }
    }

    /// <summary>
    /// Dispatches each incoming call by message name to the handler given to the constructor.
    /// </summary>
    public class Processor : TProcessor {
      public Processor(Iface iface)
      {
        iface_ = iface;
        processMap_["Register"] = Register_Process;
        processMap_["Unregister"] = Unregister_Process;
        processMap_["InvokeSync"] = InvokeSync_Process;
      }

      protected delegate void ProcessFunction(int seqid, TProtocol iprot, TProtocol oprot);
      private Iface iface_;
      protected Dictionary<string, ProcessFunction> processMap_ = new Dictionary<string, ProcessFunction>();

      /// <summary>
      /// Handles one message. Returns false only on IOException, telling the caller the connection
      /// is gone; any other exception propagates.
      /// </summary>
      public bool Process(TProtocol iprot, TProtocol oprot)
      {
        try
        {
          TMessage msg = iprot.ReadMessageBegin();
          ProcessFunction fn;
          processMap_.TryGetValue(msg.Name, out fn);
          if (fn == null) {
            // The arguments of an unknown call are still read and discarded so the next message
            // starts at the right place.
            TProtocolUtil.Skip(iprot, TType.Struct);
            iprot.ReadMessageEnd();
            TApplicationException x = new TApplicationException (TApplicationException.ExceptionType.UnknownMethod, "Invalid method name: '" + msg.Name + "'");
            // The error reply reuses the request's name and SeqID so the client can pair it with
            // its call.
            oprot.WriteMessageBegin(new TMessage(msg.Name, TMessageType.Exception, msg.SeqID));
            x.Write(oprot);
            oprot.WriteMessageEnd();
            oprot.Transport.Flush();
            // True keeps the connection in use after an unknown method.
            return true;
          }
          fn(msg.SeqID, iprot, oprot);
        }
        catch (IOException)
        {
          return false;
        }
        return true;
      }

      public void Register_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        Register_args args = new Register_args();
        // Arguments are fully read and the message closed before the handler runs, so the input is
        // consumed even if the handler fails.
        args.Read(iprot);
        iprot.ReadMessageEnd();
        Register_result result = new Register_result();
        try {
          result.Success = iface_.Register(args.Client);
        } catch (ServiceException ex) {
          result.Ex = ex;
        }
        // The reply carries the request's seqid.
        oprot.WriteMessageBegin(new TMessage("Register", TMessageType.Reply, seqid)); 
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void Unregister_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        Unregister_args args = new Unregister_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        Unregister_result result = new Unregister_result();
        try {
          iface_.Unregister(args.ClientId);
        } catch (ServiceException ex) {
          result.Ex = ex;
        }
        oprot.WriteMessageBegin(new TMessage("Unregister", TMessageType.Reply, seqid)); 
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void InvokeSync_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        InvokeSync_args args = new InvokeSync_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        InvokeSync_result result = new InvokeSync_result();
        try {
          result.Success = iface_.InvokeSync(args.ClientId, args.ComponentType, args.FuncName, args.JsonIn);
        } catch (ServiceException ex) {
          result.Ex = ex;
        }
        oprot.WriteMessageBegin(new TMessage("InvokeSync", TMessageType.Reply, seqid)); 
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }
    }

    [Serializable]
    public partial class Register_args : TBase
    {
      /// <summary>
      /// Request body of Register; the client struct is field 1.
      /// </summary>
      private YAPClient _client;

      public YAPClient Client
      {
        get
        {
          return _client;
        }
        set
        {
          __isset.client = true;
          this._client = value;
        }
      }

      public Isset __isset;
      [Serializable]
      public struct Isset {
        public bool client;
      }

      public Register_args() {
      }

      public void Read (TProtocol iprot)
      {
        // Counts this level so a nested YAPClient read falls under the same depth limit.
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
                  // Client is assigned before its Read, so the flag is set even if the nested read
                  // then throws.
                  Client = new YAPClient();
                  Client.Read(iprot);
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
          TStruct struc = new TStruct("Register_args");
          oprot.WriteStructBegin(struc);
          TField field = new TField();
          if (Client != null && __isset.client) {
            field.Name = "client";
            field.Type = TType.Struct;
            field.ID = 1;
            oprot.WriteFieldBegin(field);
            Client.Write(oprot);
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
        StringBuilder __sb = new StringBuilder("Register_args(");
        bool __first = true;
        if (Client != null && __isset.client) {
          if(!__first) { __sb.Append(", "); }
          __first = false;
          __sb.Append("Client: ");
          __sb.Append(Client== null ? "<null>" : Client.ToString());
        }
        __sb.Append(")");
        return __sb.ToString();
      }
    }

    [Serializable]
    public partial class Register_result : TBase
    {
      /// <summary>
      /// Reply body of Register: ID 0 holds the return value and ID 1 the declared exception.
      /// </summary>
      private int _success;
      private ServiceException _ex;

      public int Success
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

      public ServiceException Ex
      {
        get
        {
          return _ex;
        }
        set
        {
          __isset.ex = true;
          this._ex = value;
        }
      }

      public Isset __isset;
      [Serializable]
      public struct Isset {
        public bool success;
        public bool ex;
      }

      public Register_result() {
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
                if (field.Type == TType.I32) {
                  Success = iprot.ReadI32();
                } else { 
                  TProtocolUtil.Skip(iprot, field.Type);
                }
                break;
              case 1:
                if (field.Type == TType.Struct) {
                  Ex = new ServiceException();
                  Ex.Read(iprot);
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
          TStruct struc = new TStruct("Register_result");
          oprot.WriteStructBegin(struc);
          TField field = new TField();
          // Success wins if both flags are set, so only the return value is sent. A flagged but
          // null Ex writes nothing, and the client then reports a missing result.
          if (this.__isset.success) {
            field.Name = "Success";
            field.Type = TType.I32;
            field.ID = 0;
            oprot.WriteFieldBegin(field);
            oprot.WriteI32(Success);
            oprot.WriteFieldEnd();
          } else if (this.__isset.ex) {
            if (Ex != null) {
              field.Name = "Ex";
              field.Type = TType.Struct;
              field.ID = 1;
              oprot.WriteFieldBegin(field);
              Ex.Write(oprot);
              oprot.WriteFieldEnd();
            }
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
        StringBuilder __sb = new StringBuilder("Register_result(");
        bool __first = true;
        if (__isset.success) {
          if(!__first) { __sb.Append(", "); }
          __first = false;
          __sb.Append("Success: ");
          __sb.Append(Success);
        }
        if (Ex != null && __isset.ex) {
          if(!__first) { __sb.Append(", "); }
          __first = false;
          __sb.Append("Ex: ");
          __sb.Append(Ex== null ? "<null>" : Ex.ToString());
        }
        __sb.Append(")");
        return __sb.ToString();
      }
    }

    [Serializable]
    public partial class Unregister_args : TBase
    {
      /// <summary>
      /// Request body of Unregister with the single ID 1.
      /// </summary>
      private int _clientId;

      public int ClientId
      {
        get
        {
          return _clientId;
        }
        set
        {
          __isset.clientId = true;
          this._clientId = value;
        }
      }

      public Isset __isset;
      [Serializable]
      public struct Isset {
        public bool clientId;
      }

      public Unregister_args() {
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
                if (field.Type == TType.I32) {
                  ClientId = iprot.ReadI32();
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
          TStruct struc = new TStruct("Unregister_args");
          oprot.WriteStructBegin(struc);
          TField field = new TField();
          // A flagged ClientId is always written, including 0.
          if (__isset.clientId) {
            field.Name = "clientId";
            field.Type = TType.I32;
            field.ID = 1;
            oprot.WriteFieldBegin(field);
            oprot.WriteI32(ClientId);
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
        StringBuilder __sb = new StringBuilder("Unregister_args(");
        bool __first = true;
        if (__isset.clientId) {
          if(!__first) { __sb.Append(", "); }
          __first = false;
          __sb.Append("ClientId: ");
          __sb.Append(ClientId);
        }
        __sb.Append(")");
        return __sb.ToString();
      }
    }

    [Serializable]
    public partial class Unregister_result : TBase
    {
      /// <summary>
      /// Reply body of Unregister. There is no value slot, so an empty struct means the call
      /// succeeded.
      /// </summary>
      private ServiceException _ex;

      public ServiceException Ex
      {
        get
        {
          return _ex;
        }
        set
        {
          __isset.ex = true;
          this._ex = value;
        }
      }

      public Isset __isset;
      [Serializable]
      public struct Isset {
        public bool ex;
      }

      public Unregister_result() {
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
                  Ex = new ServiceException();
                  Ex.Read(iprot);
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
          TStruct struc = new TStruct("Unregister_result");
          oprot.WriteStructBegin(struc);
          TField field = new TField();
          // A flagged but null Ex writes nothing, which the client reads as success.
          if (this.__isset.ex) {
            if (Ex != null) {
              field.Name = "Ex";
              field.Type = TType.Struct;
              field.ID = 1;
              oprot.WriteFieldBegin(field);
              Ex.Write(oprot);
              oprot.WriteFieldEnd();
            }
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
        StringBuilder __sb = new StringBuilder("Unregister_result(");
        bool __first = true;
        if (Ex != null && __isset.ex) {
          if(!__first) { __sb.Append(", "); }
          __first = false;
          __sb.Append("Ex: ");
          __sb.Append(Ex== null ? "<null>" : Ex.ToString());
        }
        __sb.Append(")");
        return __sb.ToString();
      }
    }

    [Serializable]
    public partial class InvokeSync_args : TBase
    {
      /// <summary>
      /// Request body of InvokeSync. FuncName and JsonIn pass through as opaque strings; nothing
      /// here parses the JSON.
      /// </summary>
      private int _clientId;
      private YAPComponentType _componentType;
      private string _funcName;
      private string _jsonIn;

      public int ClientId
      {
        get
        {
          return _clientId;
        }
        set
        {
          __isset.clientId = true;
          this._clientId = value;
        }
      }

      public YAPComponentType ComponentType
      {
        get
        {
          return _componentType;
        }
        set
        {
          __isset.componentType = true;
          this._componentType = value;
        }
      }

      public string FuncName
      {
        get
        {
          return _funcName;
        }
        set
        {
          __isset.funcName = true;
          this._funcName = value;
        }
      }

      public string JsonIn
      {
        get
        {
          return _jsonIn;
        }
        set
        {
          __isset.jsonIn = true;
          this._jsonIn = value;
        }
      }

      public Isset __isset;
      [Serializable]
      public struct Isset {
        public bool clientId;
        public bool componentType;
        public bool funcName;
        public bool jsonIn;
      }

      public InvokeSync_args() {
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
                if (field.Type == TType.I32) {
                  ClientId = iprot.ReadI32();
                } else { 
                  TProtocolUtil.Skip(iprot, field.Type);
                }
                break;
              case 2:
                if (field.Type == TType.I32) {
                  // Cast without a range check, so undefined enum values reach the handler as
                  // their raw number.
                  ComponentType = (YAPComponentType)iprot.ReadI32();
                } else { 
                  TProtocolUtil.Skip(iprot, field.Type);
                }
                break;
              case 3:
                if (field.Type == TType.String) {
                  FuncName = iprot.ReadString();
                } else { 
                  TProtocolUtil.Skip(iprot, field.Type);
                }
                break;
              case 4:
                if (field.Type == TType.String) {
                  JsonIn = iprot.ReadString();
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
          TStruct struc = new TStruct("InvokeSync_args");
          oprot.WriteStructBegin(struc);
          TField field = new TField();
          if (__isset.clientId) {
            field.Name = "clientId";
            field.Type = TType.I32;
            field.ID = 1;
            oprot.WriteFieldBegin(field);
            oprot.WriteI32(ClientId);
            oprot.WriteFieldEnd();
          }
          if (__isset.componentType) {
            field.Name = "componentType";
            field.Type = TType.I32;
            field.ID = 2;
            oprot.WriteFieldBegin(field);
            oprot.WriteI32((int)ComponentType);
            oprot.WriteFieldEnd();
          }
          if (FuncName != null && __isset.funcName) {
            field.Name = "funcName";
            field.Type = TType.String;
            field.ID = 3;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(FuncName);
            oprot.WriteFieldEnd();
          }
          // A null JsonIn is omitted, so the handler receives null and the flag stays false.
          if (JsonIn != null && __isset.jsonIn) {
            field.Name = "jsonIn";
            field.Type = TType.String;
            field.ID = 4;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(JsonIn);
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
        StringBuilder __sb = new StringBuilder("InvokeSync_args(");
        bool __first = true;
        if (__isset.clientId) {
          if(!__first) { __sb.Append(", "); }
          __first = false;
          __sb.Append("ClientId: ");
          __sb.Append(ClientId);
        }
        if (__isset.componentType) {
          if(!__first) { __sb.Append(", "); }
          __first = false;
          __sb.Append("ComponentType: ");
          __sb.Append(ComponentType);
        }
        if (FuncName != null && __isset.funcName) {
          if(!__first) { __sb.Append(", "); }
          __first = false;
          __sb.Append("FuncName: ");
          __sb.Append(FuncName);
        }
        if (JsonIn != null && __isset.jsonIn) {
          if(!__first) { __sb.Append(", "); }
          __first = false;
          __sb.Append("JsonIn: ");
          __sb.Append(JsonIn);
        }
        __sb.Append(")");
        return __sb.ToString();
      }
    }

    [Serializable]
    public partial class InvokeSync_result : TBase
    {
      /// <summary>
      /// Reply body of InvokeSync: ID 0 holds the returned string and ID 1 the declared exception.
      /// </summary>
      private string _success;
      private ServiceException _ex;

      public string Success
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

      public ServiceException Ex
      {
        get
        {
          return _ex;
        }
        set
        {
          __isset.ex = true;
          this._ex = value;
        }
      }

      public Isset __isset;
      [Serializable]
      public struct Isset {
        public bool success;
        public bool ex;
      }

      public InvokeSync_result() {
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
                if (field.Type == TType.String) {
                  Success = iprot.ReadString();
                } else { 
                  TProtocolUtil.Skip(iprot, field.Type);
                }
                break;
              case 1:
                if (field.Type == TType.Struct) {
                  Ex = new ServiceException();
                  Ex.Read(iprot);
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
          TStruct struc = new TStruct("InvokeSync_result");
          oprot.WriteStructBegin(struc);
          TField field = new TField();
          // A flagged but null Success writes neither field, even if Ex is also set, and the
          // client then throws MissingResult.
          if (this.__isset.success) {
            if (Success != null) {
              field.Name = "Success";
              field.Type = TType.String;
              field.ID = 0;
              oprot.WriteFieldBegin(field);
              oprot.WriteString(Success);
              oprot.WriteFieldEnd();
            }
          } else if (this.__isset.ex) {
            if (Ex != null) {
              field.Name = "Ex";
              field.Type = TType.Struct;
              field.ID = 1;
              oprot.WriteFieldBegin(field);
              Ex.Write(oprot);
              oprot.WriteFieldEnd();
            }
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
        StringBuilder __sb = new StringBuilder("InvokeSync_result(");
        bool __first = true;
        // Success and Ex are listed independently here, so both can appear even though Write sends
        // only one.
        if (Success != null && __isset.success) {
          if(!__first) { __sb.Append(", "); }
          __first = false;
          __sb.Append("Success: ");
          __sb.Append(Success);
        }
        if (Ex != null && __isset.ex) {
          if(!__first) { __sb.Append(", "); }
          __first = false;
          __sb.Append("Ex: ");
          __sb.Append(Ex== null ? "<null>" : Ex.ToString());
        }
        __sb.Append(")");
        return __sb.ToString();
      }
    }
  }
}
