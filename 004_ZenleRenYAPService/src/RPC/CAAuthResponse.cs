using System;
using System.Text;
using Thrift.Protocol;

namespace ZenleRen.YAP.Service.RPC
{
  [Serializable]
  public partial class CAAuthResponse : TBase
  {
    private CAAuthStatusCode _status;
    private string _response;

    public CAAuthStatusCode Status
    {
      get
      {
        return _status;
      }
      set
      {
        __isset.status = true;
        this._status = value;
      }
    }

    public string Response
    {
      get
      {
        return _response;
      }
      set
      {
        __isset.response = true;
        this._response = value;
      }
    }

    /// <summary>
    /// Status is a value type, so only its flag decides whether it is sent. A status of 0 that was
    /// assigned is written; one never assigned is not.
    /// </summary>
    public Isset __isset;
    [Serializable]
    public struct Isset {
      public bool status;
      public bool response;
    }

    public CAAuthResponse() {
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
          // Read only sets fields found in the input. Fields absent from it keep any earlier value
          // and flag.
          field = iprot.ReadFieldBegin();
          if (field.Type == TType.Stop) { 
            break;
          }
          switch (field.ID)
          {
            case 1:
              if (field.Type == TType.I32) {
                // The cast does not check the number, so an unknown code becomes an undefined enum
                // value instead of failing.
                Status = (CAAuthStatusCode)iprot.ReadI32();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 2:
              if (field.Type == TType.String) {
                Response = iprot.ReadString();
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
        TStruct struc = new TStruct("CAAuthResponse");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        if (__isset.status) {
          field.Name = "status";
          field.Type = TType.I32;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32((int)Status);
          oprot.WriteFieldEnd();
        }
        if (Response != null && __isset.response) {
          field.Name = "response";
          field.Type = TType.String;
          field.ID = 2;
          oprot.WriteFieldBegin(field);
          oprot.WriteString(Response);
          oprot.WriteFieldEnd();
        }
        // Stop ends the field list, and Read loops until it sees it. It must come after the last
        // field and before WriteStructEnd.
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }
      finally
      {
        oprot.DecrementRecursionDepth();
      }
    }

    public override string ToString() {
      StringBuilder __sb = new StringBuilder("CAAuthResponse(");
      bool __first = true;
      if (__isset.status) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Status: ");
        __sb.Append(Status);
      }
      if (Response != null && __isset.response) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Response: ");
        __sb.Append(Response);
      }
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
