using System;
using System.Text;
using Thrift.Protocol;

namespace ZenleRen.YAP.Service.RPC
{
  [Serializable]
  public partial class ClientCapabilities : TBase
  {
    private bool _deviceID;
    private bool _faceFactor;
    private bool _fingerprintFactor;

    public bool DeviceID
    {
      get
      {
        return _deviceID;
      }
      set
      {
        __isset.deviceID = true;
        this._deviceID = value;
      }
    }

    public bool FaceFactor
    {
      get
      {
        return _faceFactor;
      }
      set
      {
        __isset.faceFactor = true;
        this._faceFactor = value;
      }
    }

    public bool FingerprintFactor
    {
      get
      {
        return _fingerprintFactor;
      }
      set
      {
        __isset.fingerprintFactor = true;
        this._fingerprintFactor = value;
      }
    }

    /// <summary>
    /// Each capability has three states: unset, false or true. Write sends an unset capability as
    /// absent, not as false, so a reader sees no field at all.
    /// </summary>
    public Isset __isset;
    [Serializable]
    public struct Isset {
      public bool deviceID;
      public bool faceFactor;
      public bool fingerprintFactor;
    }

    public ClientCapabilities() {
    }

    public void Read (TProtocol iprot)
    {
      iprot.IncrementRecursionDepth();
      try
      {
        TField field;
        iprot.ReadStructBegin();
        // The loop ends only at a Stop field. Fields may come in any order, and a repeated ID
        // keeps the last value.
        while (true)
        {
          field = iprot.ReadFieldBegin();
          if (field.Type == TType.Stop) { 
            break;
          }
          switch (field.ID)
          {
            case 1:
              // A field 1 of another type is skipped, not converted, and DeviceID stays as it was.
              if (field.Type == TType.Bool) {
                DeviceID = iprot.ReadBool();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 2:
              if (field.Type == TType.Bool) {
                FaceFactor = iprot.ReadBool();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 3:
              if (field.Type == TType.Bool) {
                FingerprintFactor = iprot.ReadBool();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            default: 
              // Skipping unknown IDs lets this side read input that carries more capabilities than
              // it knows.
              TProtocolUtil.Skip(iprot, field.Type);
              break;
          }
          iprot.ReadFieldEnd();
        }
        iprot.ReadStructEnd();
      }
      finally
      {
        // Runs on success and on throw, so the depth counter returns to its entry value.
        iprot.DecrementRecursionDepth();
      }
    }

    public void Write(TProtocol oprot) {
      oprot.IncrementRecursionDepth();
      try
      {
        TStruct struc = new TStruct("ClientCapabilities");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        // Written whenever flagged, including false; only the flag decides.
        if (__isset.deviceID) {
          field.Name = "deviceID";
          field.Type = TType.Bool;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          oprot.WriteBool(DeviceID);
          oprot.WriteFieldEnd();
        }
        if (__isset.faceFactor) {
          field.Name = "faceFactor";
          field.Type = TType.Bool;
          field.ID = 2;
          oprot.WriteFieldBegin(field);
          oprot.WriteBool(FaceFactor);
          oprot.WriteFieldEnd();
        }
        if (__isset.fingerprintFactor) {
          field.Name = "fingerprintFactor";
          field.Type = TType.Bool;
          field.ID = 3;
          oprot.WriteFieldBegin(field);
          oprot.WriteBool(FingerprintFactor);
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
      // Only flagged capabilities appear. With DeviceID true and FaceFactor false set, the result
      // is "ClientCapabilities(DeviceID: True, FaceFactor: False)".
      StringBuilder __sb = new StringBuilder("ClientCapabilities(");
      bool __first = true;
      if (__isset.deviceID) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("DeviceID: ");
        __sb.Append(DeviceID);
      }
      if (__isset.faceFactor) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("FaceFactor: ");
        __sb.Append(FaceFactor);
      }
      if (__isset.fingerprintFactor) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("FingerprintFactor: ");
        __sb.Append(FingerprintFactor);
      }
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
