using System;
using System.Text;
using Thrift.Protocol;

namespace ZenleRen.YAP.Service.RPC
{
  [Serializable]
  public partial class PasswordChange : TBase
  {
    /// <summary>
    /// Both values are raw bytes, not strings, so no text encoding is applied when reading or
    /// writing them.
    /// </summary>
    private byte[] _userName;
    private byte[] _newPassword;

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

    public byte[] NewPassword
    {
      get
      {
        return _newPassword;
      }
      set
      {
        __isset.newPassword = true;
        this._newPassword = value;
      }
    }

    public Isset __isset;
    [Serializable]
    public struct Isset {
      public bool userName;
      public bool newPassword;
    }

    public PasswordChange() {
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
              if (field.Type == TType.String) {
                // Binary data travels under the String wire type, which is why the check is for
                // TType.String even though ReadBinary does the reading.
                UserName = iprot.ReadBinary();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 2:
              if (field.Type == TType.String) {
                NewPassword = iprot.ReadBinary();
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
        TStruct struc = new TStruct("PasswordChange");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        if (UserName != null && __isset.userName) {
          field.Name = "userName";
          field.Type = TType.String;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          oprot.WriteBinary(UserName);
          oprot.WriteFieldEnd();
        }
        // Setting NewPassword to null marks it as set but still keeps it out of the output, since
        // both the null check and the flag must pass.
        if (NewPassword != null && __isset.newPassword) {
          field.Name = "newPassword";
          field.Type = TType.String;
          field.ID = 2;
          oprot.WriteFieldBegin(field);
          oprot.WriteBinary(NewPassword);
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
      StringBuilder __sb = new StringBuilder("PasswordChange(");
      bool __first = true;
      if (UserName != null && __isset.userName) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("UserName: ");
        // StringBuilder.Append(object) on a byte array prints the type name, so neither the user
        // name bytes nor the password bytes appear in this text.
        __sb.Append(UserName);
      }
      if (NewPassword != null && __isset.newPassword) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("NewPassword: ");
        __sb.Append(NewPassword);
      }
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
