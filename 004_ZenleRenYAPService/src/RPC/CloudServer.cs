using System;
using System.Text;
using Thrift.Protocol;

namespace ZenleRen.YAP.Service.RPC
{
  [Serializable]
  public partial class CloudServer : TBase
  {
    private string _key;
    private string _primaryUrl;
    private string _secondaryUrl;

    public string Key
    {
      get
      {
        return _key;
      }
      set
      {
        __isset.key = true;
        this._key = value;
      }
    }

    public string PrimaryUrl
    {
      get
      {
        return _primaryUrl;
      }
      set
      {
        __isset.primaryUrl = true;
        this._primaryUrl = value;
      }
    }

    public string SecondaryUrl
    {
      get
      {
        return _secondaryUrl;
      }
      set
      {
        __isset.secondaryUrl = true;
        this._secondaryUrl = value;
      }
    }

    /// <summary>
    /// All three fields are strings, so each is written only when it is both flagged and non-null.
    /// Assigning null sets the flag yet still omits the field.
    /// </summary>
    public Isset __isset;
    [Serializable]
    public struct Isset {
      public bool key;
      public bool primaryUrl;
      public bool secondaryUrl;
    }

    public CloudServer() {
    }

    /// <summary>
    /// Fields absent from the input keep their earlier values, so reading into a reused instance
    /// can mix old and new data.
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
              if (field.Type == TType.String) {
                // An empty string counts as a value, not absence; it is read, flagged and written
                // like any other.
                Key = iprot.ReadString();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 2:
              if (field.Type == TType.String) {
                PrimaryUrl = iprot.ReadString();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 3:
              if (field.Type == TType.String) {
                SecondaryUrl = iprot.ReadString();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            default: 
              // IDs other than 1 to 3 are skipped, so added fields on the other side do not break
              // reading.
              TProtocolUtil.Skip(iprot, field.Type);
              break;
          }
          iprot.ReadFieldEnd();
        }
        iprot.ReadStructEnd();
      }
      finally
      {
        // Keeps the depth counter balanced even when reading throws.
        iprot.DecrementRecursionDepth();
      }
    }

    public void Write(TProtocol oprot) {
      oprot.IncrementRecursionDepth();
      try
      {
        TStruct struc = new TStruct("CloudServer");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        // Fields go out in ascending ID order. Read switches on ID, so it does not rely on that
        // order.
        if (Key != null && __isset.key) {
          field.Name = "key";
          field.Type = TType.String;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          oprot.WriteString(Key);
          oprot.WriteFieldEnd();
        }
        if (PrimaryUrl != null && __isset.primaryUrl) {
          field.Name = "primaryUrl";
          field.Type = TType.String;
          field.ID = 2;
          oprot.WriteFieldBegin(field);
          oprot.WriteString(PrimaryUrl);
          oprot.WriteFieldEnd();
        }
        if (SecondaryUrl != null && __isset.secondaryUrl) {
          field.Name = "secondaryUrl";
          field.Type = TType.String;
          field.ID = 3;
          oprot.WriteFieldBegin(field);
          oprot.WriteString(SecondaryUrl);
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
      // Unset or null fields are left out. With only Key set to "a", the result is
      // "CloudServer(Key: a)".
      StringBuilder __sb = new StringBuilder("CloudServer(");
      bool __first = true;
      if (Key != null && __isset.key) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Key: ");
        __sb.Append(Key);
      }
      if (PrimaryUrl != null && __isset.primaryUrl) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("PrimaryUrl: ");
        __sb.Append(PrimaryUrl);
      }
      if (SecondaryUrl != null && __isset.secondaryUrl) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("SecondaryUrl: ");
        __sb.Append(SecondaryUrl);
      }
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
