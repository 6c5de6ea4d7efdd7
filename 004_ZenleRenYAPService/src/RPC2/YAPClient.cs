using System;
using System.Text;
using Thrift.Protocol;

namespace ZenleRen.YAP.Service.RPC2
{
  [Serializable]
  public partial class YAPClient : TBase
  {
    private YAPClientType _type;
    private string _clientName;
    private int _port;

    public YAPClientType Type
    {
      get
      {
        return _type;
      }
      set
      {
        // Assigning any value, even the default, marks the field set, so Write will send it.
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

    /// <summary>
    /// Write and ToString emit only fields whose flag is true. A Port left at 0 without assignment
    /// is never sent, while an explicitly assigned 0 is.
    /// </summary>
    public Isset __isset;
    [Serializable]
    public struct Isset {
      public bool type;
      public bool clientName;
      public bool port;
    }

    public YAPClient() {
    }

    /// <summary>
    /// Fields absent from the stream keep their current value and flag. Unknown IDs and type
    /// mismatches are skipped rather than rejected, so a peer with extra or retyped fields still
    /// parses.
    /// </summary>
    public void Read (TProtocol iprot)
    {
      // Paired with the decrement in finally, so a throwing read still restores the depth count.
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
                // The cast does not check the value, so an int outside the defined enum members is
                // stored as is.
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
        // Runs even when a read throws, keeping increments and decrements balanced.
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
        if (__isset.type) {
          field.Name = "type";
          field.Type = TType.I32;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32((int)Type);
          oprot.WriteFieldEnd();
        }
        // A null ClientName is omitted even when its flag is set, so the peer sees the field as
        // absent.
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
        // The stop marker ends the struct; Read's loop breaks only on it.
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
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
