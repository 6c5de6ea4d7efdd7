using System;
using System.Text;
using Thrift.Protocol;

namespace ZenleRen.YAP.Service.RPC
{
  [Serializable]
  public partial class YAPLocalSetting : TBase
  {
    /// <summary>
    /// All six fields are strings. Read accepts each one only when its wire type is String, so a
    /// peer sending another type under the same ID leaves the property unset.
    /// </summary>
    private string _ID;
    private string _value;
    private string _display;
    private string _profile_id;
    private string _supported;
    private string _available_values;

    /// <summary>
    /// Every setter also raises the matching __isset flag, even for null. Write still drops a null
    /// value because it checks both the flag and the value.
    /// </summary>
    public string ID
    {
      get
      {
        return _ID;
      }
      set
      {
        __isset.ID = true;
        this._ID = value;
      }
    }

    public string Value
    {
      get
      {
        return _value;
      }
      set
      {
        __isset.value = true;
        this._value = value;
      }
    }

    public string Display
    {
      get
      {
        return _display;
      }
      set
      {
        __isset.display = true;
        this._display = value;
      }
    }

    public string Profile_id
    {
      get
      {
        return _profile_id;
      }
      set
      {
        __isset.profile_id = true;
        this._profile_id = value;
      }
    }

    public string Supported
    {
      get
      {
        return _supported;
      }
      set
      {
        __isset.supported = true;
        this._supported = value;
      }
    }

    public string Available_values
    {
      get
      {
        return _available_values;
      }
      set
      {
        __isset.available_values = true;
        this._available_values = value;
      }
    }

    /// <summary>
    /// Public flag struct. Clearing a flag directly keeps the value but stops Write and ToString
    /// from emitting it.
    /// </summary>
    public Isset __isset;
    [Serializable]
    public struct Isset {
      public bool ID;
      public bool value;
      public bool display;
      public bool profile_id;
      public bool supported;
      public bool available_values;
    }

    public YAPLocalSetting() {
    }

    /// <summary>
    /// Reads fields in any order until the Stop marker. IDs 1 to 6 map to the properties below.
    /// Unknown IDs, and known IDs with an unexpected wire type, are skipped, so extra fields from a
    /// peer do not break the read. Read does not reset the object first, so a field absent from the
    /// input keeps its previous value and flag.
    /// </summary>
    public void Read (TProtocol iprot)
    {
      // Raises the protocol's nesting counter. The finally block lowers it again, so an exception
      // mid-read cannot leave the counter raised for later reads on the same protocol.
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
          // The field ID, not the name, selects the target property. Renumbering an ID breaks
          // compatibility with every peer that uses the old number.
          switch (field.ID)
          {
            case 1:
              if (field.Type == TType.String) {
                ID = iprot.ReadString();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 2:
              if (field.Type == TType.String) {
                Value = iprot.ReadString();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 3:
              if (field.Type == TType.String) {
                Display = iprot.ReadString();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 4:
              if (field.Type == TType.String) {
                Profile_id = iprot.ReadString();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 5:
              if (field.Type == TType.String) {
                Supported = iprot.ReadString();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 6:
              if (field.Type == TType.String) {
                Available_values = iprot.ReadString();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            default: 
              TProtocolUtil.Skip(iprot, field.Type);
              break;
          }
          // Must follow every field, including skipped ones, to keep field framing balanced.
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
    /// Writes only fields that are both flagged and non-null, in ID order 1 to 6, then Stop. An
    /// object with nothing flagged still produces a valid empty struct.
    /// </summary>
    public void Write(TProtocol oprot) {
      oprot.IncrementRecursionDepth();
      try
      {
        TStruct struc = new TStruct("YAPLocalSetting");
        oprot.WriteStructBegin(struc);
        // A single TField is reused, and Name, Type and ID are all overwritten before each
        // WriteFieldBegin.
        TField field = new TField();
        if (ID != null && __isset.ID) {
          // Readers in this file dispatch on ID and wire type only, so Name has no effect on how
          // Read parses the field.
          field.Name = "ID";
          field.Type = TType.String;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          oprot.WriteString(ID);
          oprot.WriteFieldEnd();
        }
        if (Value != null && __isset.value) {
          field.Name = "value";
          field.Type = TType.String;
          field.ID = 2;
          oprot.WriteFieldBegin(field);
          oprot.WriteString(Value);
          oprot.WriteFieldEnd();
        }
        if (Display != null && __isset.display) {
          field.Name = "display";
          field.Type = TType.String;
          field.ID = 3;
          oprot.WriteFieldBegin(field);
          oprot.WriteString(Display);
          oprot.WriteFieldEnd();
        }
        if (Profile_id != null && __isset.profile_id) {
          field.Name = "profile_id";
          field.Type = TType.String;
          field.ID = 4;
          oprot.WriteFieldBegin(field);
          oprot.WriteString(Profile_id);
          oprot.WriteFieldEnd();
        }
        if (Supported != null && __isset.supported) {
          field.Name = "supported";
          field.Type = TType.String;
          field.ID = 5;
          oprot.WriteFieldBegin(field);
          oprot.WriteString(Supported);
          oprot.WriteFieldEnd();
        }
        if (Available_values != null && __isset.available_values) {
          field.Name = "available_values";
          field.Type = TType.String;
          field.ID = 6;
          oprot.WriteFieldBegin(field);
          oprot.WriteString(Available_values);
          oprot.WriteFieldEnd();
        }
        // The Stop marker ends the reader's loop. Without it the reader would go on consuming
        // whatever follows as fields of this struct.
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }
      finally
      {
        oprot.DecrementRecursionDepth();
      }
    }

    /// <summary>
    /// Lists flagged, non-null fields in ID order, separated by ", ". With ID and Value set the
    /// result is "YAPLocalSetting(ID: a, Value: b)"; with nothing set it is "YAPLocalSetting()".
    /// </summary>
    public override string ToString() {
      StringBuilder __sb = new StringBuilder("YAPLocalSetting(");
      bool __first = true;
      if (ID != null && __isset.ID) {
        // __first suppresses the separator before whichever field happens to print first.
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("ID: ");
        __sb.Append(ID);
      }
      if (Value != null && __isset.value) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Value: ");
        __sb.Append(Value);
      }
      if (Display != null && __isset.display) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Display: ");
        __sb.Append(Display);
      }
      if (Profile_id != null && __isset.profile_id) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Profile_id: ");
        __sb.Append(Profile_id);
      }
      if (Supported != null && __isset.supported) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Supported: ");
        __sb.Append(Supported);
      }
      if (Available_values != null && __isset.available_values) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Available_values: ");
        __sb.Append(Available_values);
      }
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
