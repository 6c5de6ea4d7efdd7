using System;
using System.Text;
using Thrift.Protocol;

namespace ZenleRen.YAP.Service.RPC
{
  [Serializable]
  public partial class OOBDevice : TBase
  {
    /// <summary>
    /// Values carried here are plain text; the setters below mark the matching __isset flag so
    /// Write can tell assigned fields from defaults.
    /// </summary>
    private string _deviceId;
    private string _deviceName;
    private bool _oobPreferred;

    public string DeviceId
    {
      get
      {
        return _deviceId;
      }
      set
      {
        // The flag is set before the value is stored, so even assigning null counts as set; Write
        // still leaves a null DeviceId out because it also checks for null.
        __isset.deviceId = true;
        this._deviceId = value;
      }
    }

    public string DeviceName
    {
      get
      {
        return _deviceName;
      }
      set
      {
        __isset.deviceName = true;
        this._deviceName = value;
      }
    }

    public bool OobPreferred
    {
      get
      {
        return _oobPreferred;
      }
      set
      {
        __isset.oobPreferred = true;
        this._oobPreferred = value;
      }
    }

    /// <summary>
    /// One flag per field, all false on a new instance. Write and ToString include only fields
    /// whose flag is true, so a default that was never assigned stays off the wire.
    /// </summary>
    public Isset __isset;
    [Serializable]
    public struct Isset {
      public bool deviceId;
      public bool deviceName;
      public bool oobPreferred;
    }

    public OOBDevice() {
    }

    public void Read (TProtocol iprot)
    {
      // Paired with the decrement in finally, so a throw while parsing never leaves the protocol's
      // depth counter raised.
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
          // Fields are matched only by ID and wire type. An unknown ID, or a known ID with another
          // type, is skipped rather than rejected. A repeated ID overwrites the earlier value.
          switch (field.ID)
          {
            case 1:
              if (field.Type == TType.String) {
                DeviceId = iprot.ReadString();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 2:
              if (field.Type == TType.String) {
                DeviceName = iprot.ReadString();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 3:
              if (field.Type == TType.Bool) {
                OobPreferred = iprot.ReadBool();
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
        TStruct struc = new TStruct("OOBDevice");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        if (DeviceId != null && __isset.deviceId) {
          field.Name = "deviceId";
          field.Type = TType.String;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          oprot.WriteString(DeviceId);
          oprot.WriteFieldEnd();
        }
        if (DeviceName != null && __isset.deviceName) {
          field.Name = "deviceName";
          field.Type = TType.String;
          field.ID = 2;
          oprot.WriteFieldBegin(field);
          oprot.WriteString(DeviceName);
          oprot.WriteFieldEnd();
        }
        // A bool has no null, so only the flag decides here; an assigned false is still written as
        // field 3.
        if (__isset.oobPreferred) {
          field.Name = "oobPreferred";
          field.Type = TType.Bool;
          field.ID = 3;
          oprot.WriteFieldBegin(field);
          oprot.WriteBool(OobPreferred);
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
      StringBuilder __sb = new StringBuilder("OOBDevice(");
      bool __first = true;
      if (DeviceId != null && __isset.deviceId) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("DeviceId: ");
        __sb.Append(DeviceId);
      }
      if (DeviceName != null && __isset.deviceName) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("DeviceName: ");
        __sb.Append(DeviceName);
      }
      if (__isset.oobPreferred) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("OobPreferred: ");
        __sb.Append(OobPreferred);
      }
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
