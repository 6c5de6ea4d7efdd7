using System;
using System.Text;
using Thrift.Protocol;

namespace ZenleRen.YAP.Service.RPC
{
  [Serializable]
  public partial class WindowsUser : TBase
  {
    private string _userName;
    private string _domain;
    /// <summary>
    /// Picture holds raw bytes and is sent as binary, while UserName and Domain are sent as text
    /// strings.
    /// </summary>
    private byte[] _picture;
    private bool _isEnrolled;

    public string UserName
    {
      get
      {
        return _userName;
      }
      set
      {
        __isset.userName = true;
        this._userName = value;
      }
    }

    public string Domain
    {
      get
      {
        return _domain;
      }
      set
      {
        __isset.domain = true;
        this._domain = value;
      }
    }

    public byte[] Picture
    {
      get
      {
        return _picture;
      }
      set
      {
        // Assigning null still sets the flag, yet Write drops the field because it also requires a
        // non-null array.
        __isset.picture = true;
        this._picture = value;
      }
    }

    public bool IsEnrolled
    {
      get
      {
        return _isEnrolled;
      }
      set
      {
        __isset.isEnrolled = true;
        this._isEnrolled = value;
      }
    }

    public Isset __isset;
    [Serializable]
    public struct Isset {
      public bool userName;
      public bool domain;
      public bool picture;
      public bool isEnrolled;
    }

    public WindowsUser() {
    }

    /// <summary>
    /// Reads into this instance without resetting it. Fields absent from the input keep their old
    /// values and flags, and a repeated ID keeps the last value read.
    /// </summary>
    public void Read (TProtocol iprot)
    {
      // Paired with the decrement in finally, so an exception while reading can't leave the depth
      // counter raised.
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
                UserName = iprot.ReadString();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 2:
              if (field.Type == TType.String) {
                Domain = iprot.ReadString();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 3:
              if (field.Type == TType.String) {
                // Binary shares the String wire type, so a peer that sends field 3 as a string has
                // it read here as bytes.
                Picture = iprot.ReadBinary();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 4:
              if (field.Type == TType.Bool) {
                IsEnrolled = iprot.ReadBool();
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
        TStruct struc = new TStruct("WindowsUser");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        if (UserName != null && __isset.userName) {
          field.Name = "userName";
          field.Type = TType.String;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          oprot.WriteString(UserName);
          oprot.WriteFieldEnd();
        }
        if (Domain != null && __isset.domain) {
          field.Name = "domain";
          field.Type = TType.String;
          field.ID = 2;
          oprot.WriteFieldBegin(field);
          oprot.WriteString(Domain);
          oprot.WriteFieldEnd();
        }
        if (Picture != null && __isset.picture) {
          field.Name = "picture";
          field.Type = TType.String;
          field.ID = 3;
          oprot.WriteFieldBegin(field);
          oprot.WriteBinary(Picture);
          oprot.WriteFieldEnd();
        }
        // IsEnrolled is written whenever its flag is set, including an explicit false; an unset
        // flag leaves it off entirely.
        if (__isset.isEnrolled) {
          field.Name = "isEnrolled";
          field.Type = TType.Bool;
          field.ID = 4;
          oprot.WriteFieldBegin(field);
          oprot.WriteBool(IsEnrolled);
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
      StringBuilder __sb = new StringBuilder("WindowsUser(");
      bool __first = true;
      if (UserName != null && __isset.userName) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("UserName: ");
        __sb.Append(UserName);
      }
      if (Domain != null && __isset.domain) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Domain: ");
        __sb.Append(Domain);
      }
      if (Picture != null && __isset.picture) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Picture: ");
        // Append(object) on a byte array prints the type name, not the picture bytes, so this text
        // stays short even for large images.
        __sb.Append(Picture);
      }
      if (__isset.isEnrolled) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("IsEnrolled: ");
        __sb.Append(IsEnrolled);
      }
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
