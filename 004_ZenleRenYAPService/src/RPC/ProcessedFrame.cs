using System;
using System.Text;
using Thrift.Protocol;

namespace ZenleRen.YAP.Service.RPC
{
  [Serializable]
  public partial class ProcessedFrame : TBase
  {
    /// <summary>
    /// All three values are sent with WriteString as UTF-8 text; binary content has to be in text
    /// form before it is assigned.
    /// </summary>
    private string _image;
    private string _attestationData;
    private string _jwtCert;

    public string Image
    {
      get
      {
        return _image;
      }
      set
      {
        __isset.image = true;
        this._image = value;
      }
    }

    public string AttestationData
    {
      get
      {
        return _attestationData;
      }
      set
      {
        __isset.attestationData = true;
        this._attestationData = value;
      }
    }

    public string JwtCert
    {
      get
      {
        return _jwtCert;
      }
      set
      {
        __isset.jwtCert = true;
        this._jwtCert = value;
      }
    }

    public Isset __isset;
    [Serializable]
    public struct Isset {
      public bool image;
      public bool attestationData;
      public bool jwtCert;
    }

    public ProcessedFrame() {
    }

    /// <summary>
    /// Reads into this instance without clearing it first, so fields missing from the input keep
    /// their earlier values and flags.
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
          // The loop ends only on a Stop field. ReadFieldEnd has to follow every handled or
          // skipped field to keep the protocol in step.
          field = iprot.ReadFieldBegin();
          if (field.Type == TType.Stop) { 
            break;
          }
          switch (field.ID)
          {
            case 1:
              if (field.Type == TType.String) {
                Image = iprot.ReadString();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 2:
              if (field.Type == TType.String) {
                AttestationData = iprot.ReadString();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 3:
              if (field.Type == TType.String) {
                JwtCert = iprot.ReadString();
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
        TStruct struc = new TStruct("ProcessedFrame");
        oprot.WriteStructBegin(struc);
        // One TField is reused for every field. Each block overwrites Name, Type and ID before
        // WriteFieldBegin, so a block must set all three.
        TField field = new TField();
        if (Image != null && __isset.image) {
          field.Name = "image";
          field.Type = TType.String;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          oprot.WriteString(Image);
          oprot.WriteFieldEnd();
        }
        if (AttestationData != null && __isset.attestationData) {
          field.Name = "attestationData";
          field.Type = TType.String;
          field.ID = 2;
          oprot.WriteFieldBegin(field);
          oprot.WriteString(AttestationData);
          oprot.WriteFieldEnd();
        }
        if (JwtCert != null && __isset.jwtCert) {
          field.Name = "jwtCert";
          field.Type = TType.String;
          field.ID = 3;
          oprot.WriteFieldBegin(field);
          oprot.WriteString(JwtCert);
          oprot.WriteFieldEnd();
        }
        // The Stop marker is what ends the reading loop on the other side; every written struct
        // needs it before WriteStructEnd.
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }
      finally
      {
        oprot.DecrementRecursionDepth();
      }
    }

    public override string ToString() {
      // Only set, non-null fields appear. For example, with only JwtCert set the result is
      // "ProcessedFrame(JwtCert: ...)" with no leading comma.
      StringBuilder __sb = new StringBuilder("ProcessedFrame(");
      bool __first = true;
      if (Image != null && __isset.image) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Image: ");
        __sb.Append(Image);
      }
      if (AttestationData != null && __isset.attestationData) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("AttestationData: ");
        __sb.Append(AttestationData);
      }
      if (JwtCert != null && __isset.jwtCert) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("JwtCert: ");
        __sb.Append(JwtCert);
      }
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
