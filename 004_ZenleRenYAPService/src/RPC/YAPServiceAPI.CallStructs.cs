using System;
using System.Collections.Generic;
using System.Text;
using Thrift.Protocol;

namespace ZenleRen.YAP.Service.RPC
{
  public partial class YAPServiceAPI {
    [Serializable]
    public partial class RegisterClient_args : TBase
    {
      /// <summary>
      /// Argument struct for RegisterClient. Its one field is the YAPClient to register, sent as
      /// Struct field 1.
      /// </summary>
      private YAPClient _client;

      public YAPClient Client
      {
        get
        {
          return _client;
        }
        // Assigning the property raises __isset.client even when the value is null. Write still
        // omits a null client because it checks both.
        set
        {
          __isset.client = true;
          this._client = value;
        }
      }

      /// <summary>
      /// Public flag struct. Clearing __isset.client directly keeps the value but stops Write and
      /// ToString from emitting it.
      /// </summary>
      public Isset __isset;
      [Serializable]
      public struct Isset {
        public bool client;
      }

      public RegisterClient_args() {
      }

      /// <summary>
      /// Parses fields until Stop. Field 1 with wire type Struct becomes the client. Any other ID,
      /// or field 1 with another type, is skipped, so unknown fields from a newer peer do not fail
      /// the read.
      /// </summary>
      public void Read (TProtocol iprot)
      {
        // Raises the protocol's nesting counter before anything is read. YAPClient.Read nests one
        // level deeper, so deeply nested input reaches the protocol's depth limit instead of
        // recursing without bound.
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
                  // A fresh YAPClient is built for every occurrence of field 1. A repeated field
                  // therefore replaces the earlier value rather than merging into it.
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
            // Required after every field, skipped or not, to keep field framing balanced on
            // protocols that track it.
            iprot.ReadFieldEnd();
          }
          iprot.ReadStructEnd();
        }
        finally
        {
          // In finally so the counter drops even when parsing throws. Otherwise each failed read
          // would leave the protocol one level deeper.
          iprot.DecrementRecursionDepth();
        }
      }

