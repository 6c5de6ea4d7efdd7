using System;
using System.Text;
using Thrift.Protocol;

namespace ZenleRen.YAP.Service.RPC
{
  [Serializable]
  public partial class RemoteUser : TBase
  {
    /// <summary>
    /// There are twelve fields with IDs 1 to 12 in declaration order. Read matches on those IDs and
    /// their wire types, not on the property names, so changing an ID or type breaks the peer while
    /// a rename does not.
    /// </summary>
    private string _email;
    private string _fullName;
    private bool _faceCapturePresent;
    private bool _masterPasswordPresent;
    private bool _outOfBoundPresent;
    private bool _emailVerified;
    private int _securityLevel;
    private int _autoLockTime;
    private bool _cloudKeyAvailable;
    private bool _fpEnabled;
    private int _firstStep;
    private int _altFirstStep;

    public string Email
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

    public string FullName
    {
      get
      {
        return _fullName;
      }
      set
      {
        __isset.fullName = true;
        this._fullName = value;
      }
    }

    public bool FaceCapturePresent
    {
      get
      {
        return _faceCapturePresent;
      }
      set
      {
        // The setter marks the flag even for false. This flag is the only way to tell an explicit
        // false from a value that was never assigned.
        __isset.faceCapturePresent = true;
        this._faceCapturePresent = value;
      }
    }

    public bool MasterPasswordPresent
    {
      get
      {
        return _masterPasswordPresent;
      }
      set
      {
        __isset.masterPasswordPresent = true;
        this._masterPasswordPresent = value;
      }
    }

    public bool OutOfBoundPresent
    {
      get
      {
        return _outOfBoundPresent;
      }
      set
      {
        __isset.outOfBoundPresent = true;
        this._outOfBoundPresent = value;
      }
    }

    public bool EmailVerified
    {
      get
      {
        return _emailVerified;
      }
      set
      {
        __isset.emailVerified = true;
        this._emailVerified = value;
      }
    }

    public int SecurityLevel
    {
      get
      {
        return _securityLevel;
      }
      set
      {
        // An int defaults to 0 and cannot be null, so whether a 0 goes on the wire depends only on
        // __isset.securityLevel.
        __isset.securityLevel = true;
        this._securityLevel = value;
      }
    }

    public int AutoLockTime
    {
      get
      {
        return _autoLockTime;
      }
      set
      {
        __isset.autoLockTime = true;
        this._autoLockTime = value;
      }
    }

    public bool CloudKeyAvailable
    {
      get
      {
        return _cloudKeyAvailable;
      }
      set
      {
        __isset.cloudKeyAvailable = true;
        this._cloudKeyAvailable = value;
      }
    }

    public bool FpEnabled
    {
      get
      {
        return _fpEnabled;
      }
      set
      {
        __isset.fpEnabled = true;
        this._fpEnabled = value;
      }
    }

    public int FirstStep
    {
      get
      {
        return _firstStep;
      }
      set
      {
        __isset.firstStep = true;
        this._firstStep = value;
      }
    }

    public int AltFirstStep
    {
      get
      {
        return _altFirstStep;
      }
      set
      {
        __isset.altFirstStep = true;
        this._altFirstStep = value;
      }
    }

    /// <summary>
    /// Ten of the twelve fields are value types, so these flags are the only record of whether each
    /// one was assigned or received.
    /// </summary>
    public Isset __isset;
    [Serializable]
    public struct Isset {
      public bool email;
      public bool fullName;
      public bool faceCapturePresent;
      public bool masterPasswordPresent;
      public bool outOfBoundPresent;
      public bool emailVerified;
      public bool securityLevel;
      public bool autoLockTime;
      public bool cloudKeyAvailable;
      public bool fpEnabled;
      public bool firstStep;
      public bool altFirstStep;
    }

    public RemoteUser() {
    }

