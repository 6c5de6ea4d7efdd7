using System;
using System.Text;
using Thrift;
using Thrift.Protocol;

namespace ZenleRen.YAP.Service.RPC
{
  [Serializable]
  public partial class YAPServiceAPIException : TException, TBase
  {
    /// <summary>
    /// Sent across the Thrift boundary as a TException and also serialized as a struct, so it
    /// carries its own Read and Write. Wire IDs are errorSource 1, code 2 and description 3.
    /// </summary>
    private ErrorSource _errorSource;
    private int _code;
    private string _description;

    public ErrorSource ErrorSource
    {
      get
      {
        return _errorSource;
      }
      set
      {
        __isset.errorSource = true;
        this._errorSource = value;
      }
    }

    public int Code
    {
      get
      {
        return _code;
      }
      set
      {
        __isset.code = true;
        this._code = value;
      }
    }

    public string Description
    {
      get
      {
        return _description;
      }
      set
      {
        __isset.description = true;
        this._description = value;
      }
    }

    /// <summary>
    /// Each setter raises its flag here, even when assigning null. Write and ToString emit only
    /// flagged fields, so a value left at its default differs from one explicitly assigned.
    /// </summary>
    public Isset __isset;
    [Serializable]
    public struct Isset {
      public bool errorSource;
      public bool code;
      public bool description;
    }

    public YAPServiceAPIException() {
    }

    public void Read (TProtocol iprot)
    {
      // Paired with the decrement in finally so the depth counter stays balanced even when a read
      // throws midway.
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
                // Any 32-bit value is cast without a range check, so an ErrorSource the enum does
                // not define is kept as its raw number.
                ErrorSource = (ErrorSource)iprot.ReadI32();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 2:
              if (field.Type == TType.I32) {
                Code = iprot.ReadI32();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 3:
              if (field.Type == TType.String) {
                Description = iprot.ReadString();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            // Unknown IDs, and known IDs with an unexpected type, are skipped rather than
            // rejected, so a peer sending extra fields still decodes.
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
        TStruct struc = new TStruct("YAPServiceAPIException");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        if (__isset.errorSource) {
          field.Name = "errorSource";
          field.Type = TType.I32;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32((int)ErrorSource);
          oprot.WriteFieldEnd();
        }
        if (__isset.code) {
          field.Name = "code";
          field.Type = TType.I32;
          field.ID = 2;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32(Code);
          oprot.WriteFieldEnd();
        }
        // A null Description is left out even when its flag is set; the reader then leaves it null
        // and unflagged.
        if (Description != null && __isset.description) {
          field.Name = "description";
          field.Type = TType.String;
          field.ID = 3;
          oprot.WriteFieldBegin(field);
          oprot.WriteString(Description);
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
      StringBuilder __sb = new StringBuilder("YAPServiceAPIException(");
      bool __first = true;
      if (__isset.errorSource) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("ErrorSource: ");
        __sb.Append(ErrorSource);
      }
      if (__isset.code) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Code: ");
        __sb.Append(Code);
      }
      if (Description != null && __isset.description) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Description: ");
        __sb.Append(Description);
      }
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