      /// <summary>
      /// Emits the client as field 1 when it is flagged and non-null, then Stop. With no client,
      /// the struct is just the Stop marker.
      /// </summary>
      public void Write(TProtocol oprot) {
        oprot.IncrementRecursionDepth();
        try
        {
          TStruct struc = new TStruct("RegisterClient_args");
          oprot.WriteStructBegin(struc);
          // One TField is reused and fully overwritten before each WriteFieldBegin.
          TField field = new TField();
          if (Client != null && __isset.client) {
            field.Name = "client";
            field.Type = TType.Struct;
            field.ID = 1;
            oprot.WriteFieldBegin(field);
            // The nested struct writes its own begin marker, fields and Stop inside field 1.
            Client.Write(oprot);
            oprot.WriteFieldEnd();
          }
          // The Stop marker ends the reader's loop. Without it the reader would keep consuming the
          // following bytes as fields.
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }

      /// <summary>
      /// Prints "RegisterClient_args()" when no client is set. Otherwise it prints
      /// "RegisterClient_args(Client: …)" using YAPClient.ToString.
      /// </summary>
      public override string ToString() {
        StringBuilder __sb = new StringBuilder("RegisterClient_args(");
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
    public partial class RegisterClient_result : TBase
    {
      /// <summary>
      /// Result of RegisterClient: the int return value as field 0 and a YAPServiceAPIException as
      /// field 1. Field 0 is the reply slot, separate from argument IDs, which start at 1.
      /// </summary>
      private int _success;
      private YAPServiceAPIException _ex;

      /// <summary>
      /// Setting Success raises its flag, so a return of 0 is still sent. The flag, not the value,
      /// says that a result exists.
      /// </summary>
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

      public YAPServiceAPIException Ex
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

      public RegisterClient_result() {
      }

      /// <summary>
      /// Accepts field 0 as I32 and field 1 as Struct. If the input holds both, both properties and
      /// both flags end up set; nothing here makes them exclusive.
      /// </summary>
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
                  // ReadI32 covers the whole int range, and no value is treated as special.
                  Success = iprot.ReadI32();
                } else { 
                  TProtocolUtil.Skip(iprot, field.Type);
                }
                break;
              case 1:
                if (field.Type == TType.Struct) {
                  // A new exception object is created per occurrence, and its contents come
                  // entirely from the input.
                  Ex = new YAPServiceAPIException();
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

      /// <summary>
      /// Writes at most one of the two fields. The else-if gives success priority: with both flags
      /// set, Ex is never written.
      /// </summary>
      public void Write(TProtocol oprot) {
        oprot.IncrementRecursionDepth();
        try
        {
          TStruct struc = new TStruct("RegisterClient_result");
          oprot.WriteStructBegin(struc);
          TField field = new TField();
          // An int success needs only its flag; there is no null case to check.
          if (this.__isset.success) {
            field.Name = "Success";
            field.Type = TType.I32;
            field.ID = 0;
            oprot.WriteFieldBegin(field);
            oprot.WriteI32(Success);
            oprot.WriteFieldEnd();
          } else if (this.__isset.ex) {
            // When Ex is flagged but null, neither field is written and the result struct goes out
            // empty.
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

      /// <summary>
      /// Success prints on its flag alone, so 0 appears as "Success: 0". Ex prints only when it is
      /// flagged and non-null. When both are set, Success is listed first.
      /// </summary>
      public override string ToString() {
        StringBuilder __sb = new StringBuilder("RegisterClient_result(");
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
    public partial class UnregisterClient_args : TBase
    {
      /// <summary>
      /// Argument struct for UnregisterClient: the client ID as I32 field 1.
      /// </summary>
      private int _clientId;

      public int ClientId
      {
        get
        {
          return _clientId;
        }
        // Assigning any value, including 0, raises the flag, so that value is sent explicitly.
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

      public UnregisterClient_args() {
      }

      /// <summary>
      /// Field 1 must arrive as I32. The same ID with another wire type is skipped, and ClientId
      /// keeps its previous value and flag.
      /// </summary>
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
          TStruct struc = new TStruct("UnregisterClient_args");
          oprot.WriteStructBegin(struc);
          TField field = new TField();
          // An int field is written on its flag alone. If it was never assigned, no field is sent,
          // and a freshly built receiver sees 0 with the flag clear.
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

      /// <summary>
      /// Gives "UnregisterClient_args(ClientId: 7)" for a flagged 7 and "UnregisterClient_args()"
      /// when the flag is clear.
      /// </summary>
      public override string ToString() {
        StringBuilder __sb = new StringBuilder("UnregisterClient_args(");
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
    public partial class UnregisterClient_result : TBase
    {
      /// <summary>
      /// Result of UnregisterClient: a bool in field 0 and an exception in field 1.
      /// </summary>
      private bool _success;
      private YAPServiceAPIException _ex;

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

      public YAPServiceAPIException Ex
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

      public UnregisterClient_result() {
      }

      /// <summary>
      /// Field 0 must be Bool and field 1 Struct. A type mismatch on either is skipped rather than
      /// raised.
      /// </summary>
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
                  // Reading false still raises the flag, so a caller can tell a false reply from a
                  // missing one by checking __isset.success.
                  Success = iprot.ReadBool();
                } else { 
                  TProtocolUtil.Skip(iprot, field.Type);
                }
                break;
              case 1:
                if (field.Type == TType.Struct) {
                  Ex = new YAPServiceAPIException();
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
          TStruct struc = new TStruct("UnregisterClient_result");
          oprot.WriteStructBegin(struc);
          TField field = new TField();
          // false is written whenever the flag is set. Because of the else-if, an exception is
          // written only when no success value was assigned.
          if (this.__isset.success) {
            field.Name = "Success";
            field.Type = TType.Bool;
            field.ID = 0;
            oprot.WriteFieldBegin(field);
            oprot.WriteBool(Success);
            oprot.WriteFieldEnd();
          } else if (this.__isset.ex) {
            // When Ex is flagged but null, nothing is written and the struct is empty.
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
        StringBuilder __sb = new StringBuilder("UnregisterClient_result(");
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
    public partial class AsyncStartPreview_args : TBase
    {
      /// <summary>
      /// Argument struct for AsyncStartPreview: the client ID as I32 field 1.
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

      public AsyncStartPreview_args() {
      }

      /// <summary>
      /// Only field 1 is recognised; every other field is skipped.
      /// </summary>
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
          TStruct struc = new TStruct("AsyncStartPreview_args");
          oprot.WriteStructBegin(struc);
          TField field = new TField();
          // An unassigned ClientId is not written at all; an assigned 0 is.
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
        StringBuilder __sb = new StringBuilder("AsyncStartPreview_args(");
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
    public partial class AsyncStartPreview_result : TBase
    {
      /// <summary>
      /// Result of AsyncStartPreview. It carries only a bool and has no exception field, so a field
      /// 1 from a peer is skipped by the default branch.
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

      public AsyncStartPreview_result() {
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
              // Field 0 is the only recognised ID.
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
          TStruct struc = new TStruct("AsyncStartPreview_result");
          oprot.WriteStructBegin(struc);
          TField field = new TField();
          // There is no fallback branch, so an unflagged result writes only Stop.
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
        StringBuilder __sb = new StringBuilder("AsyncStartPreview_result(");
        bool __first = true;
        // A flagged false prints as "AsyncStartPreview_result(Success: False)", because bool
        // formats as True/False.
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
    public partial class StopPreview_args : TBase
    {
      /// <summary>
      /// Argument struct for StopPreview: the client ID as I32 field 1, the same layout as
      /// AsyncStartPreview_args.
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

      public StopPreview_args() {
      }

      /// <summary>
      /// Reads field 1 as I32 and skips everything else.
      /// </summary>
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
          TStruct struc = new TStruct("StopPreview_args");
          oprot.WriteStructBegin(struc);
          TField field = new TField();
          // Written on the flag alone, so 0 is sent if it was assigned.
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
        StringBuilder __sb = new StringBuilder("StopPreview_args(");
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
    public partial class StopPreview_result : TBase
    {
      /// <summary>
      /// Result of StopPreview: a bool only, with no exception slot.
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

      public StopPreview_result() {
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
              // Any ID other than 0, including 1, is skipped.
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
          TStruct struc = new TStruct("StopPreview_result");
          oprot.WriteStructBegin(struc);
          TField field = new TField();
          // When the flag is clear, the struct holds nothing but Stop.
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
        StringBuilder __sb = new StringBuilder("StopPreview_result(");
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
    public partial class AsyncLocalEnrollment_args : TBase
    {
      /// <summary>
      /// Argument struct for AsyncLocalEnrollment: the client ID (field 1), an Operation enum
      /// (field 2) and a Credential struct (field 3).
      /// </summary>
      private int _clientId;
      /// <summary>
      /// Operation travels as I32, so the enum's numeric values are the wire contract. Renumbering
      /// its members changes what peers receive.
      /// </summary>
      private Operation _operation;
      private Credential _credential;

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

      public Operation Operation
      {
        get
        {
          return _operation;
        }
        set
        {
          __isset.operation = true;
          this._operation = value;
        }
      }

      public Credential Credential
      {
        get
        {
          return _credential;
        }
        set
        {
          __isset.credential = true;
          this._credential = value;
        }
      }

      public Isset __isset;
      [Serializable]
      public struct Isset {
        public bool clientId;
        public bool operation;
        public bool credential;
      }

      public AsyncLocalEnrollment_args() {
      }

      /// <summary>
      /// Fields may arrive in any order and are matched by ID and wire type. A field missing from
      /// the input leaves its property and flag untouched.
      /// </summary>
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
                  // The cast accepts any 32-bit value. Numbers with no named Operation member are
                  // kept as they are, not rejected.
                  Operation = (Operation)iprot.ReadI32();
                } else { 
                  TProtocolUtil.Skip(iprot, field.Type);
                }
                break;
              case 3:
                if (field.Type == TType.Struct) {
                  // Credential is rebuilt from the input each time field 3 appears.
                  Credential = new Credential();
                  Credential.Read(iprot);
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
          TStruct struc = new TStruct("AsyncLocalEnrollment_args");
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
          // Enum fields behave like ints: they are written whenever flagged, including the zero
          // member.
          if (__isset.operation) {
            field.Name = "operation";
            field.Type = TType.I32;
            field.ID = 2;
            oprot.WriteFieldBegin(field);
            oprot.WriteI32((int)Operation);
            oprot.WriteFieldEnd();
          }
          // Credential is a reference, so it needs a non-null value as well as the flag.
          if (Credential != null && __isset.credential) {
            field.Name = "credential";
            field.Type = TType.Struct;
            field.ID = 3;
            oprot.WriteFieldBegin(field);
            Credential.Write(oprot);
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

      /// <summary>
      /// Operation prints through the enum's ToString, which gives the member name, or the number
      /// for a value with no member.
      /// </summary>
      public override string ToString() {
        StringBuilder __sb = new StringBuilder("AsyncLocalEnrollment_args(");
        bool __first = true;
        if (__isset.clientId) {
          if(!__first) { __sb.Append(", "); }
          __first = false;
          __sb.Append("ClientId: ");
          __sb.Append(ClientId);
        }
        if (__isset.operation) {
          if(!__first) { __sb.Append(", "); }
          __first = false;
          __sb.Append("Operation: ");
          __sb.Append(Operation);
        }
        if (Credential != null && __isset.credential) {
          if(!__first) { __sb.Append(", "); }
          __first = false;
          __sb.Append("Credential: ");
          __sb.Append(Credential== null ? "<null>" : Credential.ToString());
        }
        __sb.Append(")");
        return __sb.ToString();
      }
    }

    [Serializable]
    public partial class AsyncLocalEnrollment_result : TBase
    {
      /// <summary>
      /// Result of AsyncLocalEnrollment: a bool in field 0 and an exception in field 1.
      /// </summary>
      private bool _success;
      private YAPServiceAPIException _ex;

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

      public YAPServiceAPIException Ex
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

      public AsyncLocalEnrollment_result() {
      }

      /// <summary>
      /// Both fields may be set after reading if the input carries both.
      /// </summary>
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
              case 1:
                if (field.Type == TType.Struct) {
                  Ex = new YAPServiceAPIException();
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
          TStruct struc = new TStruct("AsyncLocalEnrollment_result");
          oprot.WriteStructBegin(struc);
          TField field = new TField();
          // Success is written in preference to Ex. With success flagged, a flagged Ex is dropped
          // from the output.
          if (this.__isset.success) {
            field.Name = "Success";
            field.Type = TType.Bool;
            field.ID = 0;
            oprot.WriteFieldBegin(field);
            oprot.WriteBool(Success);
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
        StringBuilder __sb = new StringBuilder("AsyncLocalEnrollment_result(");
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
    public partial class AsyncLocalMatch_args : TBase
    {
      /// <summary>
      /// Argument struct for AsyncLocalMatch: the client ID (field 1) and a LivenessType enum
      /// (field 2).
      /// </summary>
      private int _clientId;
      private LivenessType _livenessType;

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

      public LivenessType LivenessType
      {
        get
        {
          return _livenessType;
        }
        set
        {
          __isset.livenessType = true;
          this._livenessType = value;
        }
      }

      public Isset __isset;
      [Serializable]
      public struct Isset {
        public bool clientId;
        public bool livenessType;
      }

      public AsyncLocalMatch_args() {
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
                  // Cast without a range check, so undefined LivenessType numbers pass through.
                  LivenessType = (LivenessType)iprot.ReadI32();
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
          TStruct struc = new TStruct("AsyncLocalMatch_args");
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
          // Sent whenever flagged, so the enum's zero member is transmitted explicitly rather than
          // left to the receiver's default.
          if (__isset.livenessType) {
            field.Name = "livenessType";
            field.Type = TType.I32;
            field.ID = 2;
            oprot.WriteFieldBegin(field);
            oprot.WriteI32((int)LivenessType);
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
        StringBuilder __sb = new StringBuilder("AsyncLocalMatch_args(");
        bool __first = true;
        if (__isset.clientId) {
          if(!__first) { __sb.Append(", "); }
          __first = false;
          __sb.Append("ClientId: ");
          __sb.Append(ClientId);
        }
        if (__isset.livenessType) {
          if(!__first) { __sb.Append(", "); }
          __first = false;
          __sb.Append("LivenessType: ");
          __sb.Append(LivenessType);
        }
        __sb.Append(")");
        return __sb.ToString();
      }
    }

    [Serializable]
    public partial class AsyncLocalMatch_result : TBase
    {
      /// <summary>
      /// Result of AsyncLocalMatch: a bool in field 0 and an exception in field 1.
      /// </summary>
      private bool _success;
      private YAPServiceAPIException _ex;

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

      public YAPServiceAPIException Ex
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

      public AsyncLocalMatch_result() {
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
              case 1:
                if (field.Type == TType.Struct) {
                  Ex = new YAPServiceAPIException();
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
          TStruct struc = new TStruct("AsyncLocalMatch_result");
          oprot.WriteStructBegin(struc);
          TField field = new TField();
          // Writes at most one of the two fields; success wins when both flags are set.
          if (this.__isset.success) {
            field.Name = "Success";
            field.Type = TType.Bool;
            field.ID = 0;
            oprot.WriteFieldBegin(field);
            oprot.WriteBool(Success);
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
        StringBuilder __sb = new StringBuilder("AsyncLocalMatch_result(");
        bool __first = true;
        // Success prints on its flag alone; Ex prints only when it is also non-null.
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
    public partial class GetVideoDeviceIDs_args : TBase
    {
      /// <summary>
      /// Argument struct for a call that takes no parameters. Read skips every field it finds, and
      /// Write emits only Stop.
      /// </summary>
      public GetVideoDeviceIDs_args() {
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
              // With no recognised IDs, every incoming field goes to Skip, which consumes it
              // whatever its type.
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
          TStruct struc = new TStruct("GetVideoDeviceIDs_args");
          oprot.WriteStructBegin(struc);
          TField field = new TField();
          // The struct consists of the Stop marker alone.
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }

      /// <summary>
      /// Always returns "GetVideoDeviceIDs_args()".
      /// </summary>
      public override string ToString() {
        StringBuilder __sb = new StringBuilder("GetVideoDeviceIDs_args(");
        __sb.Append(")");
        return __sb.ToString();
      }
    }

    [Serializable]
    public partial class GetVideoDeviceIDs_result : TBase
    {
      /// <summary>
      /// Result of GetVideoDeviceIDs: a list of CameraInformation in field 0 and an exception in
      /// field 1.
      /// </summary>
      private List<CameraInformation> _success;
      private YAPServiceAPIException _ex;

      public List<CameraInformation> Success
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

      public YAPServiceAPIException Ex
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

      public GetVideoDeviceIDs_result() {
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
                // Only a List wire type is accepted. The element type in the list header is not
                // checked; every element is read as a CameraInformation struct.
                if (field.Type == TType.List) {
                  {
                    // The list is assigned, and its flag raised, before any element is read. If an
                    // element read throws, Success keeps the elements read so far.
                    Success = new List<CameraInformation>();
                    TList _list0 = iprot.ReadListBegin();
                    // The count comes from the input. A count of 0 yields an empty but non-null
                    // list.
                    for( int _i1 = 0; _i1 < _list0.Count; ++_i1)
                    {
                      CameraInformation _elem2;
                      _elem2 = new CameraInformation();
                      // Each element is a fresh object, and elements are added in wire order.
                      _elem2.Read(iprot);
                      Success.Add(_elem2);
                    }
                    // Closes the list so the protocol is positioned at the end of field 0.
                    iprot.ReadListEnd();
                  }
                } else { 
                  TProtocolUtil.Skip(iprot, field.Type);
                }
                break;
              case 1:
                if (field.Type == TType.Struct) {
                  Ex = new YAPServiceAPIException();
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
          TStruct struc = new TStruct("GetVideoDeviceIDs_result");
          oprot.WriteStructBegin(struc);
          TField field = new TField();
          if (this.__isset.success) {
            // A flagged but null list writes nothing. An empty list writes a header with count 0,
            // which the reader turns back into an empty list.
            if (Success != null) {
              field.Name = "Success";
              field.Type = TType.List;
              field.ID = 0;
              oprot.WriteFieldBegin(field);
              {
                // The header declares Struct elements and the current Count. Changing the list
                // during the loop would make the count disagree with the elements written, and
                // modifying a List inside foreach throws.
                oprot.WriteListBegin(new TList(TType.Struct, Success.Count));
                foreach (CameraInformation _iter3 in Success)
                {
                  _iter3.Write(oprot);
                }
                oprot.WriteListEnd();
              }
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
        StringBuilder __sb = new StringBuilder("GetVideoDeviceIDs_result(");
        bool __first = true;
        // Only a flagged, non-null list is printed.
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

    [Serializable]
    public partial class GetCloudServers_args : TBase
    {
      /// <summary>
      /// Argument struct for GetCloudServers, which takes no parameters.
      /// </summary>
      public GetCloudServers_args() {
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
              // Every incoming field is skipped.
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
          TStruct struc = new TStruct("GetCloudServers_args");
          oprot.WriteStructBegin(struc);
          TField field = new TField();
          // Writes an empty struct: begin, Stop, end.
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }

      /// <summary>
      /// Always returns "GetCloudServers_args()".
      /// </summary>
      public override string ToString() {
        StringBuilder __sb = new StringBuilder("GetCloudServers_args(");
        __sb.Append(")");
        return __sb.ToString();
      }
    }

    [Serializable]
    public partial class GetCloudServers_result
    {
      /// <summary>
      /// Result of GetCloudServers: a list of CloudServer in field 0 and an exception in field 1.
      /// </summary>
      private List<CloudServer> _success;
      private YAPServiceAPIException _ex;

      public List<CloudServer> Success
      {
        get
        {
          return _success;
        }
        // The setters raise __isset.success and __isset.ex, which is how Read records which fields
        // were present.
        set
        {
          __isset.success = true;
          this._success = value;
        }
      }

      public YAPServiceAPIException Ex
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

      public GetCloudServers_result() {
      }

      /// <summary>
      /// Reads the list or the exception and skips any other ID or unexpected wire type.
      /// </summary>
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
                if (field.Type == TType.List) {
                  {
                    // Assigned before the elements are read, so a failure part-way leaves a
                    // partial list with its flag set.
                    Success = new List<CloudServer>();
                    TList _list4 = iprot.ReadListBegin();
                    // The loop bound is the count from the list header; 0 gives an empty list.
                    for( int _i5 = 0; _i5 < _list4.Count; ++_i5)
                    {
                      CloudServer _elem6;
                      _elem6 = new CloudServer();
                      _elem6.Read(iprot);
                      Success.Add(_elem6);
                    }
                    // Must follow the last element to keep the list framing balanced.
                    iprot.ReadListEnd();
                  }
                } else { 
                  TProtocolUtil.Skip(iprot, field.Type);
                }
                break;
              case 1:
                if (field.Type == TType.Struct) {
                  Ex = new YAPServiceAPIException();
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
    }

    public partial class SetFaceIndicatorColor_args
    {
      /// <summary>
      /// Flag for the single argument, Color. Write and ToString check only this flag.
      /// </summary>
      [Serializable]
      public struct Isset {
        public bool color;
      }

      /// <summary>
      /// Sends Color as I32 field 1 when it is flagged, then Stop.
      /// </summary>
      public void Write(TProtocol oprot) {
        oprot.IncrementRecursionDepth();
        try
        {
          TStruct struc = new TStruct("SetFaceIndicatorColor_args");
          oprot.WriteStructBegin(struc);
          TField field = new TField();
          if (__isset.color) {
            field.Name = "color";
            field.Type = TType.I32;
            field.ID = 1;
            oprot.WriteFieldBegin(field);
            // Color goes out as its integer value. The (int) cast makes the number, not the name,
            // the wire contract.
            oprot.WriteI32((int)Color);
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

      /// <summary>
      /// Prints "SetFaceIndicatorColor_args(Color: …)" when the flag is set, otherwise
      /// "SetFaceIndicatorColor_args()".
      /// </summary>
      public override string ToString() {
        StringBuilder __sb = new StringBuilder("SetFaceIndicatorColor_args(");
        bool __first = true;
        if (__isset.color) {
          if(!__first) { __sb.Append(", "); }
          __first = false;
          __sb.Append("Color: ");
          __sb.Append(Color);
        }
        __sb.Append(")");
        return __sb.ToString();
      }
    }

    [Serializable]
    public partial class SetFaceIndicatorColor_result : TBase
    {
      /// <summary>
      /// Result of SetFaceIndicatorColor: a bool in field 0 and an exception in field 1.
      /// </summary>
      private bool _success;
      private YAPServiceAPIException _ex;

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

      public YAPServiceAPIException Ex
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

      public SetFaceIndicatorColor_result() {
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
                // A Bool in field 0 sets Success; any other type under ID 0 is skipped.
                if (field.Type == TType.Bool) {
                  Success = iprot.ReadBool();
                } else { 
                  TProtocolUtil.Skip(iprot, field.Type);
                }
                break;
              case 1:
                if (field.Type == TType.Struct) {
                  Ex = new YAPServiceAPIException();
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
          TStruct struc = new TStruct("SetFaceIndicatorColor_result");
          oprot.WriteStructBegin(struc);
          TField field = new TField();
          // Success outranks Ex; the exception is written only when success is unflagged.
          if (this.__isset.success) {
            field.Name = "Success";
            field.Type = TType.Bool;
            field.ID = 0;
            oprot.WriteFieldBegin(field);
            oprot.WriteBool(Success);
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
        StringBuilder __sb = new StringBuilder("SetFaceIndicatorColor_result(");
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
    public partial class SetPreviewType_args : TBase
    {
      /// <summary>
      /// Argument struct for SetPreviewType: a PreviewTypes enum as I32 field 1. It carries no
      /// client ID.
      /// </summary>
      private PreviewTypes _previewType;

      public PreviewTypes PreviewType
      {
        get
        {
          return _previewType;
        }
        set
        {
          __isset.previewType = true;
          this._previewType = value;
        }
      }

      public Isset __isset;
      [Serializable]
      public struct Isset {
        public bool previewType;
      }

      public SetPreviewType_args() {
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
                  // Integer cast without validation, so unnamed values are kept.
                  PreviewType = (PreviewTypes)iprot.ReadI32();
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
          TStruct struc = new TStruct("SetPreviewType_args");
          oprot.WriteStructBegin(struc);
          TField field = new TField();
          // Written whenever flagged, including the zero member.
          if (__isset.previewType) {
            field.Name = "previewType";
            field.Type = TType.I32;
            field.ID = 1;
            oprot.WriteFieldBegin(field);
            oprot.WriteI32((int)PreviewType);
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
        StringBuilder __sb = new StringBuilder("SetPreviewType_args(");
        bool __first = true;
        if (__isset.previewType) {
          if(!__first) { __sb.Append(", "); }
          __first = false;
          __sb.Append("PreviewType: ");
          __sb.Append(PreviewType);
        }
        __sb.Append(")");
        return __sb.ToString();
      }
    }

    [Serializable]
    public partial class SetPreviewType_result : TBase
    {
      /// <summary>
      /// Result of SetPreviewType: a bool in field 0 and an exception in field 1.
      /// </summary>
      private bool _success;
      private YAPServiceAPIException _ex;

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

      public YAPServiceAPIException Ex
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

      public SetPreviewType_result() {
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
              case 1:
                if (field.Type == TType.Struct) {
                  Ex = new YAPServiceAPIException();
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
          TStruct struc = new TStruct("SetPreviewType_result");
          oprot.WriteStructBegin(struc);
          TField field = new TField();
          // Writes at most one field, success first.
          if (this.__isset.success) {
            field.Name = "Success";
            field.Type = TType.Bool;
            field.ID = 0;
            oprot.WriteFieldBegin(field);
            oprot.WriteBool(Success);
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
        StringBuilder __sb = new StringBuilder("SetPreviewType_result(");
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
    public partial class AsyncHybridEnrollment_args : TBase
    {
      /// <summary>
      /// Argument struct for AsyncHybridEnrollment: the client ID (1), Operation (2), OAuthTransId
      /// (3), ReEnroll (4) and email (5).
      /// </summary>
      private int _clientId;
      private Operation _operation;
      /// <summary>
      /// String fields are omitted when null, even if flagged. An empty string is non-null and is
      /// sent.
      /// </summary>
      private string _OAuthTransId;
      /// <summary>
      /// ReEnroll is a bool: once it is assigned, false is sent explicitly. Leave it unassigned to
      /// omit the field.
      /// </summary>
      private bool _ReEnroll;
      private string _email;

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

      public Operation Operation
      {
        get
        {
          return _operation;
        }
        set
        {
          __isset.operation = true;
          this._operation = value;
        }
      }

      public string OAuthTransId
      {
        get
        {
          return _OAuthTransId;
        }
        set
        {
          __isset.OAuthTransId = true;
          this._OAuthTransId = value;
        }
      }

      public bool ReEnroll
      {
        get
        {
          return _ReEnroll;
        }
        set
        {
          __isset.ReEnroll = true;
          this._ReEnroll = value;
        }
      }

      public string Email
      {
        get
        {
          return _email;
        }
        set
        {
          __isset.email = true;
          this._email = value;
        }
      }

      public Isset __isset;
      [Serializable]
      public struct Isset {
        public bool clientId;
        public bool operation;
        public bool OAuthTransId;
        public bool ReEnroll;
        public bool email;
      }

      public AsyncHybridEnrollment_args() {
      }

      /// <summary>
      /// Each ID expects one wire type: 1 and 2 I32, 3 and 5 String, 4 Bool. A mismatch skips the
      /// field instead of failing the read.
      /// </summary>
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
                  Operation = (Operation)iprot.ReadI32();
                } else { 
                  TProtocolUtil.Skip(iprot, field.Type);
                }
                break;
              case 3:
                if (field.Type == TType.String) {
                  OAuthTransId = iprot.ReadString();
                } else { 
                  TProtocolUtil.Skip(iprot, field.Type);
                }
                break;
              case 4:
                if (field.Type == TType.Bool) {
                  // Raises the flag for false as well as for true.
                  ReEnroll = iprot.ReadBool();
                } else { 
                  TProtocolUtil.Skip(iprot, field.Type);
                }
                break;
              case 5:
                if (field.Type == TType.String) {
                  Email = iprot.ReadString();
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
          TStruct struc = new TStruct("AsyncHybridEnrollment_args");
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
          if (__isset.operation) {
            field.Name = "operation";
            field.Type = TType.I32;
            field.ID = 2;
            oprot.WriteFieldBegin(field);
            oprot.WriteI32((int)Operation);
            oprot.WriteFieldEnd();
          }
          // The wire name "OAuthTransId" keeps its capitals. Readers here dispatch on ID, so the
          // name does not affect parsing.
          if (OAuthTransId != null && __isset.OAuthTransId) {
            field.Name = "OAuthTransId";
            field.Type = TType.String;
            field.ID = 3;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(OAuthTransId);
            oprot.WriteFieldEnd();
          }
          // There is no null check for a bool; it is always written when flagged.
          if (__isset.ReEnroll) {
            field.Name = "ReEnroll";
            field.Type = TType.Bool;
            field.ID = 4;
            oprot.WriteFieldBegin(field);
            oprot.WriteBool(ReEnroll);
            oprot.WriteFieldEnd();
          }
          if (Email != null && __isset.email) {
            field.Name = "email";
            field.Type = TType.String;
            field.ID = 5;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(Email);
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
        StringBuilder __sb = new StringBuilder("AsyncHybridEnrollment_args(");
        bool __first = true;
        if (__isset.clientId) {
          if(!__first) { __sb.Append(", "); }
          __first = false;
          __sb.Append("ClientId: ");
          __sb.Append(ClientId);
        }
        if (__isset.operation) {
          if(!__first) { __sb.Append(", "); }
          __first = false;
          __sb.Append("Operation: ");
          __sb.Append(Operation);
        }
        if (OAuthTransId != null && __isset.OAuthTransId) {
          if(!__first) { __sb.Append(", "); }
          __first = false;
          __sb.Append("OAuthTransId: ");
          __sb.Append(OAuthTransId);
        }
        if (__isset.ReEnroll) {
          if(!__first) { __sb.Append(", "); }
          __first = false;
          __sb.Append("ReEnroll: ");
          __sb.Append(ReEnroll);
        }
        if (Email != null && __isset.email) {
          if(!__first) { __sb.Append(", "); }
          __first = false;
          __sb.Append("Email: ");
          __sb.Append(Email);
        }
        __sb.Append(")");
        return __sb.ToString();
      }
    }

    [Serializable]
    public partial class AsyncHybridEnrollment_result : TBase
    {
      /// <summary>
      /// Result of AsyncHybridEnrollment: a bool in field 0 and an exception in field 1.
      /// </summary>
      private bool _success;
      private YAPServiceAPIException _ex;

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

      public YAPServiceAPIException Ex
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

      public AsyncHybridEnrollment_result() {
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
              case 1:
                if (field.Type == TType.Struct) {
                  Ex = new YAPServiceAPIException();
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
          TStruct struc = new TStruct("AsyncHybridEnrollment_result");
          oprot.WriteStructBegin(struc);
          TField field = new TField();
          // Success takes precedence. A flagged Ex is written only when success is unflagged.
          if (this.__isset.success) {
            field.Name = "Success";
            field.Type = TType.Bool;
            field.ID = 0;
            oprot.WriteFieldBegin(field);
            oprot.WriteBool(Success);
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
        StringBuilder __sb = new StringBuilder("AsyncHybridEnrollment_result(");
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
    public partial class AsyncHybridMatch_args : TBase
    {
      /// <summary>
      /// Argument struct for AsyncHybridMatch: the client ID (1), LivenessType (2), RemoteContext
      /// (3) and a HybridOperation (4).
      /// </summary>
      private int _clientId;
      private LivenessType _livenessType;
      private RemoteContext _remoteMatchContext;
      /// <summary>
      /// This Operation is a HybridOperation, not the Operation enum used by the enrollment calls.
      /// Both travel as I32, so the wire cannot tell which enum a number was meant for.
      /// </summary>
      private HybridOperation _operation;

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

      public LivenessType LivenessType
      {
        get
        {
          return _livenessType;
        }
        set
        {
          __isset.livenessType = true;
          this._livenessType = value;
        }
      }

      public RemoteContext RemoteMatchContext
      {
        get
        {
          return _remoteMatchContext;
        }
        set
        {
          __isset.remoteMatchContext = true;
          this._remoteMatchContext = value;
        }
      }

      public HybridOperation Operation
      {
        get
        {
          return _operation;
        }
        set
        {
          __isset.operation = true;
          this._operation = value;
        }
      }

      public Isset __isset;
      [Serializable]
      public struct Isset {
        public bool clientId;
        public bool livenessType;
        public bool remoteMatchContext;
        public bool operation;
      }

      public AsyncHybridMatch_args() {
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
                  LivenessType = (LivenessType)iprot.ReadI32();
                } else { 
                  TProtocolUtil.Skip(iprot, field.Type);
                }
                break;
              case 3:
                if (field.Type == TType.Struct) {
                  // A new RemoteContext is read for each occurrence of field 3.
                  RemoteMatchContext = new RemoteContext();
                  RemoteMatchContext.Read(iprot);
                } else { 
                  TProtocolUtil.Skip(iprot, field.Type);
                }
                break;
              case 4:
                if (field.Type == TType.I32) {
                  // Cast from I32 without a range check.
                  Operation = (HybridOperation)iprot.ReadI32();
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
          TStruct struc = new TStruct("AsyncHybridMatch_args");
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
          if (__isset.livenessType) {
            field.Name = "livenessType";
            field.Type = TType.I32;
            field.ID = 2;
            oprot.WriteFieldBegin(field);
            oprot.WriteI32((int)LivenessType);
            oprot.WriteFieldEnd();
          }
          // The context struct is written only when flagged and non-null; the enums need only
          // their flags.
          if (RemoteMatchContext != null && __isset.remoteMatchContext) {
            field.Name = "remoteMatchContext";
            field.Type = TType.Struct;
            field.ID = 3;
            oprot.WriteFieldBegin(field);
            RemoteMatchContext.Write(oprot);
            oprot.WriteFieldEnd();
          }
          if (__isset.operation) {
            field.Name = "operation";
            field.Type = TType.I32;
            field.ID = 4;
            oprot.WriteFieldBegin(field);
            oprot.WriteI32((int)Operation);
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
        StringBuilder __sb = new StringBuilder("AsyncHybridMatch_args(");
        bool __first = true;
        if (__isset.clientId) {
          if(!__first) { __sb.Append(", "); }
          __first = false;
          __sb.Append("ClientId: ");
          __sb.Append(ClientId);
        }
        if (__isset.livenessType) {
          if(!__first) { __sb.Append(", "); }
          __first = false;
          __sb.Append("LivenessType: ");
          __sb.Append(LivenessType);
        }
        // The nested context is printed through RemoteContext.ToString.
        if (RemoteMatchContext != null && __isset.remoteMatchContext) {
          if(!__first) { __sb.Append(", "); }
          __first = false;
          __sb.Append("RemoteMatchContext: ");
          __sb.Append(RemoteMatchContext== null ? "<null>" : RemoteMatchContext.ToString());
        }
        if (__isset.operation) {
          if(!__first) { __sb.Append(", "); }
          __first = false;
          __sb.Append("Operation: ");
          __sb.Append(Operation);
        }
        __sb.Append(")");
        return __sb.ToString();
      }
    }

    [Serializable]
    public partial class AsyncHybridMatch_result : TBase
    {
      /// <summary>
      /// Result of AsyncHybridMatch: a bool in field 0 and an exception in field 1.
      /// </summary>
      private bool _success;
      private YAPServiceAPIException _ex;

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

      public YAPServiceAPIException Ex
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

      public AsyncHybridMatch_result() {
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
              case 1:
                if (field.Type == TType.Struct) {
                  Ex = new YAPServiceAPIException();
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
          TStruct struc = new TStruct("AsyncHybridMatch_result");
          oprot.WriteStructBegin(struc);
          TField field = new TField();
          // Writes at most one field, success first.
          if (this.__isset.success) {
            field.Name = "Success";
            field.Type = TType.Bool;
            field.ID = 0;
            oprot.WriteFieldBegin(field);
            oprot.WriteBool(Success);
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
        StringBuilder __sb = new StringBuilder("AsyncHybridMatch_result(");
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
    public partial class AsyncAddDevice_args : TBase
    {
      /// <summary>
      /// Argument struct for AsyncAddDevice: the client ID (1), LivenessType (2), RemoteContext (3)
      /// and OAuthTransId (4).
      /// </summary>
      private int _clientId;
      private LivenessType _livenessType;
      private RemoteContext _remoteMatchContext;
      /// <summary>
      /// Field 4 is a String here but an I32 in AsyncHybridMatch_args. IDs are scoped to each
      /// struct, so the two never mix.
      /// </summary>
      private string _OAuthTransId;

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

      public LivenessType LivenessType
      {
        get
        {
          return _livenessType;
        }
        set
        {
          __isset.livenessType = true;
          this._livenessType = value;
        }
      }

      public RemoteContext RemoteMatchContext
      {
        get
        {
          return _remoteMatchContext;
        }
        set
        {
          __isset.remoteMatchContext = true;
          this._remoteMatchContext = value;
        }
      }

      public string OAuthTransId
      {
        get
        {
          return _OAuthTransId;
        }
        set
        {
          __isset.OAuthTransId = true;
          this._OAuthTransId = value;
        }
      }

      public Isset __isset;
      [Serializable]
      public struct Isset {
        public bool clientId;
        public bool livenessType;
        public bool remoteMatchContext;
        public bool OAuthTransId;
      }

      public AsyncAddDevice_args() {
      }

      /// <summary>
      /// A field 4 arriving as I32 is skipped, not converted.
      /// </summary>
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
                  LivenessType = (LivenessType)iprot.ReadI32();
                } else { 
                  TProtocolUtil.Skip(iprot, field.Type);
                }
                break;
              case 3:
                if (field.Type == TType.Struct) {
                  RemoteMatchContext = new RemoteContext();
                  RemoteMatchContext.Read(iprot);
                } else { 
                  TProtocolUtil.Skip(iprot, field.Type);
                }
                break;
              case 4:
                if (field.Type == TType.String) {
                  OAuthTransId = iprot.ReadString();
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
          TStruct struc = new TStruct("AsyncAddDevice_args");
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
          if (__isset.livenessType) {
            field.Name = "livenessType";
            field.Type = TType.I32;
            field.ID = 2;
            oprot.WriteFieldBegin(field);
            oprot.WriteI32((int)LivenessType);
            oprot.WriteFieldEnd();
          }
          if (RemoteMatchContext != null && __isset.remoteMatchContext) {
            field.Name = "remoteMatchContext";
            field.Type = TType.Struct;
            field.ID = 3;
            oprot.WriteFieldBegin(field);
            RemoteMatchContext.Write(oprot);
            oprot.WriteFieldEnd();
          }
          // Omitted when null, even if flagged.
          if (OAuthTransId != null && __isset.OAuthTransId) {
            field.Name = "OAuthTransId";
            field.Type = TType.String;
            field.ID = 4;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(OAuthTransId);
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
        StringBuilder __sb = new StringBuilder("AsyncAddDevice_args(");
        bool __first = true;
        if (__isset.clientId) {
          if(!__first) { __sb.Append(", "); }
          __first = false;
          __sb.Append("ClientId: ");
          __sb.Append(ClientId);
        }
        if (__isset.livenessType) {
          if(!__first) { __sb.Append(", "); }
          __first = false;
          __sb.Append("LivenessType: ");
          __sb.Append(LivenessType);
        }
        if (RemoteMatchContext != null && __isset.remoteMatchContext) {
          if(!__first) { __sb.Append(", "); }
          __first = false;
          __sb.Append("RemoteMatchContext: ");
          __sb.Append(RemoteMatchContext== null ? "<null>" : RemoteMatchContext.ToString());
        }
        if (OAuthTransId != null && __isset.OAuthTransId) {
          if(!__first) { __sb.Append(", "); }
          __first = false;
          __sb.Append("OAuthTransId: ");
          __sb.Append(OAuthTransId);
        }
        __sb.Append(")");
        return __sb.ToString();
      }
    }

    [Serializable]
    public partial class AsyncAddDevice_result : TBase
    {
      /// <summary>
      /// Result of AsyncAddDevice: a bool in field 0 and an exception in field 1.
      /// </summary>
      private bool _success;
      private YAPServiceAPIException _ex;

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

      public YAPServiceAPIException Ex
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

      public AsyncAddDevice_result() {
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
              case 1:
                if (field.Type == TType.Struct) {
                  Ex = new YAPServiceAPIException();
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
          TStruct struc = new TStruct("AsyncAddDevice_result");
          oprot.WriteStructBegin(struc);
          TField field = new TField();
          // Success is written first; Ex is written only when success is unflagged.
          if (this.__isset.success) {
            field.Name = "Success";
            field.Type = TType.Bool;
            field.ID = 0;
            oprot.WriteFieldBegin(field);
            oprot.WriteBool(Success);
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
        StringBuilder __sb = new StringBuilder("AsyncAddDevice_result(");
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
    public partial class AsyncTryMatch_args : TBase
    {
      /// <summary>
      /// Argument struct for AsyncTryMatch: the AsyncHybridMatch_args layout (fields 1 to 4) plus
      /// an IdToken string as field 5.
      /// </summary>
      private int _clientId;
      private LivenessType _livenessType;
      private RemoteContext _remoteMatchContext;
      private HybridOperation _operation;
      /// <summary>
      /// IdToken is written only when it is flagged and non-null.
      /// </summary>
      private string _idToken;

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

      public LivenessType LivenessType
      {
        get
        {
          return _livenessType;
        }
        set
        {
          __isset.livenessType = true;
          this._livenessType = value;
        }
      }

      public RemoteContext RemoteMatchContext
      {
        get
        {
          return _remoteMatchContext;
        }
        set
        {
          __isset.remoteMatchContext = true;
          this._remoteMatchContext = value;
        }
      }

      public HybridOperation Operation
      {
        get
        {
          return _operation;
        }
        set
        {
          __isset.operation = true;
          this._operation = value;
        }
      }

      public string IdToken
      {
        get
        {
          return _idToken;
        }
        set
        {
          __isset.idToken = true;
          this._idToken = value;
        }
      }

      public Isset __isset;
      [Serializable]
      public struct Isset {
        public bool clientId;
        public bool livenessType;
        public bool remoteMatchContext;
        public bool operation;
        public bool idToken;
      }

      public AsyncTryMatch_args() {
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
                  LivenessType = (LivenessType)iprot.ReadI32();
                } else { 
                  TProtocolUtil.Skip(iprot, field.Type);
                }
                break;
              case 3:
                if (field.Type == TType.Struct) {
                  RemoteMatchContext = new RemoteContext();
                  RemoteMatchContext.Read(iprot);
                } else { 
                  TProtocolUtil.Skip(iprot, field.Type);
                }
                break;
              case 4:
                if (field.Type == TType.I32) {
                  // Cast without a range check.
                  Operation = (HybridOperation)iprot.ReadI32();
                } else { 
                  TProtocolUtil.Skip(iprot, field.Type);
                }
                break;
              case 5:
                if (field.Type == TType.String) {
                  IdToken = iprot.ReadString();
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
          TStruct struc = new TStruct("AsyncTryMatch_args");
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
          if (__isset.livenessType) {
            field.Name = "livenessType";
            field.Type = TType.I32;
            field.ID = 2;
            oprot.WriteFieldBegin(field);
            oprot.WriteI32((int)LivenessType);
            oprot.WriteFieldEnd();
          }
          if (RemoteMatchContext != null && __isset.remoteMatchContext) {
            field.Name = "remoteMatchContext";
            field.Type = TType.Struct;
            field.ID = 3;
            oprot.WriteFieldBegin(field);
            RemoteMatchContext.Write(oprot);
            oprot.WriteFieldEnd();
          }
          if (__isset.operation) {
            field.Name = "operation";
            field.Type = TType.I32;
            field.ID = 4;
            oprot.WriteFieldBegin(field);
            oprot.WriteI32((int)Operation);
            oprot.WriteFieldEnd();
          }
          // Strings need both the flag and a value; the enums before this one need only the flag.
          if (IdToken != null && __isset.idToken) {
            field.Name = "idToken";
            field.Type = TType.String;
            field.ID = 5;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(IdToken);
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
        StringBuilder __sb = new StringBuilder("AsyncTryMatch_args(");
        bool __first = true;
        if (__isset.clientId) {
          if(!__first) { __sb.Append(", "); }
          __first = false;
          __sb.Append("ClientId: ");
          __sb.Append(ClientId);
        }
        if (__isset.livenessType) {
          if(!__first) { __sb.Append(", "); }
          __first = false;
          __sb.Append("LivenessType: ");
          __sb.Append(LivenessType);
        }
        if (RemoteMatchContext != null && __isset.remoteMatchContext) {
          if(!__first) { __sb.Append(", "); }
          __first = false;
          __sb.Append("RemoteMatchContext: ");
          __sb.Append(RemoteMatchContext== null ? "<null>" : RemoteMatchContext.ToString());
        }
        if (__isset.operation) {
          if(!__first) { __sb.Append(", "); }
          __first = false;
          __sb.Append("Operation: ");
          __sb.Append(Operation);
        }
        if (IdToken != null && __isset.idToken) {
          if(!__first) { __sb.Append(", "); }
          __first = false;
          __sb.Append("IdToken: ");
          __sb.Append(IdToken);
        }
        __sb.Append(")");
        return __sb.ToString();
      }
    }

    [Serializable]
    public partial class AsyncTryMatch_result : TBase
    {
      /// <summary>
      /// Result of AsyncTryMatch: a bool in field 0 and an exception in field 1.
      /// </summary>
      private bool _success;
      private YAPServiceAPIException _ex;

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

      public YAPServiceAPIException Ex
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

      public AsyncTryMatch_result() {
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
              case 1:
                if (field.Type == TType.Struct) {
                  Ex = new YAPServiceAPIException();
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
          TStruct struc = new TStruct("AsyncTryMatch_result");
          oprot.WriteStructBegin(struc);
          TField field = new TField();
          // Writes at most one field, preferring success.
          if (this.__isset.success) {
            field.Name = "Success";
            field.Type = TType.Bool;
            field.ID = 0;
            oprot.WriteFieldBegin(field);
            oprot.WriteBool(Success);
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
        StringBuilder __sb = new StringBuilder("AsyncTryMatch_result(");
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
    public partial class AddFingerprintFactor_args : TBase
    {
      /// <summary>
      /// Argument struct for AddFingerprintFactor. It is keyed by RegistrationId (field 1) rather
      /// than a client ID and has five strings in fields 2 to 6.
      /// </summary>
      private int _registrationId;
      private string _email;
      private string _sid;
      private string _ngClientId;
      private string _culture;
      /// <summary>
      /// The property is OauthTransId with wire name "oauthTransId", while other structs spell it
      /// OAuthTransId. Only the ID matters when reading.
      /// </summary>
      private string _oauthTransId;

      public int RegistrationId
      {
        get
        {
          return _registrationId;
        }
        set
        {
          __isset.registrationId = true;
          this._registrationId = value;
        }
      }

      public string Email
      {
        get
        {
          return _email;
        }
        set
        {
          __isset.email = true;
          this._email = value;
        }
      }

      public string Sid
      {
        get
        {
          return _sid;
        }
        set
        {
          __isset.sid = true;
          this._sid = value;
        }
      }

      public string NgClientId
      {
        get
        {
          return _ngClientId;
        }
        set
        {
          __isset.ngClientId = true;
          this._ngClientId = value;
        }
      }

      public string Culture
      {
        get
        {
          return _culture;
        }
        set
        {
          __isset.culture = true;
          this._culture = value;
        }
      }

      public string OauthTransId
      {
        get
        {
          return _oauthTransId;
        }
        set
        {
          __isset.oauthTransId = true;
          this._oauthTransId = value;
        }
      }

      public Isset __isset;
      [Serializable]
      public struct Isset {
        public bool registrationId;
        public bool email;
        public bool sid;
        public bool ngClientId;
        public bool culture;
        public bool oauthTransId;
      }

      public AddFingerprintFactor_args() {
      }

      /// <summary>
      /// IDs 2 to 6 all expect String, and the order of arrival does not matter.
      /// </summary>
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
                  RegistrationId = iprot.ReadI32();
                } else { 
                  TProtocolUtil.Skip(iprot, field.Type);
                }
                break;
              case 2:
                if (field.Type == TType.String) {
                  Email = iprot.ReadString();
                } else { 
                  TProtocolUtil.Skip(iprot, field.Type);
                }
                break;
              case 3:
                if (field.Type == TType.String) {
                  Sid = iprot.ReadString();
                } else { 
                  TProtocolUtil.Skip(iprot, field.Type);
                }
                break;
              case 4:
                if (field.Type == TType.String) {
                  NgClientId = iprot.ReadString();
                } else { 
                  TProtocolUtil.Skip(iprot, field.Type);
                }
                break;
              case 5:
                if (field.Type == TType.String) {
                  Culture = iprot.ReadString();
                } else { 
                  TProtocolUtil.Skip(iprot, field.Type);
                }
                break;
              case 6:
                if (field.Type == TType.String) {
                  OauthTransId = iprot.ReadString();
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
          TStruct struc = new TStruct("AddFingerprintFactor_args");
          oprot.WriteStructBegin(struc);
          TField field = new TField();
          // RegistrationId is sent whenever flagged, 0 included.
          if (__isset.registrationId) {
            field.Name = "registrationId";
            field.Type = TType.I32;
            field.ID = 1;
            oprot.WriteFieldBegin(field);
            oprot.WriteI32(RegistrationId);
            oprot.WriteFieldEnd();
          }
          // Each string from here on is sent only when flagged and non-null, in ascending ID
          // order.
          if (Email != null && __isset.email) {
            field.Name = "email";
            field.Type = TType.String;
            field.ID = 2;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(Email);
            oprot.WriteFieldEnd();
          }
          if (Sid != null && __isset.sid) {
            field.Name = "sid";
            field.Type = TType.String;
            field.ID = 3;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(Sid);
            oprot.WriteFieldEnd();
          }
          if (NgClientId != null && __isset.ngClientId) {
            field.Name = "ngClientId";
            field.Type = TType.String;
            field.ID = 4;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(NgClientId);
            oprot.WriteFieldEnd();
          }
          if (Culture != null && __isset.culture) {
            field.Name = "culture";
            field.Type = TType.String;
            field.ID = 5;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(Culture);
            oprot.WriteFieldEnd();
          }
          if (OauthTransId != null && __isset.oauthTransId) {
            field.Name = "oauthTransId";
            field.Type = TType.String;
            field.ID = 6;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(OauthTransId);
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
        StringBuilder __sb = new StringBuilder("AddFingerprintFactor_args(");
        bool __first = true;
        if (__isset.registrationId) {
          if(!__first) { __sb.Append(", "); }
          __first = false;
          __sb.Append("RegistrationId: ");
          __sb.Append(RegistrationId);
        }
        if (Email != null && __isset.email) {
          if(!__first) { __sb.Append(", "); }
          __first = false;
          __sb.Append("Email: ");
          __sb.Append(Email);
        }
        if (Sid != null && __isset.sid) {
          if(!__first) { __sb.Append(", "); }
          __first = false;
          __sb.Append("Sid: ");
          __sb.Append(Sid);
        }
        if (NgClientId != null && __isset.ngClientId) {
          if(!__first) { __sb.Append(", "); }
          __first = false;
          __sb.Append("NgClientId: ");
          __sb.Append(NgClientId);
        }
        if (Culture != null && __isset.culture) {
          if(!__first) { __sb.Append(", "); }
          __first = false;
          __sb.Append("Culture: ");
          __sb.Append(Culture);
        }
        if (OauthTransId != null && __isset.oauthTransId) {
          if(!__first) { __sb.Append(", "); }
          __first = false;
          __sb.Append("OauthTransId: ");
          __sb.Append(OauthTransId);
        }
        __sb.Append(")");
        return __sb.ToString();
      }
    }

    [Serializable]
    public partial class AddFingerprintFactor_result : TBase
    {
      /// <summary>
      /// Result of AddFingerprintFactor: an FPAuthStatusCode enum in field 0 and an exception in
      /// field 1.
      /// </summary>
      private FPAuthStatusCode _success;
      private YAPServiceAPIException _ex;

      public FPAuthStatusCode Success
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

      public YAPServiceAPIException Ex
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

      public AddFingerprintFactor_result() {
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
                  // The status code is cast from I32 unchecked, so codes with no named member
                  // reach the caller as bare numbers.
                  Success = (FPAuthStatusCode)iprot.ReadI32();
                } else { 
                  TProtocolUtil.Skip(iprot, field.Type);
                }
                break;
              case 1:
                if (field.Type == TType.Struct) {
                  Ex = new YAPServiceAPIException();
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
          TStruct struc = new TStruct("AddFingerprintFactor_result");
          oprot.WriteStructBegin(struc);
          TField field = new TField();
          // An enum success is written on its flag alone, so the zero member is a real reply, not
          // an absence.
          if (this.__isset.success) {
            field.Name = "Success";
            field.Type = TType.I32;
            field.ID = 0;
            oprot.WriteFieldBegin(field);
            oprot.WriteI32((int)Success);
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
        StringBuilder __sb = new StringBuilder("AddFingerprintFactor_result(");
        bool __first = true;
        // Prints the member name, or the number for an unnamed code.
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
    public partial class AuthenticateFingerprint_args : TBase
    {
      /// <summary>
      /// Argument struct for AuthenticateFingerprint: the AddFingerprintFactor_args fields 1 to 6
      /// plus Nonce (7) and Version (8).
      /// </summary>
      private int _registrationId;
      private string _email;
      private string _sid;
      private string _ngClientId;
      private string _culture;
      private string _oauthTransId;
      /// <summary>
      /// Nonce and Version are strings, sent only when flagged and non-null.
      /// </summary>
      private string _nonce;
      private string _version;

      public int RegistrationId
      {
        get
        {
          return _registrationId;
        }
        set
        {
          __isset.registrationId = true;
          this._registrationId = value;
        }
      }

      public string Email
      {
        get
        {
          return _email;
        }
        set
        {
          __isset.email = true;
          this._email = value;
        }
      }

      public string Sid
      {
        get
        {
          return _sid;
        }
        set
        {
          __isset.sid = true;
          this._sid = value;
        }
      }

      public string NgClientId
      {
        get
        {
          return _ngClientId;
        }
        set
        {
          __isset.ngClientId = true;
          this._ngClientId = value;
        }
      }

      public string Culture
      {
        get
        {
          return _culture;
        }
        set
        {
          __isset.culture = true;
          this._culture = value;
        }
      }

      public string OauthTransId
      {
        get
        {
          return _oauthTransId;
        }
        set
        {
          __isset.oauthTransId = true;
          this._oauthTransId = value;
        }
      }

      public string Nonce
      {
        get
        {
          return _nonce;
        }
        set
        {
          __isset.nonce = true;
          this._nonce = value;
        }
      }

      public string Version
      {
        get
        {
          return _version;
        }
        set
        {
          __isset.version = true;
          this._version = value;
        }
      }

      public Isset __isset;
      [Serializable]
      public struct Isset {
        public bool registrationId;
        public bool email;
        public bool sid;
        public bool ngClientId;
        public bool culture;
        public bool oauthTransId;
        public bool nonce;
        public bool version;
      }

      public AuthenticateFingerprint_args() {
      }

      /// <summary>
      /// ID 1 expects I32 and IDs 2 to 8 expect String; any mismatch is skipped.
      /// </summary>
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
                  RegistrationId = iprot.ReadI32();
                } else { 
                  TProtocolUtil.Skip(iprot, field.Type);
                }
                break;
              case 2:
                if (field.Type == TType.String) {
                  Email = iprot.ReadString();
                } else { 
                  TProtocolUtil.Skip(iprot, field.Type);
                }
                break;
              case 3:
                if (field.Type == TType.String) {
                  Sid = iprot.ReadString();
                } else { 
                  TProtocolUtil.Skip(iprot, field.Type);
                }
                break;
              case 4:
                if (field.Type == TType.String) {
                  NgClientId = iprot.ReadString();
                } else { 
                  TProtocolUtil.Skip(iprot, field.Type);
                }
                break;
              case 5:
                if (field.Type == TType.String) {
                  Culture = iprot.ReadString();
                } else { 
                  TProtocolUtil.Skip(iprot, field.Type);
                }
                break;
              case 6:
                if (field.Type == TType.String) {
                  OauthTransId = iprot.ReadString();
                } else { 
                  TProtocolUtil.Skip(iprot, field.Type);
                }
                break;
              case 7:
                if (field.Type == TType.String) {
                  Nonce = iprot.ReadString();
                } else { 
                  TProtocolUtil.Skip(iprot, field.Type);
                }
                break;
              case 8:
                if (field.Type == TType.String) {
                  Version = iprot.ReadString();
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
          TStruct struc = new TStruct("AuthenticateFingerprint_args");
          oprot.WriteStructBegin(struc);
          TField field = new TField();
          if (__isset.registrationId) {
            field.Name = "registrationId";
            field.Type = TType.I32;
            field.ID = 1;
            oprot.WriteFieldBegin(field);
            oprot.WriteI32(RegistrationId);
            oprot.WriteFieldEnd();
          }
          if (Email != null && __isset.email) {
            field.Name = "email";
            field.Type = TType.String;
            field.ID = 2;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(Email);
            oprot.WriteFieldEnd();
          }
          if (Sid != null && __isset.sid) {
            field.Name = "sid";
            field.Type = TType.String;
            field.ID = 3;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(Sid);
            oprot.WriteFieldEnd();
          }
          if (NgClientId != null && __isset.ngClientId) {
            field.Name = "ngClientId";
            field.Type = TType.String;
            field.ID = 4;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(NgClientId);
            oprot.WriteFieldEnd();
          }
          if (Culture != null && __isset.culture) {
            field.Name = "culture";
            field.Type = TType.String;
            field.ID = 5;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(Culture);
            oprot.WriteFieldEnd();
          }
          if (OauthTransId != null && __isset.oauthTransId) {
            field.Name = "oauthTransId";
            field.Type = TType.String;
            field.ID = 6;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(OauthTransId);
            oprot.WriteFieldEnd();
          }
          // Nonce is written after the six shared fields, still in ascending ID order.
          if (Nonce != null && __isset.nonce) {
            field.Name = "nonce";
            field.Type = TType.String;
            field.ID = 7;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(Nonce);
            oprot.WriteFieldEnd();
          }
          if (Version != null && __isset.version) {
            field.Name = "version";
            field.Type = TType.String;
            field.ID = 8;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(Version);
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
        StringBuilder __sb = new StringBuilder("AuthenticateFingerprint_args(");
        bool __first = true;
        if (__isset.registrationId) {
          if(!__first) { __sb.Append(", "); }
          __first = false;
          __sb.Append("RegistrationId: ");
          __sb.Append(RegistrationId);
        }
        if (Email != null && __isset.email) {
          if(!__first) { __sb.Append(", "); }
          __first = false;
          __sb.Append("Email: ");
          __sb.Append(Email);
        }
        if (Sid != null && __isset.sid) {
          if(!__first) { __sb.Append(", "); }
          __first = false;
          __sb.Append("Sid: ");
          __sb.Append(Sid);
        }
        if (NgClientId != null && __isset.ngClientId) {
          if(!__first) { __sb.Append(", "); }
          __first = false;
          __sb.Append("NgClientId: ");
          __sb.Append(NgClientId);
        }
        if (Culture != null && __isset.culture) {
          if(!__first) { __sb.Append(", "); }
          __first = false;
          __sb.Append("Culture: ");
          __sb.Append(Culture);
        }
        if (OauthTransId != null && __isset.oauthTransId) {
          if(!__first) { __sb.Append(", "); }
          __first = false;
          __sb.Append("OauthTransId: ");
          __sb.Append(OauthTransId);
        }
        if (Nonce != null && __isset.nonce) {
          if(!__first) { __sb.Append(", "); }
          __first = false;
          __sb.Append("Nonce: ");
          __sb.Append(Nonce);
        }
        if (Version != null && __isset.version) {
          if(!__first) { __sb.Append(", "); }
          __first = false;
          __sb.Append("Version: ");
          __sb.Append(Version);
        }
        __sb.Append(")");
        return __sb.ToString();
      }
    }

    [Serializable]
    public partial class AuthenticateFingerprint_result : TBase
    {
      /// <summary>
      /// Result of AuthenticateFingerprint: an FPAuthResponse struct in field 0 and an exception in
      /// field 1.
      /// </summary>
      private FPAuthResponse _success;
      private YAPServiceAPIException _ex;

      public FPAuthResponse Success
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

      public YAPServiceAPIException Ex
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

      public AuthenticateFingerprint_result() {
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
                if (field.Type == TType.Struct) {
                  // A fresh FPAuthResponse is created for each occurrence of field 0.
                  Success = new FPAuthResponse();
                  Success.Read(iprot);
                } else { 
                  TProtocolUtil.Skip(iprot, field.Type);
                }
                break;
              case 1:
                if (field.Type == TType.Struct) {
                  Ex = new YAPServiceAPIException();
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
          TStruct struc = new TStruct("AuthenticateFingerprint_result");
          oprot.WriteStructBegin(struc);
          TField field = new TField();
          if (this.__isset.success) {
            // A struct success also needs a non-null value. If it is flagged but null, neither
            // field is written, because the else-if keeps Ex out as well.
            if (Success != null) {
              field.Name = "Success";
              field.Type = TType.Struct;
              field.ID = 0;
              oprot.WriteFieldBegin(field);
              Success.Write(oprot);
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
        StringBuilder __sb = new StringBuilder("AuthenticateFingerprint_result(");
        bool __first = true;
        // Success and Ex each need both a flag and a non-null value to be printed.
        if (Success != null && __isset.success) {
          if(!__first) { __sb.Append(", "); }
          __first = false;
          __sb.Append("Success: ");
          __sb.Append(Success== null ? "<null>" : Success.ToString());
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
    public partial class IsAlive_args : TBase
    {
      /// <summary>
      /// Argument struct for IsAlive, which takes no parameters.
      /// </summary>
      public IsAlive_args() {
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
              // Every field is skipped, since the struct has no known IDs.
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
          TStruct struc = new TStruct("IsAlive_args");
          oprot.WriteStructBegin(struc);
          TField field = new TField();
          // Only the Stop marker is written.
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }

      public override string ToString() {
        StringBuilder __sb = new StringBuilder("IsAlive_args(");
        __sb.Append(")");
        return __sb.ToString();
      }
    }

    [Serializable]
    public partial class IsAlive_result : TBase
    {
      /// <summary>
      /// Result of IsAlive: an InitStatus struct in field 0 and an exception in field 1.
      /// </summary>
      private InitStatus _success;
      private YAPServiceAPIException _ex;

      public InitStatus Success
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

      public YAPServiceAPIException Ex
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

      public IsAlive_result() {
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
                if (field.Type == TType.Struct) {
                  // A new InitStatus is built from the input each time field 0 appears.
                  Success = new InitStatus();
                  Success.Read(iprot);
                } else { 
                  TProtocolUtil.Skip(iprot, field.Type);
                }
                break;
              case 1:
                if (field.Type == TType.Struct) {
                  Ex = new YAPServiceAPIException();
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
          TStruct struc = new TStruct("IsAlive_result");
          oprot.WriteStructBegin(struc);
          TField field = new TField();
          // A flagged but null success writes an empty struct and also hides any flagged Ex.
          if (this.__isset.success) {
            if (Success != null) {
              field.Name = "Success";
              field.Type = TType.Struct;
              field.ID = 0;
              oprot.WriteFieldBegin(field);
              Success.Write(oprot);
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
        StringBuilder __sb = new StringBuilder("IsAlive_result(");
        bool __first = true;
        if (Success != null && __isset.success) {
          if(!__first) { __sb.Append(", "); }
          __first = false;
          __sb.Append("Success: ");
          __sb.Append(Success== null ? "<null>" : Success.ToString());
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
    public partial class RetryOperations_args : TBase
    {
      /// <summary>
      /// Argument struct for RetryOperations: the client ID (1) and an OperationManager enum (2).
      /// </summary>
      private int _clientId;
      private OperationManager _opManager;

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

      public OperationManager OpManager
      {
        get
        {
          return _opManager;
        }
        set
        {
          __isset.opManager = true;
          this._opManager = value;
        }
      }

      public Isset __isset;
      [Serializable]
      public struct Isset {
        public bool clientId;
        public bool opManager;
      }

      public RetryOperations_args() {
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
                  // Cast from I32 without a range check.
                  OpManager = (OperationManager)iprot.ReadI32();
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
          TStruct struc = new TStruct("RetryOperations_args");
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
          // Written on the flag alone, like the client ID above it.
          if (__isset.opManager) {
            field.Name = "opManager";
            field.Type = TType.I32;
            field.ID = 2;
            oprot.WriteFieldBegin(field);
            oprot.WriteI32((int)OpManager);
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
        StringBuilder __sb = new StringBuilder("RetryOperations_args(");
        bool __first = true;
        if (__isset.clientId) {
          if(!__first) { __sb.Append(", "); }
          __first = false;
          __sb.Append("ClientId: ");
          __sb.Append(ClientId);
        }
        if (__isset.opManager) {
          if(!__first) { __sb.Append(", "); }
          __first = false;
          __sb.Append("OpManager: ");
          __sb.Append(OpManager);
        }
        __sb.Append(")");
        return __sb.ToString();
      }
    }

    [Serializable]
    public partial class RetryOperations_result : TBase
    {
      /// <summary>
      /// Result of RetryOperations: a bool in field 0 and an exception in field 1.
      /// </summary>
      private bool _success;
      private YAPServiceAPIException _ex;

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

      public YAPServiceAPIException Ex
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

      public RetryOperations_result() {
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
              case 1:
                if (field.Type == TType.Struct) {
                  Ex = new YAPServiceAPIException();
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
          TStruct struc = new TStruct("RetryOperations_result");
          oprot.WriteStructBegin(struc);
          TField field = new TField();
          // Success is written first; Ex is written only when success is unflagged.
          if (this.__isset.success) {
            field.Name = "Success";
            field.Type = TType.Bool;
            field.ID = 0;
            oprot.WriteFieldBegin(field);
            oprot.WriteBool(Success);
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
        StringBuilder __sb = new StringBuilder("RetryOperations_result(");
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
    public partial class GetYAPServiceStatus_args : TBase
    {
      /// <summary>
      /// Argument struct for GetYAPServiceStatus, which takes no parameters.
      /// </summary>
      public GetYAPServiceStatus_args() {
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
              // Any field in the input is skipped.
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
          TStruct struc = new TStruct("GetYAPServiceStatus_args");
          oprot.WriteStructBegin(struc);
          TField field = new TField();
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }

      public override string ToString() {
        StringBuilder __sb = new StringBuilder("GetYAPServiceStatus_args(");
        __sb.Append(")");
        return __sb.ToString();
      }
    }

    [Serializable]
    public partial class GetYAPServiceStatus_result : TBase
    {
      /// <summary>
      /// Result of GetYAPServiceStatus: a YAPServiceStatus struct in field 0 and an exception in
      /// field 1.
      /// </summary>
      private YAPServiceStatus _success;
      private YAPServiceAPIException _ex;

      public YAPServiceStatus Success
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

      public YAPServiceAPIException Ex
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

      public GetYAPServiceStatus_result() {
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
                if (field.Type == TType.Struct) {
                  // Each occurrence of field 0 replaces the previous object.
                  Success = new YAPServiceStatus();
                  Success.Read(iprot);
                } else { 
                  TProtocolUtil.Skip(iprot, field.Type);
                }
                break;
              case 1:
                if (field.Type == TType.Struct) {
                  Ex = new YAPServiceAPIException();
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
          TStruct struc = new TStruct("GetYAPServiceStatus_result");
          oprot.WriteStructBegin(struc);
          TField field = new TField();
          // Needs a non-null struct as well as the flag.
          if (this.__isset.success) {
            if (Success != null) {
              field.Name = "Success";
              field.Type = TType.Struct;
              field.ID = 0;
              oprot.WriteFieldBegin(field);
              Success.Write(oprot);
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
        StringBuilder __sb = new StringBuilder("GetYAPServiceStatus_result(");
        bool __first = true;
        if (Success != null && __isset.success) {
          if(!__first) { __sb.Append(", "); }
          __first = false;
          __sb.Append("Success: ");
          __sb.Append(Success== null ? "<null>" : Success.ToString());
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
    public partial class GetYAPServiceInfo_args : TBase
    {
      /// <summary>
      /// Argument struct for GetYAPServiceInfo, which takes no parameters.
      /// </summary>
      public GetYAPServiceInfo_args() {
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
          TStruct struc = new TStruct("GetYAPServiceInfo_args");
          oprot.WriteStructBegin(struc);
          TField field = new TField();
          // Writes an empty struct: begin, Stop, end.
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }

      public override string ToString() {
        StringBuilder __sb = new StringBuilder("GetYAPServiceInfo_args(");
        __sb.Append(")");
        return __sb.ToString();
      }
    }

    [Serializable]
    public partial class GetYAPServiceInfo_result : TBase
    {
      /// <summary>
      /// Result of GetYAPServiceInfo: a YAPServiceInformation struct in field 0 and an exception in
      /// field 1.
      /// </summary>
      private YAPServiceInformation _success;
      private YAPServiceAPIException _ex;

      public YAPServiceInformation Success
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

      public YAPServiceAPIException Ex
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

      public GetYAPServiceInfo_result() {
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
                if (field.Type == TType.Struct) {
                  // Built fresh for each occurrence of field 0.
                  Success = new YAPServiceInformation();
                  Success.Read(iprot);
                } else { 
                  TProtocolUtil.Skip(iprot, field.Type);
                }
                break;
              case 1:
                if (field.Type == TType.Struct) {
                  Ex = new YAPServiceAPIException();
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
          TStruct struc = new TStruct("GetYAPServiceInfo_result");
          oprot.WriteStructBegin(struc);
          TField field = new TField();
          // A flagged but null Success writes nothing and, through the else-if, suppresses Ex too.
          if (this.__isset.success) {
            if (Success != null) {
              field.Name = "Success";
              field.Type = TType.Struct;
              field.ID = 0;
              oprot.WriteFieldBegin(field);
              Success.Write(oprot);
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
        StringBuilder __sb = new StringBuilder("GetYAPServiceInfo_result(");
        bool __first = true;
        if (Success != null && __isset.success) {
          if(!__first) { __sb.Append(", "); }
          __first = false;
          __sb.Append("Success: ");
          __sb.Append(Success== null ? "<null>" : Success.ToString());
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
    public partial class AsyncGetWindowsUsers_args : TBase
    {
      /// <summary>
      /// Argument struct for AsyncGetWindowsUsers: the client ID as I32 field 1.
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

      public AsyncGetWindowsUsers_args() {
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
          TStruct struc = new TStruct("AsyncGetWindowsUsers_args");
          oprot.WriteStructBegin(struc);
          TField field = new TField();
          // Sent only when flagged.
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
        StringBuilder __sb = new StringBuilder("AsyncGetWindowsUsers_args(");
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
    public partial class AsyncGetWindowsUsers_result : TBase
    {
      /// <summary>
      /// Result of AsyncGetWindowsUsers: a bool in field 0 and an exception in field 1.
      /// </summary>
      private bool _success;
      private YAPServiceAPIException _ex;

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

      public YAPServiceAPIException Ex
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

      public AsyncGetWindowsUsers_result() {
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
              case 1:
                if (field.Type == TType.Struct) {
                  Ex = new YAPServiceAPIException();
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
          TStruct struc = new TStruct("AsyncGetWindowsUsers_result");
          oprot.WriteStructBegin(struc);
          TField field = new TField();
          // Writes at most one field, preferring success.
          if (this.__isset.success) {
            field.Name = "Success";
            field.Type = TType.Bool;
            field.ID = 0;
            oprot.WriteFieldBegin(field);
            oprot.WriteBool(Success);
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
        StringBuilder __sb = new StringBuilder("AsyncGetWindowsUsers_result(");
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
    public partial class ChangePassword_args : TBase
    {
      /// <summary>
      /// Argument struct for ChangePassword: the client ID (1) and a CredentialChange struct (2).
      /// </summary>
      private int _clientId;
      private CredentialChange _newCredential;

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

      public CredentialChange NewCredential
      {
        get
        {
          return _newCredential;
        }
        set
        {
          __isset.newCredential = true;
          this._newCredential = value;
        }
      }

      public Isset __isset;
      [Serializable]
      public struct Isset {
        public bool clientId;
        public bool newCredential;
      }

      public ChangePassword_args() {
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
                if (field.Type == TType.Struct) {
                  // A fresh CredentialChange is created for each occurrence of field 2.
                  NewCredential = new CredentialChange();
                  NewCredential.Read(iprot);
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
          TStruct struc = new TStruct("ChangePassword_args");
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
          // Omitted when null, even if flagged.
          if (NewCredential != null && __isset.newCredential) {
            field.Name = "newCredential";
            field.Type = TType.Struct;
            field.ID = 2;
            oprot.WriteFieldBegin(field);
            NewCredential.Write(oprot);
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
        StringBuilder __sb = new StringBuilder("ChangePassword_args(");
        bool __first = true;
        if (__isset.clientId) {
          if(!__first) { __sb.Append(", "); }
          __first = false;
          __sb.Append("ClientId: ");
          __sb.Append(ClientId);
        }
        if (NewCredential != null && __isset.newCredential) {
          if(!__first) { __sb.Append(", "); }
          __first = false;
          __sb.Append("NewCredential: ");
          __sb.Append(NewCredential== null ? "<null>" : NewCredential.ToString());
        }
        __sb.Append(")");
        return __sb.ToString();
      }
    }

    [Serializable]
    public partial class ChangePassword_result : TBase
    {
      /// <summary>
      /// Result of ChangePassword: a bool in field 0 and an exception in field 1.
      /// </summary>
      private bool _success;
      private YAPServiceAPIException _ex;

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

      public YAPServiceAPIException Ex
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

      public ChangePassword_result() {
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
              case 1:
                if (field.Type == TType.Struct) {
                  Ex = new YAPServiceAPIException();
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
          TStruct struc = new TStruct("ChangePassword_result");
          oprot.WriteStructBegin(struc);
          TField field = new TField();
          // Success outranks Ex.
          if (this.__isset.success) {
            field.Name = "Success";
            field.Type = TType.Bool;
            field.ID = 0;
            oprot.WriteFieldBegin(field);
            oprot.WriteBool(Success);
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
        StringBuilder __sb = new StringBuilder("ChangePassword_result(");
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
    public partial class ChangePasswordWName_args : TBase
    {
      /// <summary>
      /// Argument struct for ChangePasswordWName: the client ID (1) and a PasswordChange struct
      /// (2). It uses the same IDs as ChangePassword_args but a different struct type in field 2.
      /// </summary>
      private int _clientId;
      private PasswordChange _newPassword;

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

      public PasswordChange NewPassword
      {
        get
        {
          return _newPassword;
        }
        set
        {
          __isset.newPassword = true;
          this._newPassword = value;
        }
      }

      public Isset __isset;
      [Serializable]
      public struct Isset {
        public bool clientId;
        public bool newPassword;
      }

      public ChangePasswordWName_args() {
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
                if (field.Type == TType.Struct) {
                  // A new PasswordChange is read for each occurrence of field 2.
                  NewPassword = new PasswordChange();
                  NewPassword.Read(iprot);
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
          TStruct struc = new TStruct("ChangePasswordWName_args");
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
          // Written only when flagged and non-null.
          if (NewPassword != null && __isset.newPassword) {
            field.Name = "newPassword";
            field.Type = TType.Struct;
            field.ID = 2;
            oprot.WriteFieldBegin(field);
            NewPassword.Write(oprot);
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
        StringBuilder __sb = new StringBuilder("ChangePasswordWName_args(");
        bool __first = true;
        if (__isset.clientId) {
          if(!__first) { __sb.Append(", "); }
          __first = false;
          __sb.Append("ClientId: ");
          __sb.Append(ClientId);
        }
        if (NewPassword != null && __isset.newPassword) {
          if(!__first) { __sb.Append(", "); }
          __first = false;
          __sb.Append("NewPassword: ");
          __sb.Append(NewPassword== null ? "<null>" : NewPassword.ToString());
        }
        __sb.Append(")");
        return __sb.ToString();
      }
    }

    [Serializable]
    public partial class ChangePasswordWName_result : TBase
    {
      /// <summary>
      /// Result of ChangePasswordWName: a bool in field 0 and an exception in field 1.
      /// </summary>
      private bool _success;
      private YAPServiceAPIException _ex;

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

      public YAPServiceAPIException Ex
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

      public ChangePasswordWName_result() {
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
              case 1:
                if (field.Type == TType.Struct) {
                  Ex = new YAPServiceAPIException();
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
          TStruct struc = new TStruct("ChangePasswordWName_result");
          oprot.WriteStructBegin(struc);
          TField field = new TField();
          // Writes at most one field, success first.
          if (this.__isset.success) {
            field.Name = "Success";
            field.Type = TType.Bool;
            field.ID = 0;
            oprot.WriteFieldBegin(field);
            oprot.WriteBool(Success);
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
        StringBuilder __sb = new StringBuilder("ChangePasswordWName_result(");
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
    public partial class GetRemoteUsers_args : TBase
    {
      /// <summary>
      /// Argument struct for GetRemoteUsers: the client ID (1), ActiveUserSid (2),
      /// HasActiveUserFPEnrollments (3) and email (4).
      /// </summary>
      private int _clientId;
      private string _activeUserSid;
      /// <summary>
      /// A bool: once it is assigned, false is sent explicitly.
      /// </summary>
      private bool _hasActiveUserFPEnrollments;
      private string _email;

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

      public string ActiveUserSid
      {
        get
        {
          return _activeUserSid;
        }
        set
        {
          __isset.activeUserSid = true;
          this._activeUserSid = value;
        }
      }

      public bool HasActiveUserFPEnrollments
      {
        get
        {
          return _hasActiveUserFPEnrollments;
        }
        set
        {
          __isset.hasActiveUserFPEnrollments = true;
          this._hasActiveUserFPEnrollments = value;
        }
      }

      public string Email
      {
        get
        {
          return _email;
        }
        set
        {
          __isset.email = true;
          this._email = value;
        }
      }

      public Isset __isset;
      [Serializable]
      public struct Isset {
        public bool clientId;
        public bool activeUserSid;
        public bool hasActiveUserFPEnrollments;
        public bool email;
      }

      public GetRemoteUsers_args() {
      }

      /// <summary>
      /// IDs 2 and 4 expect String, and ID 3 expects Bool.
      /// </summary>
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
                if (field.Type == TType.String) {
                  ActiveUserSid = iprot.ReadString();
                } else { 
                  TProtocolUtil.Skip(iprot, field.Type);
                }
                break;
              case 3:
                if (field.Type == TType.Bool) {
                  HasActiveUserFPEnrollments = iprot.ReadBool();
                } else { 
                  TProtocolUtil.Skip(iprot, field.Type);
                }
                break;
              case 4:
                if (field.Type == TType.String) {
                  Email = iprot.ReadString();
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
          TStruct struc = new TStruct("GetRemoteUsers_args");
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
          if (ActiveUserSid != null && __isset.activeUserSid) {
            field.Name = "activeUserSid";
            field.Type = TType.String;
            field.ID = 2;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(ActiveUserSid);
            oprot.WriteFieldEnd();
          }
          // There is no null check for the bool; the flag alone decides.
          if (__isset.hasActiveUserFPEnrollments) {
            field.Name = "hasActiveUserFPEnrollments";
            field.Type = TType.Bool;
            field.ID = 3;
            oprot.WriteFieldBegin(field);
            oprot.WriteBool(HasActiveUserFPEnrollments);
            oprot.WriteFieldEnd();
          }
          if (Email != null && __isset.email) {
            field.Name = "email";
            field.Type = TType.String;
            field.ID = 4;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(Email);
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
        StringBuilder __sb = new StringBuilder("GetRemoteUsers_args(");
        bool __first = true;
        if (__isset.clientId) {
          if(!__first) { __sb.Append(", "); }
          __first = false;
          __sb.Append("ClientId: ");
          __sb.Append(ClientId);
        }
        if (ActiveUserSid != null && __isset.activeUserSid) {
          if(!__first) { __sb.Append(", "); }
          __first = false;
          __sb.Append("ActiveUserSid: ");
          __sb.Append(ActiveUserSid);
        }
        if (__isset.hasActiveUserFPEnrollments) {
          if(!__first) { __sb.Append(", "); }
          __first = false;
          __sb.Append("HasActiveUserFPEnrollments: ");
          __sb.Append(HasActiveUserFPEnrollments);
        }
        if (Email != null && __isset.email) {
          if(!__first) { __sb.Append(", "); }
          __first = false;
          __sb.Append("Email: ");
          __sb.Append(Email);
        }
        __sb.Append(")");
        return __sb.ToString();
      }
    }

    [Serializable]
    public partial class GetRemoteUsers_result : TBase
    {
      /// <summary>
      /// Result of GetRemoteUsers: a GetRemoteUsersResponse struct in field 0 and an exception in
      /// field 1.
      /// </summary>
      private GetRemoteUsersResponse _success;
      private YAPServiceAPIException _ex;

      public GetRemoteUsersResponse Success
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

      public YAPServiceAPIException Ex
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

      public GetRemoteUsers_result() {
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
                if (field.Type == TType.Struct) {
                  Success = new GetRemoteUsersResponse();
                  Success.Read(iprot);
                } else { 
                  TProtocolUtil.Skip(iprot, field.Type);
                }
                break;
              case 1:
                if (field.Type == TType.Struct) {
                  Ex = new YAPServiceAPIException();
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
          TStruct struc = new TStruct("GetRemoteUsers_result");
          oprot.WriteStructBegin(struc);
          TField field = new TField();
          // Needs the flag and a non-null value. If the flag is set but the value is null, the
          // else-if still blocks Ex.
          if (this.__isset.success) {
            if (Success != null) {
              field.Name = "Success";
              field.Type = TType.Struct;
              field.ID = 0;
              oprot.WriteFieldBegin(field);
              Success.Write(oprot);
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
        StringBuilder __sb = new StringBuilder("GetRemoteUsers_result(");
        bool __first = true;
        if (Success != null && __isset.success) {
          if(!__first) { __sb.Append(", "); }
          __first = false;
          __sb.Append("Success: ");
          __sb.Append(Success== null ? "<null>" : Success.ToString());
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
    public partial class CleanupOperation_args : TBase
    {
      /// <summary>
      /// Argument struct for CleanupOperation: the client ID (1) and Op, a CleanupOperationID sent
      /// as I32 (2).
      /// </summary>
      private int _clientId;
      private CleanupOperationID _op;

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

      public CleanupOperationID Op
      {
        get
        {
          return _op;
        }
        set
        {
          __isset.op = true;
          this._op = value;
        }
      }

      public Isset __isset;
      [Serializable]
      public struct Isset {
        public bool clientId;
        public bool op;
      }

      public CleanupOperation_args() {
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
                  // Cast without a range check.
                  Op = (CleanupOperationID)iprot.ReadI32();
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
          TStruct struc = new TStruct("CleanupOperation_args");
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
          // Written on the flag alone.
          if (__isset.op) {
            field.Name = "op";
            field.Type = TType.I32;
            field.ID = 2;
            oprot.WriteFieldBegin(field);
            oprot.WriteI32((int)Op);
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
        StringBuilder __sb = new StringBuilder("CleanupOperation_args(");
        bool __first = true;
        if (__isset.clientId) {
          if(!__first) { __sb.Append(", "); }
          __first = false;
          __sb.Append("ClientId: ");
          __sb.Append(ClientId);
        }
        if (__isset.op) {
          if(!__first) { __sb.Append(", "); }
          __first = false;
          __sb.Append("Op: ");
          __sb.Append(Op);
        }
        __sb.Append(")");
        return __sb.ToString();
      }
    }

    [Serializable]
    public partial class CleanupOperation_result : TBase
    {
      /// <summary>
      /// Result of CleanupOperation: a bool in field 0 and an exception in field 1.
      /// </summary>
      private bool _success;
      private YAPServiceAPIException _ex;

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

      public YAPServiceAPIException Ex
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

      public CleanupOperation_result() {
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
              case 1:
                if (field.Type == TType.Struct) {
                  Ex = new YAPServiceAPIException();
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
          TStruct struc = new TStruct("CleanupOperation_result");
          oprot.WriteStructBegin(struc);
          TField field = new TField();
          // Success is preferred over Ex.
          if (this.__isset.success) {
            field.Name = "Success";
            field.Type = TType.Bool;
            field.ID = 0;
            oprot.WriteFieldBegin(field);
            oprot.WriteBool(Success);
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
        StringBuilder __sb = new StringBuilder("CleanupOperation_result(");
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
    public partial class ReportMetric_args : TBase
    {
      /// <summary>
      /// Argument struct for ReportMetric: the client ID (1), EventSource (2), EventId (3),
      /// Severity (4), Json (5) and Category (6).
      /// </summary>
      private int _clientId;
      private string _eventSource;
      private int _eventId;
      /// <summary>
      /// Severity is a plain int, not an enum, so any 32-bit value passes through unchanged.
      /// </summary>
      private int _severity;
      private string _json;
      private string _category;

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

      public string EventSource
      {
        get
        {
          return _eventSource;
        }
        set
        {
          __isset.eventSource = true;
          this._eventSource = value;
        }
      }

      public int EventId
      {
        get
        {
          return _eventId;
        }
        set
        {
          __isset.eventId = true;
          this._eventId = value;
        }
      }

      public int Severity
      {
        get
        {
          return _severity;
        }
        set
        {
          __isset.severity = true;
          this._severity = value;
        }
      }

      public string Json
      {
        get
        {
          return _json;
        }
        set
        {
          __isset.json = true;
          this._json = value;
        }
      }

      public string Category
      {
        get
        {
          return _category;
        }
        set
        {
          __isset.category = true;
          this._category = value;
        }
      }

      public Isset __isset;
      [Serializable]
      public struct Isset {
        public bool clientId;
        public bool eventSource;
        public bool eventId;
        public bool severity;
        public bool json;
        public bool category;
      }

      public ReportMetric_args() {
      }

      /// <summary>
      /// IDs 1, 3 and 4 expect I32; IDs 2, 5 and 6 expect String.
      /// </summary>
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
                if (field.Type == TType.String) {
                  EventSource = iprot.ReadString();
                } else { 
                  TProtocolUtil.Skip(iprot, field.Type);
                }
                break;
              case 3:
                if (field.Type == TType.I32) {
                  EventId = iprot.ReadI32();
                } else { 
                  TProtocolUtil.Skip(iprot, field.Type);
                }
                break;
              case 4:
                if (field.Type == TType.I32) {
                  Severity = iprot.ReadI32();
                } else { 
                  TProtocolUtil.Skip(iprot, field.Type);
                }
                break;
              case 5:
                if (field.Type == TType.String) {
                  // Json is read as an ordinary string; nothing here parses or validates it.
                  Json = iprot.ReadString();
                } else { 
                  TProtocolUtil.Skip(iprot, field.Type);
                }
                break;
              case 6:
                if (field.Type == TType.String) {
                  Category = iprot.ReadString();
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
          TStruct struc = new TStruct("ReportMetric_args");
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
          if (EventSource != null && __isset.eventSource) {
            field.Name = "eventSource";
            field.Type = TType.String;
            field.ID = 2;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(EventSource);
            oprot.WriteFieldEnd();
          }
          // EventId and Severity are sent whenever flagged, so 0 is transmitted rather than
          // omitted.
          if (__isset.eventId) {
            field.Name = "eventId";
            field.Type = TType.I32;
            field.ID = 3;
            oprot.WriteFieldBegin(field);
            oprot.WriteI32(EventId);
            oprot.WriteFieldEnd();
          }
          if (__isset.severity) {
            field.Name = "severity";
            field.Type = TType.I32;
            field.ID = 4;
            oprot.WriteFieldBegin(field);
            oprot.WriteI32(Severity);
            oprot.WriteFieldEnd();
          }
          // Json is omitted when null and otherwise sent as it is, including when empty.
          if (Json != null && __isset.json) {
            field.Name = "json";
            field.Type = TType.String;
            field.ID = 5;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(Json);
            oprot.WriteFieldEnd();
          }
          if (Category != null && __isset.category) {
            field.Name = "category";
            field.Type = TType.String;
            field.ID = 6;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(Category);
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
        StringBuilder __sb = new StringBuilder("ReportMetric_args(");
        bool __first = true;
        if (__isset.clientId) {
          if(!__first) { __sb.Append(", "); }
          __first = false;
          __sb.Append("ClientId: ");
          __sb.Append(ClientId);
        }
        if (EventSource != null && __isset.eventSource) {
          if(!__first) { __sb.Append(", "); }
          __first = false;
          __sb.Append("EventSource: ");
          __sb.Append(EventSource);
        }
        if (__isset.eventId) {
          if(!__first) { __sb.Append(", "); }
          __first = false;
          __sb.Append("EventId: ");
          __sb.Append(EventId);
        }
        if (__isset.severity) {
          if(!__first) { __sb.Append(", "); }
          __first = false;
          __sb.Append("Severity: ");
          __sb.Append(Severity);
        }
        if (Json != null && __isset.json) {
          if(!__first) { __sb.Append(", "); }
          __first = false;
          __sb.Append("Json: ");
          __sb.Append(Json);
        }
        if (Category != null && __isset.category) {
          if(!__first) { __sb.Append(", "); }
          __first = false;
          __sb.Append("Category: ");
          __sb.Append(Category);
        }
        __sb.Append(")");
        return __sb.ToString();
      }
    }

    [Serializable]
    public partial class ReportMetric_result : TBase
    {
      /// <summary>
      /// Result of ReportMetric: a bool in field 0 and an exception in field 1.
      /// </summary>
      private bool _success;
      private YAPServiceAPIException _ex;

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

      public YAPServiceAPIException Ex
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

      public ReportMetric_result() {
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
              case 1:
                if (field.Type == TType.Struct) {
                  Ex = new YAPServiceAPIException();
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
          TStruct struc = new TStruct("ReportMetric_result");
          oprot.WriteStructBegin(struc);
          TField field = new TField();
          // Writes at most one field, success first.
          if (this.__isset.success) {
            field.Name = "Success";
            field.Type = TType.Bool;
            field.ID = 0;
            oprot.WriteFieldBegin(field);
            oprot.WriteBool(Success);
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
        StringBuilder __sb = new StringBuilder("ReportMetric_result(");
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
    public partial class ReportLog_args : TBase
    {
      /// <summary>
      /// Argument struct for ReportLog: the client ID (1) and a LogData struct (2).
      /// </summary>
      private int _clientId;
      private LogData _data;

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

      public LogData Data
      {
        get
        {
          return _data;
        }
        set
        {
          __isset.data = true;
          this._data = value;
        }
      }

      public Isset __isset;
      [Serializable]
      public struct Isset {
        public bool clientId;
        public bool data;
      }

      public ReportLog_args() {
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
                if (field.Type == TType.Struct) {
                  // A new LogData is read for each occurrence of field 2.
                  Data = new LogData();
                  Data.Read(iprot);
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
          TStruct struc = new TStruct("ReportLog_args");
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
          // Omitted when null.
          if (Data != null && __isset.data) {
            field.Name = "data";
            field.Type = TType.Struct;
            field.ID = 2;
            oprot.WriteFieldBegin(field);
            Data.Write(oprot);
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
        StringBuilder __sb = new StringBuilder("ReportLog_args(");
        bool __first = true;
        if (__isset.clientId) {
          if(!__first) { __sb.Append(", "); }
          __first = false;
          __sb.Append("ClientId: ");
          __sb.Append(ClientId);
        }
        if (Data != null && __isset.data) {
          if(!__first) { __sb.Append(", "); }
          __first = false;
          __sb.Append("Data: ");
          __sb.Append(Data== null ? "<null>" : Data.ToString());
        }
        __sb.Append(")");
        return __sb.ToString();
      }
    }

    [Serializable]
    public partial class ReportLog_result : TBase
    {
      /// <summary>
      /// Result of ReportLog: a bool in field 0 and an exception in field 1.
      /// </summary>
      private bool _success;
      private YAPServiceAPIException _ex;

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

      public YAPServiceAPIException Ex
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

      public ReportLog_result() {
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
              case 1:
                if (field.Type == TType.Struct) {
                  Ex = new YAPServiceAPIException();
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
          TStruct struc = new TStruct("ReportLog_result");
          oprot.WriteStructBegin(struc);
          TField field = new TField();
          // Success is preferred.
          if (this.__isset.success) {
            field.Name = "Success";
            field.Type = TType.Bool;
            field.ID = 0;
            oprot.WriteFieldBegin(field);
            oprot.WriteBool(Success);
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
        StringBuilder __sb = new StringBuilder("ReportLog_result(");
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
    public partial class ReportInstrumentation_args : TBase
    {
      /// <summary>
      /// Argument struct for ReportInstrumentation: the client ID (1) and an InstrumentationData
      /// struct (2).
      /// </summary>
      private int _clientId;
      private InstrumentationData _data;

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

      public InstrumentationData Data
      {
        get
        {
          return _data;
        }
        set
        {
          __isset.data = true;
          this._data = value;
        }
      }

      public Isset __isset;
      [Serializable]
      public struct Isset {
        public bool clientId;
        public bool data;
      }

      public ReportInstrumentation_args() {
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
                if (field.Type == TType.Struct) {
                  // A fresh InstrumentationData is created each time field 2 appears.
                  Data = new InstrumentationData();
                  Data.Read(iprot);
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
          TStruct struc = new TStruct("ReportInstrumentation_args");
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
          // Requires both the flag and a non-null value.
          if (Data != null && __isset.data) {
            field.Name = "data";
            field.Type = TType.Struct;
            field.ID = 2;
            oprot.WriteFieldBegin(field);
            Data.Write(oprot);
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
        StringBuilder __sb = new StringBuilder("ReportInstrumentation_args(");
        bool __first = true;
        if (__isset.clientId) {
          if(!__first) { __sb.Append(", "); }
          __first = false;
          __sb.Append("ClientId: ");
          __sb.Append(ClientId);
        }
        if (Data != null && __isset.data) {
          if(!__first) { __sb.Append(", "); }
          __first = false;
          __sb.Append("Data: ");
          __sb.Append(Data== null ? "<null>" : Data.ToString());
        }
        __sb.Append(")");
        return __sb.ToString();
      }
    }

    [Serializable]
    public partial class ReportInstrumentation_result : TBase
    {
      /// <summary>
      /// Result of ReportInstrumentation: a bool in field 0 and an exception in field 1.
      /// </summary>
      private bool _success;
      private YAPServiceAPIException _ex;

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

      public YAPServiceAPIException Ex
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

      public ReportInstrumentation_result() {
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
              case 1:
                if (field.Type == TType.Struct) {
                  Ex = new YAPServiceAPIException();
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
          TStruct struc = new TStruct("ReportInstrumentation_result");
          oprot.WriteStructBegin(struc);
          TField field = new TField();
          // Success is written first.
          if (this.__isset.success) {
            field.Name = "Success";
            field.Type = TType.Bool;
            field.ID = 0;
            oprot.WriteFieldBegin(field);
            oprot.WriteBool(Success);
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
        StringBuilder __sb = new StringBuilder("ReportInstrumentation_result(");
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
    public partial class RemoteSessionSync_args : TBase
    {
      /// <summary>
      /// Argument struct for RemoteSessionSync: the client ID (1), OAuthTransId (2), SyncOperation
      /// (3), email (4) and CloudAction (5).
      /// </summary>
      private int _clientId;
      /// <summary>
      /// OAuthTransId is field 2 here, not 3 as in AsyncHybridEnrollment_args or 4 as in
      /// AsyncAddDevice_args; each struct keeps its own numbering.
      /// </summary>
      private string _OAuthTransId;
      private SyncOperation _operation;
      private string _email;
      private CloudAction _action;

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

      public string OAuthTransId
      {
        get
        {
          return _OAuthTransId;
        }
        set
        {
          __isset.OAuthTransId = true;
          this._OAuthTransId = value;
        }
      }

      public SyncOperation Operation
      {
        get
        {
          return _operation;
        }
        set
        {
          __isset.operation = true;
          this._operation = value;
        }
      }

      public string Email
      {
        get
        {
          return _email;
        }
        set
        {
          __isset.email = true;
          this._email = value;
        }
      }

      public CloudAction Action
      {
        get
        {
          return _action;
        }
        set
        {
          __isset.action = true;
          this._action = value;
        }
      }

      public Isset __isset;
      [Serializable]
      public struct Isset {
        public bool clientId;
        public bool OAuthTransId;
        public bool operation;
        public bool email;
        public bool action;
      }

      public RemoteSessionSync_args() {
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
                if (field.Type == TType.String) {
                  OAuthTransId = iprot.ReadString();
                } else { 
                  TProtocolUtil.Skip(iprot, field.Type);
                }
                break;
              case 3:
                if (field.Type == TType.I32) {
                  // Both enums here are cast from I32 unchecked.
                  Operation = (SyncOperation)iprot.ReadI32();
                } else { 
                  TProtocolUtil.Skip(iprot, field.Type);
                }
                break;
              case 4:
                if (field.Type == TType.String) {
                  Email = iprot.ReadString();
                } else { 
                  TProtocolUtil.Skip(iprot, field.Type);
                }
                break;
              case 5:
                if (field.Type == TType.I32) {
                  Action = (CloudAction)iprot.ReadI32();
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
          TStruct struc = new TStruct("RemoteSessionSync_args");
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
          if (OAuthTransId != null && __isset.OAuthTransId) {
            field.Name = "OAuthTransId";
            field.Type = TType.String;
            field.ID = 2;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(OAuthTransId);
            oprot.WriteFieldEnd();
          }
          // Enum fields are written on their flags alone; string fields are written only when also
          // non-null.
          if (__isset.operation) {
            field.Name = "operation";
            field.Type = TType.I32;
            field.ID = 3;
            oprot.WriteFieldBegin(field);
            oprot.WriteI32((int)Operation);
            oprot.WriteFieldEnd();
          }
          if (Email != null && __isset.email) {
            field.Name = "email";
            field.Type = TType.String;
            field.ID = 4;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(Email);
            oprot.WriteFieldEnd();
          }
          if (__isset.action) {
            field.Name = "action";
            field.Type = TType.I32;
            field.ID = 5;
            oprot.WriteFieldBegin(field);
            oprot.WriteI32((int)Action);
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
        StringBuilder __sb = new StringBuilder("RemoteSessionSync_args(");
        bool __first = true;
        if (__isset.clientId) {
          if(!__first) { __sb.Append(", "); }
          __first = false;
          __sb.Append("ClientId: ");
          __sb.Append(ClientId);
        }
        if (OAuthTransId != null && __isset.OAuthTransId) {
          if(!__first) { __sb.Append(", "); }
          __first = false;
          __sb.Append("OAuthTransId: ");
          __sb.Append(OAuthTransId);
        }
        if (__isset.operation) {
          if(!__first) { __sb.Append(", "); }
          __first = false;
          __sb.Append("Operation: ");
          __sb.Append(Operation);
        }
        if (Email != null && __isset.email) {
          if(!__first) { __sb.Append(", "); }
          __first = false;
          __sb.Append("Email: ");
          __sb.Append(Email);
        }
        if (__isset.action) {
          if(!__first) { __sb.Append(", "); }
          __first = false;
          __sb.Append("Action: ");
          __sb.Append(Action);
        }
        __sb.Append(")");
        return __sb.ToString();
      }
    }

    [Serializable]
    public partial class RemoteSessionSync_result : TBase
    {
      /// <summary>
      /// Result of RemoteSessionSync: a bool in field 0 and an exception in field 1.
      /// </summary>
      private bool _success;
      private YAPServiceAPIException _ex;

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

      public YAPServiceAPIException Ex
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

      public RemoteSessionSync_result() {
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
              case 1:
                if (field.Type == TType.Struct) {
                  Ex = new YAPServiceAPIException();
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
          TStruct struc = new TStruct("RemoteSessionSync_result");
          oprot.WriteStructBegin(struc);
          TField field = new TField();
          // Success is written first.
          if (this.__isset.success) {
            field.Name = "Success";
            field.Type = TType.Bool;
            field.ID = 0;
            oprot.WriteFieldBegin(field);
            oprot.WriteBool(Success);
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
        StringBuilder __sb = new StringBuilder("RemoteSessionSync_result(");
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
    public partial class RemoteUsersSync_args : TBase
    {
      /// <summary>
      /// Argument struct for RemoteUsersSync: the client ID (1) and Arguments as a String (2).
      /// </summary>
      private int _clientId;
      private string _arguments;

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

      public string Arguments
      {
        get
        {
          return _arguments;
        }
        set
        {
          __isset.arguments = true;
          this._arguments = value;
        }
      }

      public Isset __isset;
      [Serializable]
      public struct Isset {
        public bool clientId;
        public bool arguments;
      }

      public RemoteUsersSync_args() {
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
                if (field.Type == TType.String) {
                  // Read as a single opaque string.
                  Arguments = iprot.ReadString();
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
          TStruct struc = new TStruct("RemoteUsersSync_args");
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
          // Omitted when null.
          if (Arguments != null && __isset.arguments) {
            field.Name = "arguments";
            field.Type = TType.String;
            field.ID = 2;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(Arguments);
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
        StringBuilder __sb = new StringBuilder("RemoteUsersSync_args(");
        bool __first = true;
        if (__isset.clientId) {
          if(!__first) { __sb.Append(", "); }
          __first = false;
          __sb.Append("ClientId: ");
          __sb.Append(ClientId);
        }
        if (Arguments != null && __isset.arguments) {
          if(!__first) { __sb.Append(", "); }
          __first = false;
          __sb.Append("Arguments: ");
          __sb.Append(Arguments);
        }
        __sb.Append(")");
        return __sb.ToString();
      }
    }

    [Serializable]
    public partial class RemoteUsersSync_result : TBase
    {
      /// <summary>
      /// Result of RemoteUsersSync: a bool in field 0 and an exception in field 1.
      /// </summary>
      private bool _success;
      private YAPServiceAPIException _ex;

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

      public YAPServiceAPIException Ex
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

      public RemoteUsersSync_result() {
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
              case 1:
                if (field.Type == TType.Struct) {
                  Ex = new YAPServiceAPIException();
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
          TStruct struc = new TStruct("RemoteUsersSync_result");
          oprot.WriteStructBegin(struc);
          TField field = new TField();
          // Success is preferred.
          if (this.__isset.success) {
            field.Name = "Success";
            field.Type = TType.Bool;
            field.ID = 0;
            oprot.WriteFieldBegin(field);
            oprot.WriteBool(Success);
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
        StringBuilder __sb = new StringBuilder("RemoteUsersSync_result(");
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
    public partial class SignPacket_args : TBase
    {
      /// <summary>
      /// Argument struct for SignPacket: the client ID (1) and InputData as a String (2).
      /// </summary>
      private int _clientId;
      private string _inputData;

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

      public string InputData
      {
        get
        {
          return _inputData;
        }
        set
        {
          __isset.inputData = true;
          this._inputData = value;
        }
      }

      public Isset __isset;
      [Serializable]
      public struct Isset {
        public bool clientId;
        public bool inputData;
      }

      public SignPacket_args() {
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
                if (field.Type == TType.String) {
                  InputData = iprot.ReadString();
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
          TStruct struc = new TStruct("SignPacket_args");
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
          // An empty string is still non-null and is sent as a zero-length string.
          if (InputData != null && __isset.inputData) {
            field.Name = "inputData";
            field.Type = TType.String;
            field.ID = 2;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(InputData);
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
        StringBuilder __sb = new StringBuilder("SignPacket_args(");
        bool __first = true;
        if (__isset.clientId) {
          if(!__first) { __sb.Append(", "); }
          __first = false;
          __sb.Append("ClientId: ");
          __sb.Append(ClientId);
        }
        if (InputData != null && __isset.inputData) {
          if(!__first) { __sb.Append(", "); }
          __first = false;
          __sb.Append("InputData: ");
          __sb.Append(InputData);
        }
        __sb.Append(")");
        return __sb.ToString();
      }
    }

    [Serializable]
    public partial class SignPacket_result : TBase
    {
      /// <summary>
      /// Result of SignPacket: a string in field 0 and an exception in field 1.
      /// </summary>
      private string _success;
      private YAPServiceAPIException _ex;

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

      public YAPServiceAPIException Ex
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

      public SignPacket_result() {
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
                  // An empty string read from the wire is non-null and raises the flag.
                  Success = iprot.ReadString();
                } else { 
                  TProtocolUtil.Skip(iprot, field.Type);
                }
                break;
              case 1:
                if (field.Type == TType.Struct) {
                  Ex = new YAPServiceAPIException();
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
          TStruct struc = new TStruct("SignPacket_result");
          oprot.WriteStructBegin(struc);
          TField field = new TField();
          if (this.__isset.success) {
            // A string success needs a non-null value. If it is flagged but null, an empty struct
            // is written and the else-if still keeps Ex out.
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
        StringBuilder __sb = new StringBuilder("SignPacket_result(");
        bool __first = true;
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

    [Serializable]
    public partial class GetDeviceContext_args : TBase
    {
      /// <summary>
      /// Argument struct for GetDeviceContext: the client ID (1) and Request as a String (2).
      /// </summary>
      private int _clientId;
      private string _request;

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

      public string Request
      {
        get
        {
          return _request;
        }
        set
        {
          __isset.request = true;
          this._request = value;
        }
      }

      public Isset __isset;
      [Serializable]
      public struct Isset {
        public bool clientId;
        public bool request;
      }

      public GetDeviceContext_args() {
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
                if (field.Type == TType.String) {
                  Request = iprot.ReadString();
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
          TStruct struc = new TStruct("GetDeviceContext_args");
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
          // Omitted when null.
          if (Request != null && __isset.request) {
            field.Name = "request";
            field.Type = TType.String;
            field.ID = 2;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(Request);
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
        StringBuilder __sb = new StringBuilder("GetDeviceContext_args(");
        bool __first = true;
        if (__isset.clientId) {
          if(!__first) { __sb.Append(", "); }
          __first = false;
          __sb.Append("ClientId: ");
          __sb.Append(ClientId);
        }
        if (Request != null && __isset.request) {
          if(!__first) { __sb.Append(", "); }
          __first = false;
          __sb.Append("Request: ");
          __sb.Append(Request);
        }
        __sb.Append(")");
        return __sb.ToString();
      }
    }

    [Serializable]
    public partial class GetDeviceContext_result : TBase
    {
      /// <summary>
      /// Result of GetDeviceContext: a string in field 0 and an exception in field 1.
      /// </summary>
      private string _success;
      private YAPServiceAPIException _ex;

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

      public YAPServiceAPIException Ex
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

      public GetDeviceContext_result() {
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
                  Ex = new YAPServiceAPIException();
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
          TStruct struc = new TStruct("GetDeviceContext_result");
          oprot.WriteStructBegin(struc);
          TField field = new TField();
          if (this.__isset.success) {
            // A non-null value is required in addition to the flag.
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
        StringBuilder __sb = new StringBuilder("GetDeviceContext_result(");
        bool __first = true;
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

    [Serializable]
    public partial class SetLocalSetting_args : TBase
    {
      /// <summary>
      /// Argument struct for SetLocalSetting: the client ID (1) and a YAPLocalSetting (2).
      /// </summary>
      private int _clientId;
      private YAPLocalSetting _setting;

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

      public YAPLocalSetting Setting
      {
        get
        {
          return _setting;
        }
        set
        {
          __isset.setting = true;
          this._setting = value;
        }
      }

      public Isset __isset;
      [Serializable]
      public struct Isset {
        public bool clientId;
        public bool setting;
      }

      public SetLocalSetting_args() {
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
                if (field.Type == TType.Struct) {
                  // The nested setting's Read fills only the fields present in the input; the rest
                  // stay null with their flags clear.
                  Setting = new YAPLocalSetting();
                  Setting.Read(iprot);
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
          TStruct struc = new TStruct("SetLocalSetting_args");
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
          // The nested setting writes only its own flagged, non-null fields.
          if (Setting != null && __isset.setting) {
            field.Name = "setting";
            field.Type = TType.Struct;
            field.ID = 2;
            oprot.WriteFieldBegin(field);
            Setting.Write(oprot);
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
        StringBuilder __sb = new StringBuilder("SetLocalSetting_args(");
        bool __first = true;
        if (__isset.clientId) {
          if(!__first) { __sb.Append(", "); }
          __first = false;
          __sb.Append("ClientId: ");
          __sb.Append(ClientId);
        }
        if (Setting != null && __isset.setting) {
          if(!__first) { __sb.Append(", "); }
          __first = false;
          __sb.Append("Setting: ");
          __sb.Append(Setting== null ? "<null>" : Setting.ToString());
        }
        __sb.Append(")");
        return __sb.ToString();
      }
    }

    [Serializable]
    public partial class SetLocalSetting_result : TBase
    {
      /// <summary>
      /// Result of SetLocalSetting: a bool in field 0 and an exception in field 1.
      /// </summary>
      private bool _success;
      private YAPServiceAPIException _ex;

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

      public YAPServiceAPIException Ex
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

      public SetLocalSetting_result() {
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
              case 1:
                if (field.Type == TType.Struct) {
                  Ex = new YAPServiceAPIException();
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
          TStruct struc = new TStruct("SetLocalSetting_result");
          oprot.WriteStructBegin(struc);
          TField field = new TField();
          // Success is written first.
          if (this.__isset.success) {
            field.Name = "Success";
            field.Type = TType.Bool;
            field.ID = 0;
            oprot.WriteFieldBegin(field);
            oprot.WriteBool(Success);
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
        StringBuilder __sb = new StringBuilder("SetLocalSetting_result(");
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
    public partial class GetLocalSetting_args : TBase
    {
      /// <summary>
      /// Argument struct for GetLocalSetting: the client ID (1) and SettingID as a String (2).
      /// </summary>
      private int _clientId;
      private string _settingID;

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

      public string SettingID
      {
        get
        {
          return _settingID;
        }
        set
        {
          __isset.settingID = true;
          this._settingID = value;
        }
      }

      public Isset __isset;
      [Serializable]
      public struct Isset {
        public bool clientId;
        public bool settingID;
      }

      public GetLocalSetting_args() {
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
                if (field.Type == TType.String) {
                  SettingID = iprot.ReadString();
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
          TStruct struc = new TStruct("GetLocalSetting_args");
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
          // Omitted when null.
          if (SettingID != null && __isset.settingID) {
            field.Name = "settingID";
            field.Type = TType.String;
            field.ID = 2;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(SettingID);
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
        StringBuilder __sb = new StringBuilder("GetLocalSetting_args(");
        bool __first = true;
        if (__isset.clientId) {
          if(!__first) { __sb.Append(", "); }
          __first = false;
          __sb.Append("ClientId: ");
          __sb.Append(ClientId);
        }
        if (SettingID != null && __isset.settingID) {
          if(!__first) { __sb.Append(", "); }
          __first = false;
          __sb.Append("SettingID: ");
          __sb.Append(SettingID);
        }
        __sb.Append(")");
        return __sb.ToString();
      }
    }

    [Serializable]
    public partial class GetLocalSetting_result : TBase
    {
      /// <summary>
      /// Result of GetLocalSetting: a YAPLocalSetting in field 0 and an exception in field 1.
      /// </summary>
      private YAPLocalSetting _success;
      private YAPServiceAPIException _ex;

      public YAPLocalSetting Success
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

      public YAPServiceAPIException Ex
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

      public GetLocalSetting_result() {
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
                if (field.Type == TType.Struct) {
                  // Built fresh for each occurrence; fields absent from the nested struct stay
                  // null.
                  Success = new YAPLocalSetting();
                  Success.Read(iprot);
                } else { 
                  TProtocolUtil.Skip(iprot, field.Type);
                }
                break;
              case 1:
                if (field.Type == TType.Struct) {
                  Ex = new YAPServiceAPIException();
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
          TStruct struc = new TStruct("GetLocalSetting_result");
          oprot.WriteStructBegin(struc);
          TField field = new TField();
          // Requires a non-null Success as well as its flag.
          if (this.__isset.success) {
            if (Success != null) {
              field.Name = "Success";
              field.Type = TType.Struct;
              field.ID = 0;
              oprot.WriteFieldBegin(field);
              Success.Write(oprot);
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
        StringBuilder __sb = new StringBuilder("GetLocalSetting_result(");
        bool __first = true;
        if (Success != null && __isset.success) {
          if(!__first) { __sb.Append(", "); }
          __first = false;
          __sb.Append("Success: ");
          __sb.Append(Success== null ? "<null>" : Success.ToString());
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
    public partial class AnonymousPairing_args : TBase
    {
      /// <summary>
      /// Argument struct for AnonymousPairing: EncodedRat as a String (1) and a PairingOperation
      /// (2). It carries no client ID.
      /// </summary>
      private string _encodedRat;
      private PairingOperation _operation;

      public string EncodedRat
      {
        get
        {
          return _encodedRat;
        }
        set
        {
          __isset.encodedRat = true;
          this._encodedRat = value;
        }
      }

      public PairingOperation Operation
      {
        get
        {
          return _operation;
        }
        set
        {
          __isset.operation = true;
          this._operation = value;
        }
      }

      public Isset __isset;
      [Serializable]
      public struct Isset {
        public bool encodedRat;
        public bool operation;
      }

      public AnonymousPairing_args() {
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
                if (field.Type == TType.String) {
                  EncodedRat = iprot.ReadString();
                } else { 
                  TProtocolUtil.Skip(iprot, field.Type);
                }
                break;
              case 2:
                if (field.Type == TType.I32) {
                  // Cast from I32 without a range check.
                  Operation = (PairingOperation)iprot.ReadI32();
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
          TStruct struc = new TStruct("AnonymousPairing_args");
          oprot.WriteStructBegin(struc);
          TField field = new TField();
          // EncodedRat needs the flag and a non-null value; the enum after it needs only its flag.
          if (EncodedRat != null && __isset.encodedRat) {
            field.Name = "encodedRat";
            field.Type = TType.String;
            field.ID = 1;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(EncodedRat);
            oprot.WriteFieldEnd();
          }
          if (__isset.operation) {
            field.Name = "operation";
            field.Type = TType.I32;
            field.ID = 2;
            oprot.WriteFieldBegin(field);
            oprot.WriteI32((int)Operation);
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
        StringBuilder __sb = new StringBuilder("AnonymousPairing_args(");
        bool __first = true;
        if (EncodedRat != null && __isset.encodedRat) {
          if(!__first) { __sb.Append(", "); }
          __first = false;
          __sb.Append("EncodedRat: ");
          __sb.Append(EncodedRat);
        }
        if (__isset.operation) {
          if(!__first) { __sb.Append(", "); }
          __first = false;
          __sb.Append("Operation: ");
          __sb.Append(Operation);
        }
        __sb.Append(")");
        return __sb.ToString();
      }
    }

    [Serializable]
    public partial class AnonymousPairing_result : TBase
    {
      /// <summary>
      /// Result of AnonymousPairing: a string in field 0 and an exception in field 1.
      /// </summary>
      private string _success;
      private YAPServiceAPIException _ex;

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

      public YAPServiceAPIException Ex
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

      public AnonymousPairing_result() {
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
                  Ex = new YAPServiceAPIException();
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
          TStruct struc = new TStruct("AnonymousPairing_result");
          oprot.WriteStructBegin(struc);
          TField field = new TField();
          // A flagged but null success writes nothing, and Ex is then not considered.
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
        StringBuilder __sb = new StringBuilder("AnonymousPairing_result(");
        bool __first = true;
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

    [Serializable]
    public partial class SecureExecute_args : TBase
    {
      /// <summary>
      /// Argument struct for SecureExecute: the client ID (1) and ExecutablePath as a String (2).
      /// </summary>
      private int _clientId;
      private string _executablePath;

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

      public string ExecutablePath
      {
        get
        {
          return _executablePath;
        }
        set
        {
          __isset.executablePath = true;
          this._executablePath = value;
        }
      }

      public Isset __isset;
      [Serializable]
      public struct Isset {
        public bool clientId;
        public bool executablePath;
      }

      public SecureExecute_args() {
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
                if (field.Type == TType.String) {
                  ExecutablePath = iprot.ReadString();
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
          TStruct struc = new TStruct("SecureExecute_args");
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
          // Omitted when null, even if flagged.
          if (ExecutablePath != null && __isset.executablePath) {
            field.Name = "executablePath";
            field.Type = TType.String;
            field.ID = 2;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(ExecutablePath);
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
        StringBuilder __sb = new StringBuilder("SecureExecute_args(");
        bool __first = true;
        if (__isset.clientId) {
          if(!__first) { __sb.Append(", "); }
          __first = false;
          __sb.Append("ClientId: ");
          __sb.Append(ClientId);
        }
        if (ExecutablePath != null && __isset.executablePath) {
          if(!__first) { __sb.Append(", "); }
          __first = false;
          __sb.Append("ExecutablePath: ");
          __sb.Append(ExecutablePath);
        }
        __sb.Append(")");
        return __sb.ToString();
      }
    }

    [Serializable]
    public partial class SecureExecute_result : TBase
    {
      /// <summary>
      /// Result of SecureExecute: a string in field 0 and an exception in field 1.
      /// </summary>
      private string _success;
      private YAPServiceAPIException _ex;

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

      public YAPServiceAPIException Ex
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

      public SecureExecute_result() {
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
                  Ex = new YAPServiceAPIException();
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
          TStruct struc = new TStruct("SecureExecute_result");
          oprot.WriteStructBegin(struc);
          TField field = new TField();
          // Success is written first and needs a non-null value.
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
        StringBuilder __sb = new StringBuilder("SecureExecute_result(");
        bool __first = true;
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

    [Serializable]
    public partial class GetNewPairedDevices_args : TBase
    {
      /// <summary>
      /// Argument struct for GetNewPairedDevices: PairedDevices as a String (1), with no client ID.
      /// </summary>
      private string _pairedDevices;

      public string PairedDevices
      {
        get
        {
          return _pairedDevices;
        }
        set
        {
          __isset.pairedDevices = true;
          this._pairedDevices = value;
        }
      }

      public Isset __isset;
      [Serializable]
      public struct Isset {
        public bool pairedDevices;
      }

      public GetNewPairedDevices_args() {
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
                if (field.Type == TType.String) {
                  PairedDevices = iprot.ReadString();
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
          TStruct struc = new TStruct("GetNewPairedDevices_args");
          oprot.WriteStructBegin(struc);
          TField field = new TField();
          // Omitted when null.
          if (PairedDevices != null && __isset.pairedDevices) {
            field.Name = "pairedDevices";
            field.Type = TType.String;
            field.ID = 1;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(PairedDevices);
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
        StringBuilder __sb = new StringBuilder("GetNewPairedDevices_args(");
        bool __first = true;
        if (PairedDevices != null && __isset.pairedDevices) {
          if(!__first) { __sb.Append(", "); }
          __first = false;
          __sb.Append("PairedDevices: ");
          __sb.Append(PairedDevices);
        }
        __sb.Append(")");
        return __sb.ToString();
      }
    }

    [Serializable]
    public partial class GetNewPairedDevices_result : TBase
    {
      /// <summary>
      /// Result of GetNewPairedDevices: a string in field 0 and an exception in field 1.
      /// </summary>
      private string _success;
      private YAPServiceAPIException _ex;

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

      public YAPServiceAPIException Ex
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

      public GetNewPairedDevices_result() {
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
                  Ex = new YAPServiceAPIException();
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
          TStruct struc = new TStruct("GetNewPairedDevices_result");
          oprot.WriteStructBegin(struc);
          TField field = new TField();
          // Success is preferred and requires a non-null value.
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
        StringBuilder __sb = new StringBuilder("GetNewPairedDevices_result(");
        bool __first = true;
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

    [Serializable]
    public partial class AddCADevice_args : TBase
    {
      /// <summary>
      /// Argument struct for AddCADevice: RegistrationId (1), email (2), ProximityDevice (3),
      /// NgClientId (4), culture (5) and IdToken (6).
      /// </summary>
      private int _registrationId;
      private string _email;
      /// <summary>
      /// ProximityDevice takes ID 3, which puts NgClientId at 4 here, whereas
      /// AuthenticateWithCADevice_args uses 3 for it.
      /// </summary>
      private string _proximityDevice;
      private string _ngClientId;
      private string _culture;
      private string _idToken;

      public int RegistrationId
      {
        get
        {
          return _registrationId;
        }
        set
        {
          __isset.registrationId = true;
          this._registrationId = value;
        }
      }

      public string Email
      {
        get
        {
          return _email;
        }
        set
        {
          __isset.email = true;
          this._email = value;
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

      public string NgClientId
      {
        get
        {
          return _ngClientId;
        }
        set
        {
          __isset.ngClientId = true;
          this._ngClientId = value;
        }
      }

      public string Culture
      {
        get
        {
          return _culture;
        }
        set
        {
          __isset.culture = true;
          this._culture = value;
        }
      }

      public string IdToken
      {
        get
        {
          return _idToken;
        }
        set
        {
          __isset.idToken = true;
          this._idToken = value;
        }
      }

      public Isset __isset;
      [Serializable]
      public struct Isset {
        public bool registrationId;
        public bool email;
        public bool proximityDevice;
        public bool ngClientId;
        public bool culture;
        public bool idToken;
      }

      public AddCADevice_args() {
      }

      /// <summary>
      /// ID 1 expects I32; IDs 2 to 6 expect String.
      /// </summary>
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
                  RegistrationId = iprot.ReadI32();
                } else { 
                  TProtocolUtil.Skip(iprot, field.Type);
                }
                break;
              case 2:
                if (field.Type == TType.String) {
                  Email = iprot.ReadString();
                } else { 
                  TProtocolUtil.Skip(iprot, field.Type);
                }
                break;
              case 3:
                if (field.Type == TType.String) {
                  ProximityDevice = iprot.ReadString();
                } else { 
                  TProtocolUtil.Skip(iprot, field.Type);
                }
                break;
              case 4:
                if (field.Type == TType.String) {
                  NgClientId = iprot.ReadString();
                } else { 
                  TProtocolUtil.Skip(iprot, field.Type);
                }
                break;
              case 5:
                if (field.Type == TType.String) {
                  Culture = iprot.ReadString();
                } else { 
                  TProtocolUtil.Skip(iprot, field.Type);
                }
                break;
              case 6:
                if (field.Type == TType.String) {
                  IdToken = iprot.ReadString();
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
          TStruct struc = new TStruct("AddCADevice_args");
          oprot.WriteStructBegin(struc);
          TField field = new TField();
          // Sent whenever flagged, 0 included.
          if (__isset.registrationId) {
            field.Name = "registrationId";
            field.Type = TType.I32;
            field.ID = 1;
            oprot.WriteFieldBegin(field);
            oprot.WriteI32(RegistrationId);
            oprot.WriteFieldEnd();
          }
          if (Email != null && __isset.email) {
            field.Name = "email";
            field.Type = TType.String;
            field.ID = 2;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(Email);
            oprot.WriteFieldEnd();
          }
          if (ProximityDevice != null && __isset.proximityDevice) {
            field.Name = "proximityDevice";
            field.Type = TType.String;
            field.ID = 3;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(ProximityDevice);
            oprot.WriteFieldEnd();
          }
          if (NgClientId != null && __isset.ngClientId) {
            field.Name = "ngClientId";
            field.Type = TType.String;
            field.ID = 4;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(NgClientId);
            oprot.WriteFieldEnd();
          }
          if (Culture != null && __isset.culture) {
            field.Name = "culture";
            field.Type = TType.String;
            field.ID = 5;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(Culture);
            oprot.WriteFieldEnd();
          }
          if (IdToken != null && __isset.idToken) {
            field.Name = "idToken";
            field.Type = TType.String;
            field.ID = 6;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(IdToken);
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
        StringBuilder __sb = new StringBuilder("AddCADevice_args(");
        bool __first = true;
        if (__isset.registrationId) {
          if(!__first) { __sb.Append(", "); }
          __first = false;
          __sb.Append("RegistrationId: ");
          __sb.Append(RegistrationId);
        }
        if (Email != null && __isset.email) {
          if(!__first) { __sb.Append(", "); }
          __first = false;
          __sb.Append("Email: ");
          __sb.Append(Email);
        }
        if (ProximityDevice != null && __isset.proximityDevice) {
          if(!__first) { __sb.Append(", "); }
          __first = false;
          __sb.Append("ProximityDevice: ");
          __sb.Append(ProximityDevice);
        }
        if (NgClientId != null && __isset.ngClientId) {
          if(!__first) { __sb.Append(", "); }
          __first = false;
          __sb.Append("NgClientId: ");
          __sb.Append(NgClientId);
        }
        if (Culture != null && __isset.culture) {
          if(!__first) { __sb.Append(", "); }
          __first = false;
          __sb.Append("Culture: ");
          __sb.Append(Culture);
        }
        if (IdToken != null && __isset.idToken) {
          if(!__first) { __sb.Append(", "); }
          __first = false;
          __sb.Append("IdToken: ");
          __sb.Append(IdToken);
        }
        __sb.Append(")");
        return __sb.ToString();
      }
    }

    [Serializable]
    public partial class AddCADevice_result : TBase
    {
      /// <summary>
      /// Result of AddCADevice: a CAAuthResponse struct in field 0 and an exception in field 1.
      /// </summary>
      private CAAuthResponse _success;
      private YAPServiceAPIException _ex;

      public CAAuthResponse Success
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

      public YAPServiceAPIException Ex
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

      public AddCADevice_result() {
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
                if (field.Type == TType.Struct) {
                  // A fresh CAAuthResponse is created for each occurrence.
                  Success = new CAAuthResponse();
                  Success.Read(iprot);
                } else { 
                  TProtocolUtil.Skip(iprot, field.Type);
                }
                break;
              case 1:
                if (field.Type == TType.Struct) {
                  Ex = new YAPServiceAPIException();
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
          TStruct struc = new TStruct("AddCADevice_result");
          oprot.WriteStructBegin(struc);
          TField field = new TField();
          // Needs the flag and a non-null value; success is preferred.
          if (this.__isset.success) {
            if (Success != null) {
              field.Name = "Success";
              field.Type = TType.Struct;
              field.ID = 0;
              oprot.WriteFieldBegin(field);
              Success.Write(oprot);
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
        StringBuilder __sb = new StringBuilder("AddCADevice_result(");
        bool __first = true;
        if (Success != null && __isset.success) {
          if(!__first) { __sb.Append(", "); }
          __first = false;
          __sb.Append("Success: ");
          __sb.Append(Success== null ? "<null>" : Success.ToString());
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
    public partial class AuthenticateWithCADevice_args : TBase
    {
      /// <summary>
      /// Argument struct for AuthenticateWithCADevice: RegistrationId (1), email (2), NgClientId
      /// (3) and culture (4).
      /// </summary>
      private int _registrationId;
      private string _email;
      /// <summary>
      /// NgClientId is ID 3 here and 4 in AddCADevice_args. The numbers belong to each struct, not
      /// to the name.
      /// </summary>
      private string _ngClientId;
      private string _culture;

      public int RegistrationId
      {
        get
        {
          return _registrationId;
        }
        set
        {
          __isset.registrationId = true;
          this._registrationId = value;
        }
      }

      public string Email
      {
        get
        {
          return _email;
        }
        set
        {
          __isset.email = true;
          this._email = value;
        }
      }

      public string NgClientId
      {
        get
        {
          return _ngClientId;
        }
        set
        {
          __isset.ngClientId = true;
          this._ngClientId = value;
        }
      }

      public string Culture
      {
        get
        {
          return _culture;
        }
        set
        {
          __isset.culture = true;
          this._culture = value;
        }
      }

      public Isset __isset;
      [Serializable]
      public struct Isset {
        public bool registrationId;
        public bool email;
        public bool ngClientId;
        public bool culture;
      }

      public AuthenticateWithCADevice_args() {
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
                  RegistrationId = iprot.ReadI32();
                } else { 
                  TProtocolUtil.Skip(iprot, field.Type);
                }
                break;
              case 2:
                if (field.Type == TType.String) {
                  Email = iprot.ReadString();
                } else { 
                  TProtocolUtil.Skip(iprot, field.Type);
                }
                break;
              case 3:
                if (field.Type == TType.String) {
                  NgClientId = iprot.ReadString();
                } else { 
                  TProtocolUtil.Skip(iprot, field.Type);
                }
                break;
              case 4:
                if (field.Type == TType.String) {
                  Culture = iprot.ReadString();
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
          TStruct struc = new TStruct("AuthenticateWithCADevice_args");
          oprot.WriteStructBegin(struc);
          TField field = new TField();
          if (__isset.registrationId) {
            field.Name = "registrationId";
            field.Type = TType.I32;
            field.ID = 1;
            oprot.WriteFieldBegin(field);
            oprot.WriteI32(RegistrationId);
            oprot.WriteFieldEnd();
          }
          if (Email != null && __isset.email) {
            field.Name = "email";
            field.Type = TType.String;
            field.ID = 2;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(Email);
            oprot.WriteFieldEnd();
          }
          // Omitted when null.
          if (NgClientId != null && __isset.ngClientId) {
            field.Name = "ngClientId";
            field.Type = TType.String;
            field.ID = 3;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(NgClientId);
            oprot.WriteFieldEnd();
          }
          if (Culture != null && __isset.culture) {
            field.Name = "culture";
            field.Type = TType.String;
            field.ID = 4;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(Culture);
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
        StringBuilder __sb = new StringBuilder("AuthenticateWithCADevice_args(");
        bool __first = true;
        if (__isset.registrationId) {
          if(!__first) { __sb.Append(", "); }
          __first = false;
          __sb.Append("RegistrationId: ");
          __sb.Append(RegistrationId);
        }
        if (Email != null && __isset.email) {
          if(!__first) { __sb.Append(", "); }
          __first = false;
          __sb.Append("Email: ");
          __sb.Append(Email);
        }
        if (NgClientId != null && __isset.ngClientId) {
          if(!__first) { __sb.Append(", "); }
          __first = false;
          __sb.Append("NgClientId: ");
          __sb.Append(NgClientId);
        }
        if (Culture != null && __isset.culture) {
          if(!__first) { __sb.Append(", "); }
          __first = false;
          __sb.Append("Culture: ");
          __sb.Append(Culture);
        }
        __sb.Append(")");
        return __sb.ToString();
      }
    }

    [Serializable]
    public partial class AuthenticateWithCADevice_result : TBase
    {
      /// <summary>
      /// Result of AuthenticateWithCADevice: a CAAuthResponse in field 0 and an exception in field
      /// 1.
      /// </summary>
      private CAAuthResponse _success;
      private YAPServiceAPIException _ex;

      public CAAuthResponse Success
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

      public YAPServiceAPIException Ex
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

      public AuthenticateWithCADevice_result() {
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
                if (field.Type == TType.Struct) {
                  Success = new CAAuthResponse();
                  Success.Read(iprot);
                } else { 
                  TProtocolUtil.Skip(iprot, field.Type);
                }
                break;
              case 1:
                if (field.Type == TType.Struct) {
                  Ex = new YAPServiceAPIException();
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
          TStruct struc = new TStruct("AuthenticateWithCADevice_result");
          oprot.WriteStructBegin(struc);
          TField field = new TField();
          // Success is written first. If it is flagged but null, an empty struct is written.
          if (this.__isset.success) {
            if (Success != null) {
              field.Name = "Success";
              field.Type = TType.Struct;
              field.ID = 0;
              oprot.WriteFieldBegin(field);
              Success.Write(oprot);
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
        StringBuilder __sb = new StringBuilder("AuthenticateWithCADevice_result(");
        bool __first = true;
        if (Success != null && __isset.success) {
          if(!__first) { __sb.Append(", "); }
          __first = false;
          __sb.Append("Success: ");
          __sb.Append(Success== null ? "<null>" : Success.ToString());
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
    public partial class Logout_args : TBase
    {
      /// <summary>
      /// Argument struct for Logout: RegistrationId as I32 field 1.
      /// </summary>
      private int _registrationId;

      public int RegistrationId
      {
        get
        {
          return _registrationId;
        }
        set
        {
          __isset.registrationId = true;
          this._registrationId = value;
        }
      }

      public Isset __isset;
      [Serializable]
      public struct Isset {
        public bool registrationId;
      }

      public Logout_args() {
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
                  RegistrationId = iprot.ReadI32();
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
          TStruct struc = new TStruct("Logout_args");
          oprot.WriteStructBegin(struc);
          TField field = new TField();
          // Sent whenever flagged, 0 included.
          if (__isset.registrationId) {
            field.Name = "registrationId";
            field.Type = TType.I32;
            field.ID = 1;
            oprot.WriteFieldBegin(field);
            oprot.WriteI32(RegistrationId);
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
        StringBuilder __sb = new StringBuilder("Logout_args(");
        bool __first = true;
        if (__isset.registrationId) {
          if(!__first) { __sb.Append(", "); }
          __first = false;
          __sb.Append("RegistrationId: ");
          __sb.Append(RegistrationId);
        }
        __sb.Append(")");
        return __sb.ToString();
      }
    }

    [Serializable]
    public partial class Logout_result : TBase
    {
      /// <summary>
      /// Result of Logout: a bool in field 0 and an exception in field 1.
      /// </summary>
      private bool _success;
      private YAPServiceAPIException _ex;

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

      public YAPServiceAPIException Ex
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

      public Logout_result() {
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
              case 1:
                if (field.Type == TType.Struct) {
                  Ex = new YAPServiceAPIException();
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
          TStruct struc = new TStruct("Logout_result");
          oprot.WriteStructBegin(struc);
          TField field = new TField();
          // Writes at most one field, preferring success.
          if (this.__isset.success) {
            field.Name = "Success";
            field.Type = TType.Bool;
            field.ID = 0;
            oprot.WriteFieldBegin(field);
            oprot.WriteBool(Success);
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
        StringBuilder __sb = new StringBuilder("Logout_result(");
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
  }
}
