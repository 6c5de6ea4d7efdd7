using System;
using System.Text;
using Thrift.Protocol;

namespace ZenleRen.YAP.Service.RPC
{
  [Serializable]
  public partial class Credential : TBase
  {
    private int _userId;
    /// <summary>
    /// These byte[] fields travel as binary, which shares the String wire type. They are read and
    /// written as raw bytes with no text encoding applied.
    /// </summary>
    private byte[] _domain;
    private byte[] _userName;
    private byte[] _password;
    private byte[] _email;
    private bool _changePasswordNeeded;
    private byte[] _userType;

    public int UserId
    {
      get
      {
        return _userId;
      }
      set
      {
        __isset.userId = true;
        this._userId = value;
      }
    }

    /// <summary>
    /// The array is stored as given, not copied, so later changes to it by the caller show up in
    /// what Write sends. The getter hands out the same array.
    /// </summary>
    public byte[] Domain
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

    public byte[] UserName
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

    public byte[] Password
    {
      get
      {
        return _password;
      }
      set
      {
        __isset.password = true;
        this._password = value;
      }
    }

    public byte[] Email
    {
      get
      {
        return _email;
      }
      set
      {
        __isset.email = true;
        this._email = value;
      }
    }

    public bool ChangePasswordNeeded
    {
      get
      {
        return _changePasswordNeeded;
      }
      set
      {
        __isset.changePasswordNeeded = true;
        this._changePasswordNeeded = value;
      }
    }

    public byte[] UserType
    {
      get
      {
        return _userType;
      }
      set
      {
        __isset.userType = true;
        this._userType = value;
      }
    }

    /// <summary>
    /// UserId and ChangePasswordNeeded are value types, so only their flags tell an unset 0 or
    /// false from an assigned one. The byte[] fields are also omitted when null.
    /// </summary>
    public Isset __isset;
    [Serializable]
    public struct Isset {
      public bool userId;
      public bool domain;
      public bool userName;
      public bool password;
      public bool email;
      public bool changePasswordNeeded;
      public bool userType;
    }

    public Credential() {
    }

    /// <summary>
    /// Only fields present in the input are assigned. Others keep their earlier values and flags,
    /// and a repeated ID keeps the last one read.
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
              // Any 32-bit value is accepted, including 0 and negatives.
              if (field.Type == TType.I32) {
                UserId = iprot.ReadI32();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 2:
              // A String-typed field is read with ReadBinary, so the bytes arrive exactly as sent,
              // with no decoding.
              if (field.Type == TType.String) {
                Domain = iprot.ReadBinary();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 3:
              if (field.Type == TType.String) {
                UserName = iprot.ReadBinary();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 4:
              if (field.Type == TType.String) {
                Password = iprot.ReadBinary();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 5:
              if (field.Type == TType.String) {
                Email = iprot.ReadBinary();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 6:
              if (field.Type == TType.Bool) {
                // Only a Bool-typed field 6 is taken; any other type under that ID is skipped,
                // leaving ChangePasswordNeeded and its flag unchanged.
                ChangePasswordNeeded = iprot.ReadBool();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 7:
              if (field.Type == TType.String) {
                UserType = iprot.ReadBinary();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            default: 
              // Unknown IDs are skipped, so input with extra fields still reads.
              TProtocolUtil.Skip(iprot, field.Type);
              break;
          }
          iprot.ReadFieldEnd();
        }
        iprot.ReadStructEnd();
      }
      finally
      {
        // Runs on success and on throw, keeping the depth counter balanced.
        iprot.DecrementRecursionDepth();
      }
    }

    public void Write(TProtocol oprot) {
      oprot.IncrementRecursionDepth();
      try
      {
        TStruct struc = new TStruct("Credential");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        // Written whenever flagged, so an assigned 0 is sent.
        if (__isset.userId) {
          field.Name = "userId";
          field.Type = TType.I32;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32(UserId);
          oprot.WriteFieldEnd();
        }
        // An empty array is non-null and is written as zero-length binary. Only null omits the
        // field.
        if (Domain != null && __isset.domain) {
          field.Name = "domain";
          field.Type = TType.String;
          field.ID = 2;
          oprot.WriteFieldBegin(field);
          oprot.WriteBinary(Domain);
          oprot.WriteFieldEnd();
        }
        if (UserName != null && __isset.userName) {
          field.Name = "userName";
          field.Type = TType.String;
          field.ID = 3;
          oprot.WriteFieldBegin(field);
          oprot.WriteBinary(UserName);
          oprot.WriteFieldEnd();
        }
        if (Password != null && __isset.password) {
          field.Name = "password";
          field.Type = TType.String;
          field.ID = 4;
          oprot.WriteFieldBegin(field);
          oprot.WriteBinary(Password);
          oprot.WriteFieldEnd();
        }
        if (Email != null && __isset.email) {
          field.Name = "email";
          field.Type = TType.String;
          field.ID = 5;
          oprot.WriteFieldBegin(field);
          oprot.WriteBinary(Email);
          oprot.WriteFieldEnd();
        }
        // False is sent only if it was assigned. A reader sees an absent field and false as
        // different only through its flag.
        if (__isset.changePasswordNeeded) {
          field.Name = "changePasswordNeeded";
          field.Type = TType.Bool;
          field.ID = 6;
          oprot.WriteFieldBegin(field);
          oprot.WriteBool(ChangePasswordNeeded);
          oprot.WriteFieldEnd();
        }
        if (UserType != null && __isset.userType) {
          field.Name = "userType";
          field.Type = TType.String;
          field.ID = 7;
          oprot.WriteFieldBegin(field);
          oprot.WriteBinary(UserType);
          oprot.WriteFieldEnd();
        }
        // Stop must follow the last field. Read treats it as the end of the struct.
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }
      finally
      {
        oprot.DecrementRecursionDepth();
      }
    }

    public override string ToString() {
      // Only flagged fields appear, and the byte[] fields also need to be non-null.
      StringBuilder __sb = new StringBuilder("Credential(");
      bool __first = true;
      if (__isset.userId) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("UserId: ");
        __sb.Append(UserId);
      }
      if (Domain != null && __isset.domain) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Domain: ");
        __sb.Append(Domain);
      }
      if (UserName != null && __isset.userName) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("UserName: ");
        __sb.Append(UserName);
      }
      if (Password != null && __isset.password) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Password: ");
        __sb.Append(Password);
      }
      if (Email != null && __isset.email) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Email: ");
        __sb.Append(Email);
      }
      if (__isset.changePasswordNeeded) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("ChangePasswordNeeded: ");
        __sb.Append(ChangePasswordNeeded);
      }
      if (UserType != null && __isset.userType) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("UserType: ");
        __sb.Append(UserType);
      }
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
