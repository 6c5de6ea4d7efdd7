using System;
using System.Text;
using Thrift.Protocol;

namespace ZenleRen.YAP.Service.RPC
{
  [Serializable]
  public partial class YAPServiceInformation : TBase
  {
    /// <summary>
    /// Device and update details exchanged as four optional strings with IDs 1 to 4. LastUpdateDate
    /// and Version stay as plain text; nothing here parses or validates them.
    /// </summary>
    private string _pabeDeviceID;
    private string _fireTruckDeviceID;
    private string _lastUpdateDate;
    private string _version;

    public string PabeDeviceID
    {
      get
      {
        return _pabeDeviceID;
      }
      set
      {
        __isset.pabeDeviceID = true;
        this._pabeDeviceID = value;
      }
    }

    public string FireTruckDeviceID
    {
      get
      {
        return _fireTruckDeviceID;
      }
      set
      {
        __isset.fireTruckDeviceID = true;
        this._fireTruckDeviceID = value;
      }
    }

    public string LastUpdateDate
    {
      get
      {
        return _lastUpdateDate;
      }
      set
      {
        __isset.lastUpdateDate = true;
        this._lastUpdateDate = value;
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

    /// <summary>
    /// Set by each setter, including when assigning null. A field is sent only if its flag is set
    /// and its value is non-null.
    /// </summary>
    public Isset __isset;
    [Serializable]
    public struct Isset {
      public bool pabeDeviceID;
      public bool fireTruckDeviceID;
      public bool lastUpdateDate;
      public bool version;
    }

    public YAPServiceInformation() {
    }

    public void Read (TProtocol iprot)
    {
      // Paired with the decrement in finally so the depth count is restored even when a read fails
      // partway.
      iprot.IncrementRecursionDepth();
      try
      {
        TField field;
        iprot.ReadStructBegin();
        while (true)
        {
          field = iprot.ReadFieldBegin();
          // Stop ends the struct. Fields may arrive in any order before it, and absent ones stay
          // null with their flag false.
          if (field.Type == TType.Stop) { 
            break;
          }
          switch (field.ID)
          {
            case 1:
              if (field.Type == TType.String) {
                PabeDeviceID = iprot.ReadString();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 2:
              if (field.Type == TType.String) {
                FireTruckDeviceID = iprot.ReadString();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 3:
              if (field.Type == TType.String) {
                LastUpdateDate = iprot.ReadString();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 4:
              if (field.Type == TType.String) {
                Version = iprot.ReadString();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            // Unknown IDs, and string IDs arriving with another type, are skipped so a peer with
            // extra fields still decodes.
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
        TStruct struc = new TStruct("YAPServiceInformation");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        // Fields go out in ID order and null or unset values are omitted, so a fresh instance
        // serializes as just the stop marker.
        if (PabeDeviceID != null && __isset.pabeDeviceID) {
          field.Name = "pabeDeviceID";
          field.Type = TType.String;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          oprot.WriteString(PabeDeviceID);
          oprot.WriteFieldEnd();
        }
        if (FireTruckDeviceID != null && __isset.fireTruckDeviceID) {
          field.Name = "fireTruckDeviceID";
          field.Type = TType.String;
          field.ID = 2;
          oprot.WriteFieldBegin(field);
          oprot.WriteString(FireTruckDeviceID);
          oprot.WriteFieldEnd();
        }
        if (LastUpdateDate != null && __isset.lastUpdateDate) {
          field.Name = "lastUpdateDate";
          field.Type = TType.String;
          field.ID = 3;
          oprot.WriteFieldBegin(field);
          oprot.WriteString(LastUpdateDate);
          oprot.WriteFieldEnd();
        }
        if (Version != null && __isset.version) {
          field.Name = "version";
          field.Type = TType.String;
          field.ID = 4;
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
      StringBuilder __sb = new StringBuilder("YAPServiceInformation(");
      bool __first = true;
      // Uses the same presence rule as Write, so the output lists exactly the fields that would be
      // sent.
      if (PabeDeviceID != null && __isset.pabeDeviceID) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("PabeDeviceID: ");
        __sb.Append(PabeDeviceID);
      }
      if (FireTruckDeviceID != null && __isset.fireTruckDeviceID) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("FireTruckDeviceID: ");
        __sb.Append(FireTruckDeviceID);
      }
      if (LastUpdateDate != null && __isset.lastUpdateDate) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("LastUpdateDate: ");
        __sb.Append(LastUpdateDate);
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
}
