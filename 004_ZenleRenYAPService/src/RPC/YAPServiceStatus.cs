/*
 * Defines a Thrift struct with three optional fields (a status code, client capabilities and an
 * affiliate string) and its binary encoding and decoding. Each property setter raises a matching
 * flag in __isset. Write and ToString emit only fields whose flag is raised, and for the two
 * reference fields only when the value is also non-null. Read decodes fields by ID and assigns
 * them through the properties, so every decoded field ends up flagged as set.
 */
using System;
using System.Text;
using Thrift.Protocol;

namespace ZenleRen.YAP.Service.RPC
{
  [SerializableAttribute]
  public class YAPServiceStatus : TBase, TAbstractBase
  {
    private YAPServiceStatusCode _status;
    private ClientCapabilities _capabilities;
    private string _affID;

    /// <summary>
    /// Public struct field, so callers can read or clear a flag directly; clearing it drops that
    /// field from Write and ToString without touching the stored value.
    /// </summary>
    public YAPServiceStatus.Isset __isset;
    [SerializableAttribute]
    public struct Isset
    {
      public bool status;
      public bool capabilities;
      public bool affID;
    }

    public YAPServiceStatusCode Status
    {
      get
      {
        return this._status;
      }
      set
      {
        this.__isset.status = true;
        this._status = value;
      }
    }

    public ClientCapabilities Capabilities
    {
      get
      {
        return this._capabilities;
      }
      set
      {
        this.__isset.capabilities = true;
        this._capabilities = value;
      }
    }

    public string AffID
    {
      get
      {
        return this._affID;
      }
      set
      {
        this.__isset.affID = true;
        this._affID = value;
      }
    }


    public YAPServiceStatus()
    {
    }

    /// <summary>
    /// Loops until the Stop marker; an unknown ID or a known ID with an unexpected wire type is
    /// skipped rather than failing. The recursion depth is raised before reading and lowered in
    /// finally, so it stays balanced even when a read throws.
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
          field = iprot.ReadFieldBegin();
          if (field.Type == TType.Stop) {
            break;
          }
          switch (field.ID)
          {
            case 1:
              if (field.Type == TType.I32) {
                // The raw 32-bit value is cast to the enum as-is, so a number with no named member
                // is kept unchanged.
                Status = (YAPServiceStatusCode)iprot.ReadI32();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 2:
              if (field.Type == TType.Struct) {
                // A fresh instance replaces any earlier one and reads the nested struct from the
                // same protocol, which raises the recursion depth again.
                Capabilities = new ClientCapabilities();
                Capabilities.Read (iprot);
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 3:
              if (field.Type == TType.String) {
                AffID = iprot.ReadString();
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

    /// <summary>
    /// IDs and wire types here must match the cases in Read (1 I32, 2 Struct, 3 String) for a round
    /// trip to work; one TField object is reused for each field.
    /// </summary>
    public void Write(TProtocol oprot) {
      oprot.IncrementRecursionDepth();
      try
      {
        TStruct struc = new TStruct("YAPServiceStatus");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        // Status is a value type, so only its flag decides; setting AffID to null still raises its
        // flag, yet nothing is written for it.
        if (__isset.status) {
          field.Name = "status";
          field.Type = TType.I32;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32((int)Status);
          oprot.WriteFieldEnd();
        }
        if (Capabilities != null && __isset.capabilities) {
          field.Name = "capabilities";
          field.Type = TType.Struct;
          field.ID = 2;
          oprot.WriteFieldBegin(field);
          Capabilities.Write(oprot);
          oprot.WriteFieldEnd();
        }
        if (AffID != null && __isset.affID) {
          field.Name = "affID";
          field.Type = TType.String;
          field.ID = 3;
          oprot.WriteFieldBegin(field);
          oprot.WriteString(AffID);
          oprot.WriteFieldEnd();
        }
        // The stop marker is what ends the field loop in Read.
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }
      finally
      {
        oprot.DecrementRecursionDepth();
      }
    }

    /// <summary>
    /// Uses the same inclusion tests as Write; __first puts a comma only between fields, e.g. only
    /// AffID set yields "YAPServiceStatus(AffID: x)".
    /// </summary>
    public override string ToString() {
      StringBuilder __sb = new StringBuilder("YAPServiceStatus(");
      bool __first = true;
      if (__isset.status) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Status: ");
        __sb.Append(Status);
      }
      if (Capabilities != null && __isset.capabilities) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Capabilities: ");
        __sb.Append(Capabilities== null ? "<null>" : Capabilities.ToString());
      }
      if (AffID != null && __isset.affID) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("AffID: ");
        __sb.Append(AffID);
      }
      __sb.Append(")");
      return __sb.ToString();
    }

  }

}