    /// <summary>
    /// Reads into the current instance without resetting it. A field absent from the input keeps
    /// its previous value and flag, so reuse an instance only if that is intended.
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
          // Known IDs with the wrong wire type go to Skip just like unknown IDs. For example, ID 7
          // sent as I64 leaves SecurityLevel unchanged.
          switch (field.ID)
          {
            case 1:
              if (field.Type == TType.String) {
                Email = iprot.ReadString();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 2:
              if (field.Type == TType.String) {
                FullName = iprot.ReadString();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 3:
              if (field.Type == TType.Bool) {
                FaceCapturePresent = iprot.ReadBool();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 4:
              if (field.Type == TType.Bool) {
                MasterPasswordPresent = iprot.ReadBool();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 5:
              if (field.Type == TType.Bool) {
                OutOfBoundPresent = iprot.ReadBool();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 6:
              if (field.Type == TType.Bool) {
                EmailVerified = iprot.ReadBool();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 7:
              if (field.Type == TType.I32) {
                // ReadI32 accepts the full signed 32-bit range; no bounds are checked on
                // SecurityLevel, AutoLockTime, FirstStep or AltFirstStep here.
                SecurityLevel = iprot.ReadI32();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 8:
              if (field.Type == TType.I32) {
                AutoLockTime = iprot.ReadI32();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 9:
              if (field.Type == TType.Bool) {
                CloudKeyAvailable = iprot.ReadBool();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 10:
              if (field.Type == TType.Bool) {
                FpEnabled = iprot.ReadBool();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 11:
              if (field.Type == TType.I32) {
                FirstStep = iprot.ReadI32();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 12:
              if (field.Type == TType.I32) {
                AltFirstStep = iprot.ReadI32();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            default: 
              TProtocolUtil.Skip(iprot, field.Type);
              break;
          }
          // Must run for skipped fields as well as read ones, or the next ReadFieldBegin would
          // start mid-field.
          iprot.ReadFieldEnd();
        }
        iprot.ReadStructEnd();
      }
      finally
      {
        // Runs even when a field read throws, keeping the depth counter balanced for the caller.
        iprot.DecrementRecursionDepth();
      }
    }

    public void Write(TProtocol oprot) {
      oprot.IncrementRecursionDepth();
      try
      {
        TStruct struc = new TStruct("RemoteUser");
        oprot.WriteStructBegin(struc);
        // One TField is reused for every field. Each block sets Name, Type and ID before
        // WriteFieldBegin, so a new block must set all three.
        TField field = new TField();
        if (Email != null && __isset.email) {
          field.Name = "email";
          field.Type = TType.String;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          oprot.WriteString(Email);
          oprot.WriteFieldEnd();
        }
        if (FullName != null && __isset.fullName) {
          field.Name = "fullName";
          field.Type = TType.String;
          field.ID = 2;
          oprot.WriteFieldBegin(field);
          oprot.WriteString(FullName);
          oprot.WriteFieldEnd();
        }
        // Value-type fields are guarded by the flag alone; Email and FullName above also need a
        // non-null value.
        if (__isset.faceCapturePresent) {
          field.Name = "faceCapturePresent";
          field.Type = TType.Bool;
          field.ID = 3;
          oprot.WriteFieldBegin(field);
          oprot.WriteBool(FaceCapturePresent);
          oprot.WriteFieldEnd();
        }
        if (__isset.masterPasswordPresent) {
          field.Name = "masterPasswordPresent";
          field.Type = TType.Bool;
          field.ID = 4;
          oprot.WriteFieldBegin(field);
          oprot.WriteBool(MasterPasswordPresent);
          oprot.WriteFieldEnd();
        }
        if (__isset.outOfBoundPresent) {
          field.Name = "outOfBoundPresent";
          field.Type = TType.Bool;
          field.ID = 5;
          oprot.WriteFieldBegin(field);
          oprot.WriteBool(OutOfBoundPresent);
          oprot.WriteFieldEnd();
        }
        if (__isset.emailVerified) {
          field.Name = "emailVerified";
          field.Type = TType.Bool;
          field.ID = 6;
          oprot.WriteFieldBegin(field);
          oprot.WriteBool(EmailVerified);
          oprot.WriteFieldEnd();
        }
        // A SecurityLevel explicitly set to 0 is still written. If it is left unset it is omitted,
        // and a receiving Read keeps whatever it already held.
        if (__isset.securityLevel) {
          field.Name = "securityLevel";
          field.Type = TType.I32;
          field.ID = 7;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32(SecurityLevel);
          oprot.WriteFieldEnd();
        }
        if (__isset.autoLockTime) {
          field.Name = "autoLockTime";
          field.Type = TType.I32;
          field.ID = 8;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32(AutoLockTime);
          oprot.WriteFieldEnd();
        }
        if (__isset.cloudKeyAvailable) {
          field.Name = "cloudKeyAvailable";
          field.Type = TType.Bool;
          field.ID = 9;
          oprot.WriteFieldBegin(field);
          oprot.WriteBool(CloudKeyAvailable);
          oprot.WriteFieldEnd();
        }
        if (__isset.fpEnabled) {
          field.Name = "fpEnabled";
          field.Type = TType.Bool;
          field.ID = 10;
          oprot.WriteFieldBegin(field);
          oprot.WriteBool(FpEnabled);
          oprot.WriteFieldEnd();
        }
        if (__isset.firstStep) {
          field.Name = "firstStep";
          field.Type = TType.I32;
          field.ID = 11;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32(FirstStep);
          oprot.WriteFieldEnd();
        }
        if (__isset.altFirstStep) {
          field.Name = "altFirstStep";
          field.Type = TType.I32;
          field.ID = 12;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32(AltFirstStep);
          oprot.WriteFieldEnd();
        }
        // Closes the field list; the reader's loop ends only on this Stop marker.
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }
      finally
      {
        oprot.DecrementRecursionDepth();
      }
    }

    public override string ToString() {
      StringBuilder __sb = new StringBuilder("RemoteUser(");
      bool __first = true;
      // Bools print as True or False and ints in decimal. For example, with only Email and
      // SecurityLevel set the output is "RemoteUser(Email: x, SecurityLevel: 2)".
      if (Email != null && __isset.email) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Email: ");
        __sb.Append(Email);
      }
      if (FullName != null && __isset.fullName) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("FullName: ");
        __sb.Append(FullName);
      }
      if (__isset.faceCapturePresent) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("FaceCapturePresent: ");
        __sb.Append(FaceCapturePresent);
      }
      if (__isset.masterPasswordPresent) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("MasterPasswordPresent: ");
        __sb.Append(MasterPasswordPresent);
      }
      if (__isset.outOfBoundPresent) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("OutOfBoundPresent: ");
        __sb.Append(OutOfBoundPresent);
      }
      if (__isset.emailVerified) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("EmailVerified: ");
        __sb.Append(EmailVerified);
      }
      if (__isset.securityLevel) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("SecurityLevel: ");
        __sb.Append(SecurityLevel);
      }
      if (__isset.autoLockTime) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("AutoLockTime: ");
        __sb.Append(AutoLockTime);
      }
      if (__isset.cloudKeyAvailable) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("CloudKeyAvailable: ");
        __sb.Append(CloudKeyAvailable);
      }
      if (__isset.fpEnabled) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("FpEnabled: ");
        __sb.Append(FpEnabled);
      }
      if (__isset.firstStep) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("FirstStep: ");
        __sb.Append(FirstStep);
      }
      if (__isset.altFirstStep) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("AltFirstStep: ");
        __sb.Append(AltFirstStep);
      }
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
