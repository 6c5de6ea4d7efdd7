using System;
using System.Text;
using Thrift.Protocol;

namespace ZenleRen.YAP.Service.RPC
{
  [Serializable]
  public partial class RemoteContext : TBase
  {
    private string _requestContext;
    private string _YCorrelationId;
    private string _email;

    public string RequestContext
    {
      get
      {
        return _requestContext;
      }
      set
      {
        __isset.requestContext = true;
        this._requestContext = value;
      }
    }

    public string YCorrelationId
    {
      get
      {
        return _YCorrelationId;
      }
      set
      {
        __isset.YCorrelationId = true;
        this._YCorrelationId = value;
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

    /// <summary>
    /// Public and mutable: clearing a flag here drops the field from Write and ToString without
    /// touching the stored value.
    /// </summary>
    public Isset __isset;
    [Serializable]
    public struct Isset {
      public bool requestContext;
      public bool YCorrelationId;
      public bool email;
    }

    public RemoteContext() {
    }

    /// <summary>
    /// A known ID with an unexpected type, such as an I32 under ID 3, is skipped and leaves Email
    /// and its flag as they were.
    /// </summary>
    public void Read (TProtocol iprot)
    {
      // Balanced by the decrement in finally, so a parse error can't leave the depth counter off
      // by one.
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
                RequestContext = iprot.ReadString();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 2:
              if (field.Type == TType.String) {
                YCorrelationId = iprot.ReadString();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 3:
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
          // Called after every field, whether it was read or skipped, so the next ReadFieldBegin
          // starts at a field boundary.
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
        TStruct struc = new TStruct("RemoteContext");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        // Fields go out in ID order 1 to 3 when present. Read does not depend on this order
        // because it dispatches on each field's ID.
        if (RequestContext != null && __isset.requestContext) {
          field.Name = "requestContext";
          field.Type = TType.String;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          oprot.WriteString(RequestContext);
          oprot.WriteFieldEnd();
        }
        if (YCorrelationId != null && __isset.YCorrelationId) {
          field.Name = "YCorrelationId";
          field.Type = TType.String;
          field.ID = 2;
          oprot.WriteFieldBegin(field);
          oprot.WriteString(YCorrelationId);
          oprot.WriteFieldEnd();
        }
        if (Email != null && __isset.email) {
          field.Name = "email";
          field.Type = TType.String;
          field.ID = 3;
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
      StringBuilder __sb = new StringBuilder("RemoteContext(");
      bool __first = true;
      // __first decides whether a separator is needed. With RequestContext unset and the other two
      // set, the output is "RemoteContext(YCorrelationId: a, Email: b)".
      if (RequestContext != null && __isset.requestContext) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("RequestContext: ");
        __sb.Append(RequestContext);
      }
      if (YCorrelationId != null && __isset.YCorrelationId) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("YCorrelationId: ");
        __sb.Append(YCorrelationId);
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
}
