using System;
using System.Text;
using Thrift.Protocol;

namespace ZenleRen.YAP.Service.RPC
{
  [Serializable]
  public partial class YAPClient : TBase
  {
    /// <summary>
    /// Holds the fields of one YAPClient message. Each setter also raises the matching __isset
    /// flag, and Write and ToString emit only the fields whose flag is raised.
    /// </summary>
    private YAPClientType _type;
    private string _clientName;
    private int _port;
    private string _windowsUserId;
    private byte[] _faceTemplate;

    public YAPClientType Type
    {
      get
      {
        return _type;
      }
      set
      {
        __isset.type = true;
        this._type = value;
      }
    }

    public string ClientName
    {
      get
      {
        return _clientName;
      }
      set
      {
        __isset.clientName = true;
        this._clientName = value;
      }
    }

    public int Port
    {
      get
      {
        return _port;
      }
      set
      {
        __isset.port = true;
        this._port = value;
      }
    }

    public string WindowsUserId
    {
      get
      {
        return _windowsUserId;
      }
      set
      {
        __isset.windowsUserId = true;
        this._windowsUserId = value;
      }
    }

    public byte[] FaceTemplate
    {
      get
      {
        return _faceTemplate;
      }
      set
      {
        __isset.faceTemplate = true;
        this._faceTemplate = value;
      }
    }

    /// <summary>
    /// One presence flag per field. Assigning a property sets its flag, and the setters never clear
    /// one, so a field that was assigned once stays marked.
    /// </summary>
    public Isset __isset;
    [Serializable]
    public struct Isset {
      public bool type;
      public bool clientName;
      public bool port;
      public bool windowsUserId;
      public bool faceTemplate;
    }

    public YAPClient() {
    }

    public void Read (TProtocol iprot)
    {
      // Counts this struct toward the protocol's nesting limit. The finally block restores the
      // count even when a read throws.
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
          // Fields are matched by numeric ID, in whatever order they arrive. An unknown ID, or a
          // known ID with an unexpected wire type, is skipped rather than failing. Fields absent
          // from the stream keep their earlier values and flags.
          switch (field.ID)
          {
            case 1:
              if (field.Type == TType.I32) {
                Type = (YAPClientType)iprot.ReadI32();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 2:
              if (field.Type == TType.String) {
                ClientName = iprot.ReadString();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 3:
              if (field.Type == TType.I32) {
                Port = iprot.ReadI32();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 4:
              if (field.Type == TType.String) {
                WindowsUserId = iprot.ReadString();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 5:
              // The template travels with the String wire type. ReadBinary returns the raw bytes
              // with no text decoding.
              if (field.Type == TType.String) {
                FaceTemplate = iprot.ReadBinary();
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
        TStruct struc = new TStruct("YAPClient");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        // Type and Port are value types, so only the flag decides. An assigned Port of zero is
        // still written.
        if (__isset.type) {
          field.Name = "type";
          field.Type = TType.I32;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32((int)Type);
          oprot.WriteFieldEnd();
        }
        // Reference fields need both a value and the flag. Assigning null marks the field set but
        // writes nothing.
        if (ClientName != null && __isset.clientName) {
          field.Name = "clientName";
          field.Type = TType.String;
          field.ID = 2;
          oprot.WriteFieldBegin(field);
          oprot.WriteString(ClientName);
          oprot.WriteFieldEnd();
        }
        if (__isset.port) {
          field.Name = "port";
          field.Type = TType.I32;
          field.ID = 3;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32(Port);
          oprot.WriteFieldEnd();
        }
        if (WindowsUserId != null && __isset.windowsUserId) {
          field.Name = "windowsUserId";
          field.Type = TType.String;
          field.ID = 4;
          oprot.WriteFieldBegin(field);
          oprot.WriteString(WindowsUserId);
          oprot.WriteFieldEnd();
        }
        if (FaceTemplate != null && __isset.faceTemplate) {
          field.Name = "faceTemplate";
          field.Type = TType.String;
          field.ID = 5;
          oprot.WriteFieldBegin(field);
          oprot.WriteBinary(FaceTemplate);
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
      StringBuilder __sb = new StringBuilder("YAPClient(");
      bool __first = true;
      if (__isset.type) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Type: ");
        __sb.Append(Type);
      }
      if (ClientName != null && __isset.clientName) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("ClientName: ");
        __sb.Append(ClientName);
      }
      if (__isset.port) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Port: ");
        __sb.Append(Port);
      }
      if (WindowsUserId != null && __isset.windowsUserId) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("WindowsUserId: ");
        __sb.Append(WindowsUserId);
      }
      if (FaceTemplate != null && __isset.faceTemplate) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("FaceTemplate: ");
        __sb.Append(FaceTemplate);
      }
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
