using System;
using System.Collections.Generic;
using System.Text;
using Thrift.Protocol;

namespace ZenleRen.YAP.Service.RPC
{
  [Serializable]
  public partial class NextStepDataType : TBase
  {
    /// <summary>
    /// Field 1 is a list of OOBDevice structs and field 2 is a string. Both are optional and
    /// written only when flagged and non-null.
    /// </summary>
    private List<OOBDevice> _oobDevices;
    private string _verificationEmail;

    public List<OOBDevice> OobDevices
    {
      get
      {
        return _oobDevices;
      }
      set
      {
        __isset.oobDevices = true;
        this._oobDevices = value;
      }
    }

    public string VerificationEmail
    {
      get
      {
        return _verificationEmail;
      }
      set
      {
        __isset.verificationEmail = true;
        this._verificationEmail = value;
      }
    }

    public Isset __isset;
    [Serializable]
    public struct Isset {
      public bool oobDevices;
      public bool verificationEmail;
    }

    public NextStepDataType() {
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
                  // A new list is made each time field 1 appears, so a repeated field replaces the
                  // list instead of appending to it. A zero count gives an empty list, which Write
                  // sends back out as an empty list.
                  OobDevices = new List<OOBDevice>();
                  TList _list0 = iprot.ReadListBegin();
                  // The loop bound is the count from the list header. Each element read must
                  // consume exactly its own struct, or the next element will not line up.
                  for( int _i1 = 0; _i1 < _list0.Count; ++_i1)
                  {
                    OOBDevice _elem2;
                    _elem2 = new OOBDevice();
                    _elem2.Read(iprot);
                    OobDevices.Add(_elem2);
                  }
                  iprot.ReadListEnd();
                }
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 2:
              if (field.Type == TType.String) {
                VerificationEmail = iprot.ReadString();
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
        TStruct struc = new TStruct("NextStepDataType");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        if (OobDevices != null && __isset.oobDevices) {
          field.Name = "oobDevices";
          field.Type = TType.List;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          {
            // The header count is taken before the loop, so the list must not change while it is
            // written. Every element must be non-null.
            oprot.WriteListBegin(new TList(TType.Struct, OobDevices.Count));
            foreach (OOBDevice _iter3 in OobDevices)
            {
              _iter3.Write(oprot);
            }
            oprot.WriteListEnd();
          }
          oprot.WriteFieldEnd();
        }
        if (VerificationEmail != null && __isset.verificationEmail) {
          field.Name = "verificationEmail";
          field.Type = TType.String;
          field.ID = 2;
          oprot.WriteFieldBegin(field);
          oprot.WriteString(VerificationEmail);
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
      StringBuilder __sb = new StringBuilder("NextStepDataType(");
      bool __first = true;
      if (OobDevices != null && __isset.oobDevices) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("OobDevices: ");
        // Appending the list prints its type name, not the devices in it.
        __sb.Append(OobDevices);
      }
      if (VerificationEmail != null && __isset.verificationEmail) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("VerificationEmail: ");
        // The whole VerificationEmail value goes into the string, so the output contains the
        // address whenever it is set.
        __sb.Append(VerificationEmail);
      }
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
