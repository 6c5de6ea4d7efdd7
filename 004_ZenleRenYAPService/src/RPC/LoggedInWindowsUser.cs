using System;
using System.Text;
using Thrift.Protocol;

namespace ZenleRen.YAP.Service.RPC
{
  [Serializable]
  public partial class LoggedInWindowsUser : TBase
  {
    /// <summary>
    /// This is a single optional bool with ID 1. If it is never set, Write produces an empty struct
    /// and a reader sees no value, which is not the same as an explicit false.
    /// </summary>
    private bool _fpAvailable;

    public bool FpAvailable
    {
      get
      {
        return _fpAvailable;
      }
      set
      {
        __isset.fpAvailable = true;
        this._fpAvailable = value;
      }
    }

    public Isset __isset;
    [Serializable]
    public struct Isset {
      public bool fpAvailable;
    }

    public LoggedInWindowsUser() {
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
              if (field.Type == TType.Bool) {
                // A repeated field 1 overwrites the earlier value. A field 1 with another wire
                // type is skipped and leaves FpAvailable unset.
                FpAvailable = iprot.ReadBool();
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
        TStruct struc = new TStruct("LoggedInWindowsUser");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        if (__isset.fpAvailable) {
          field.Name = "fpAvailable";
          field.Type = TType.Bool;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          oprot.WriteBool(FpAvailable);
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
      StringBuilder __sb = new StringBuilder("LoggedInWindowsUser(");
      bool __first = true;
      // This prints "LoggedInWindowsUser()" when unset and "LoggedInWindowsUser(FpAvailable:
      // True)" when set to true.
      if (__isset.fpAvailable) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("FpAvailable: ");
        __sb.Append(FpAvailable);
      }
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
