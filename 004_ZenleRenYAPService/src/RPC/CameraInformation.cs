using System;
using System.Text;
using Thrift.Protocol;

namespace ZenleRen.YAP.Service.RPC
{
  [Serializable]
  public partial class CameraInformation : TBase
  {
    private int _id;
    private string _videoDeviceId;
    private bool _isSelected;

    public int Id
    {
      get
      {
        return _id;
      }
      set
      {
        __isset.id = true;
        this._id = value;
      }
    }

    public string VideoDeviceId
    {
      get
      {
        return _videoDeviceId;
      }
      set
      {
        __isset.videoDeviceId = true;
        this._videoDeviceId = value;
      }
    }

    public bool IsSelected
    {
      get
      {
        return _isSelected;
      }
      set
      {
        __isset.isSelected = true;
        this._isSelected = value;
      }
    }

    /// <summary>
    /// Id and IsSelected are value types; without these flags an unassigned 0 or false could not be
    /// told from a real one.
    /// </summary>
    public Isset __isset;
    [Serializable]
    public struct Isset {
      public bool id;
      public bool videoDeviceId;
      public bool isSelected;
    }

    /// <summary>
    /// All flags start false, so a new instance writes nothing but the Stop marker.
    /// </summary>
    public CameraInformation() {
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
                Id = iprot.ReadI32();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 2:
              if (field.Type == TType.String) {
                VideoDeviceId = iprot.ReadString();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 3:
              if (field.Type == TType.Bool) {
                // Only a Bool-typed field 3 is taken; any other type under that ID is skipped and
                // IsSelected keeps its previous value.
                IsSelected = iprot.ReadBool();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            // Unknown IDs are skipped, so extra fields from a peer do not break reading.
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
        TStruct struc = new TStruct("CameraInformation");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        // Id is written whenever flagged, so assigning 0 still sends 0.
        if (__isset.id) {
          field.Name = "id";
          field.Type = TType.I32;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32(Id);
          oprot.WriteFieldEnd();
        }
        // A null VideoDeviceId is omitted even when flagged.
        if (VideoDeviceId != null && __isset.videoDeviceId) {
          field.Name = "videoDeviceId";
          field.Type = TType.String;
          field.ID = 2;
          oprot.WriteFieldBegin(field);
          oprot.WriteString(VideoDeviceId);
          oprot.WriteFieldEnd();
        }
        // False is sent only if it was assigned. On the reading side, an absent field and false
        // differ only by the flag.
        if (__isset.isSelected) {
          field.Name = "isSelected";
          field.Type = TType.Bool;
          field.ID = 3;
          oprot.WriteFieldBegin(field);
          oprot.WriteBool(IsSelected);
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
      // Unset fields are left out, and __first keeps a separator from leading the list. With only
      // IsSelected set to true, the result is "CameraInformation(IsSelected: True)".
      StringBuilder __sb = new StringBuilder("CameraInformation(");
      bool __first = true;
      if (__isset.id) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Id: ");
        __sb.Append(Id);
      }
      if (VideoDeviceId != null && __isset.videoDeviceId) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("VideoDeviceId: ");
        __sb.Append(VideoDeviceId);
      }
      if (__isset.isSelected) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("IsSelected: ");
        __sb.Append(IsSelected);
      }
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
