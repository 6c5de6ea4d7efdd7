/*
 * Holds one log record of 31 optional fields and converts it to and from the Thrift wire format.
 * Each property setter raises a matching flag in the public __isset struct, and those flags decide
 * what is sent. Read pulls fields off a TProtocol by numeric ID and assigns them through the
 * properties, so every field it reads is flagged as set. Write and ToString walk the same fields
 * in ascending ID order and emit only flagged ones; string fields must also be non-null. A fresh
 * instance, with no flags raised, therefore writes an empty struct and prints as "LogData()".
 */
using System.Text;

namespace ZenleRen.YAP.Service.RPC
{
  /// <summary>
  /// LogData
  /// </summary>
  [global::System.Serializable] public class LogData : global::Thrift.Protocol.TBase
  {
    /// <summary>
    /// LogData Fields
    /// </summary>
    [global::System.Serializable]
    public struct Isset {
      /// <summary>
      /// One flag per field, raised by the matching property setter and never cleared by any code
      /// in this class. Write and ToString test these flags rather than the values. This is what
      /// lets an int or enum field that was set to 0 be told apart from one that was never
      /// assigned, since both hold 0.
      /// </summary>
      public bool AdditionalInfo;
      public bool AppDomainName;
      public bool ApplicationName;
      public bool CallingApplication;
      public bool Component;
      public bool CreatedBy;
      public bool Datacenter;
      public bool DeviceId;
      public bool EpochTime;
      public bool ErrorId;
      public bool GroupId;
      public bool HardwareId;
      public bool HasEMailId;
      public bool LogReferenceId;
      public bool LogType;
      public bool MachineName;
      public bool Message;
      public bool MethodName;
      public bool MsgPriority;
      public bool MsgSeverity;
      public bool ProfileId;
      public bool ReqestContext;
      public bool ResponseContext;
      public bool SoftwareId;
      public bool StackTrace;
      public bool StateData;
      public bool Timestamp;
      public bool Url;
      public bool UserId;
      public bool VendorId;
      public bool target;
    }

    /// <summary>
    /// Backing stores for the properties below. Assigning these directly, instead of through a
    /// property, leaves the matching __isset flag untouched, so Write and ToString would skip the
    /// value.
    /// </summary>
    private string _AdditionalInfo;
    private string _AppDomainName;
    private string _ApplicationName;
    private string _CallingApplication;
    private string _Component;
    private string _CreatedBy;
    private string _Datacenter;
    private string _DeviceId;
    /// <summary>
    /// Carried as plain text like the other string fields; nothing in this class parses it as a
    /// number.
    /// </summary>
    private string _EpochTime;
    /// <summary>
    /// Defaults to 0 on construction; only __isset.ErrorId shows whether that 0 was actually
    /// assigned.
    /// </summary>
    private int _ErrorId;
    private string _GroupId;
    private string _HardwareId;
    private string _HasEMailId;
    private string _LogReferenceId;
    private string _LogType;
    private string _MachineName;
    private string _Message;
    private string _MethodName;
    /// <summary>
    /// Enum-typed fields default to the enum value 0, whether or not the enum defines such a
    /// member, until a setter or Read assigns them.
    /// </summary>
    private ZenleRen.YAP.Service.RPC.LogDataPriority _MsgPriority;
    private ZenleRen.YAP.Service.RPC.LogDataSeverity _MsgSeverity;
    private string _ProfileId;
    private string _ReqestContext;
    private string _ResponseContext;
    private string _SoftwareId;
    private string _StackTrace;
    private string _StateData;
    private string _Timestamp;
    private string _Url;
    private string _UserId;
    /// <summary>
    /// Like _ErrorId, this defaults to 0, and its flag is the only marker of whether it was
    /// assigned.
    /// </summary>
    private int _VendorId;
    /// <summary>
    /// Backs the Target property, but its flag is named __isset.target and it travels on the wire
    /// under the lowercase name "target".
    /// </summary>
    private ZenleRen.YAP.Service.RPC.LogTarget _target;

    /// <summary>
    /// Each property follows the same shape: the getter returns the backing field, and the setter
    /// stores the value and raises the flag. Assigning null still raises the flag, yet Write and
    /// ToString skip null strings, so a null assignment leaves the field off the wire. No property
    /// can lower a flag; only writing to __isset directly does that.
    /// </summary>
    public string AdditionalInfo
    {
      get
      {
        return _AdditionalInfo;
      }
      set
      {
        // The flag is raised on every assignment, even when the value equals the one already
        // stored, so setting a field to its current value still marks it for output.
        __isset.AdditionalInfo = true;
        this._AdditionalInfo = value;
      }
    }

    public string AppDomainName
    {
      get
      {
        return _AppDomainName;
      }
      set
      {
        __isset.AppDomainName = true;
        this._AppDomainName = value;
      }
    }

    public string ApplicationName
    {
      get
      {
        return _ApplicationName;
      }
      set
      {
        __isset.ApplicationName = true;
        this._ApplicationName = value;
      }
    }

    public string CallingApplication
    {
      get
      {
        return _CallingApplication;
      }
      set
      {
        __isset.CallingApplication = true;
        this._CallingApplication = value;
      }
    }

    public string Component
    {
      get
      {
        return _Component;
      }
      set
      {
        __isset.Component = true;
        this._Component = value;
      }
    }

    public string CreatedBy
    {
      get
      {
        return _CreatedBy;
      }
      set
      {
        __isset.CreatedBy = true;
        this._CreatedBy = value;
      }
    }

    public string Datacenter
    {
      get
      {
        return _Datacenter;
      }
      set
      {
        __isset.Datacenter = true;
        this._Datacenter = value;
      }
    }

    public string DeviceId
    {
      get
      {
        return _DeviceId;
      }
      set
      {
        __isset.DeviceId = true;
        this._DeviceId = value;
      }
    }

    /// <summary>
    /// Another string field; Timestamp below is separate, and this class neither compares nor
    /// converts the two.
    /// </summary>
    public string EpochTime
    {
      get
      {
        return _EpochTime;
      }
      set
      {
        __isset.EpochTime = true;
        this._EpochTime = value;
      }
    }

    /// <summary>
    /// An int field, so Write and ToString test only its flag; there is no null check. After
    /// ErrorId = 0, field 10 is still written with the value 0.
    /// </summary>
    public int ErrorId
    {
      get
      {
        return _ErrorId;
      }
      set
      {
        __isset.ErrorId = true;
        this._ErrorId = value;
      }
    }

    public string GroupId
    {
      get
      {
        return _GroupId;
      }
      set
      {
        __isset.GroupId = true;
        this._GroupId = value;
      }
    }

    public string HardwareId
    {
      get
      {
        return _HardwareId;
      }
      set
      {
        __isset.HardwareId = true;
        this._HardwareId = value;
      }
    }

    public string HasEMailId
    {
      get
      {
        return _HasEMailId;
      }
      set
      {
        __isset.HasEMailId = true;
        this._HasEMailId = value;
      }
    }

    public string LogReferenceId
    {
      get
      {
        return _LogReferenceId;
      }
      set
      {
        __isset.LogReferenceId = true;
        this._LogReferenceId = value;
      }
    }

    public string LogType
    {
      get
      {
        return _LogType;
      }
      set
      {
        __isset.LogType = true;
        this._LogType = value;
      }
    }

    public string MachineName
    {
      get
      {
        return _MachineName;
      }
      set
      {
        __isset.MachineName = true;
        this._MachineName = value;
      }
    }

    /// <summary>
    /// Holds the message text as given. Read fills it from field ID 17, and Write sends it under
    /// that same ID.
    /// </summary>
    public string Message
    {
      get
      {
        return _Message;
      }
      set
      {
        __isset.Message = true;
        this._Message = value;
      }
    }

    public string MethodName
    {
      get
      {
        return _MethodName;
      }
      set
      {
        __isset.MethodName = true;
        this._MethodName = value;
      }
    }

    /// <summary>
    /// 
    /// <seealso cref="LogDataPriority"/>
    /// </summary>
    public LogDataPriority MsgPriority
    {
      // Returns the stored enum value. When it came from Read, the number may not match any named
      // member, because Read casts the raw i32 without checking it.
      get
      {
        return _MsgPriority;
      }
      // No range check on the incoming value; any value of the enum's underlying type is stored,
      // flagged and later written as an i32.
      set
      {
        __isset.MsgPriority = true;
        this._MsgPriority = value;
      }
    }

    /// <summary>
    /// 
    /// <seealso cref="LogDataSeverity"/>
    /// </summary>
    public LogDataSeverity MsgSeverity
    {
      get
      {
        return _MsgSeverity;
      }
      // Same as MsgPriority: the value is stored as given and written by casting to int.
      set
      {
        __isset.MsgSeverity = true;
        this._MsgSeverity = value;
      }
    }

    public string ProfileId
    {
      get
      {
        return _ProfileId;
      }
      set
      {
        __isset.ProfileId = true;
        this._ProfileId = value;
      }
    }

    /// <summary>
    /// Carries field ID 22; the wire name and the flag use this exact spelling, so renaming it
    /// would change the field name that Write emits.
    /// </summary>
    public string ReqestContext
    {
      get
      {
        return _ReqestContext;
      }
      set
      {
        __isset.ReqestContext = true;
        this._ReqestContext = value;
      }
    }

    public string ResponseContext
    {
      get
      {
        return _ResponseContext;
      }
      set
      {
        __isset.ResponseContext = true;
        this._ResponseContext = value;
      }
    }

    public string SoftwareId
    {
      get
      {
        return _SoftwareId;
      }
      set
      {
        __isset.SoftwareId = true;
        this._SoftwareId = value;
      }
    }

    public string StackTrace
    {
      get
      {
        return _StackTrace;
      }
      set
      {
        __isset.StackTrace = true;
        this._StackTrace = value;
      }
    }

    public string StateData
    {
      get
      {
        return _StateData;
      }
      set
      {
        __isset.StateData = true;
        this._StateData = value;
      }
    }

    public string Timestamp
    {
      get
      {
        return _Timestamp;
      }
      set
      {
        __isset.Timestamp = true;
        this._Timestamp = value;
      }
    }

    public string Url
    {
      get
      {
        return _Url;
      }
      set
      {
        __isset.Url = true;
        this._Url = value;
      }
    }

    public string UserId
    {
      get
      {
        return _UserId;
      }
      set
      {
        __isset.UserId = true;
        this._UserId = value;
      }
    }

    /// <summary>
    /// The second plain int field, with the same rules as ErrorId: it is written whenever its flag
    /// is up, including for 0.
    /// </summary>
    public int VendorId
    {
      get
      {
        return _VendorId;
      }
      set
      {
        __isset.VendorId = true;
        this._VendorId = value;
      }
    }

    /// <summary>
    /// 
    /// <seealso cref="LogTarget"/>
    /// </summary>
    public LogTarget Target
    {
      // Field ID 31. The C# name is capitalised, but the flag, the backing field and the wire name
      // are all lowercase "target".
      get
      {
        return _target;
      }
      set
      {
        __isset.target = true;
        this._target = value;
      }
    }


    /// <summary>
    /// A public struct field, so callers can read or lower flags directly through it. Because Isset
    /// is a value type, copying __isset into a local and editing that copy does not change this
    /// instance.
    /// </summary>
    public Isset __isset;

    /// <summary>
    /// Sets no values and raises no flags. Every field stays at its default until a setter or Read
    /// assigns it.
    /// </summary>
    public LogData()
    {
    }

    /// <summary>
    /// Fills this instance from the protocol. It does not reset existing values or flags first, so
    /// on a reused instance, fields absent from the input keep what they held before. If one ID
    /// appears twice in the input, the later value wins because each read goes through the setter
    /// again.
    /// </summary>
    public void Read(Thrift.Protocol.TProtocol iprot)
    {
      // Raises the protocol's nesting counter for the length of this struct; the finally block
      // lowers it again even if a read throws.
      iprot.IncrementRecursionDepth();
      try
      {
        Thrift.Protocol.TField field;
        // Must come before any ReadFieldBegin, and it is paired with ReadStructEnd after the loop.
        iprot.ReadStructBegin();
        // Fields may arrive in any order; the loop handles one header per pass until a Stop marker
        // appears.
        while (true)
        {
          field = iprot.ReadFieldBegin();
          // A Stop header marks the end of the struct. Write emits one with WriteFieldStop, so
          // input from Write ends this loop there.
          if (field.Type == Thrift.Protocol.TType.Stop) { 
            break;
          }
          // Fields are matched by numeric ID, not by name. The IDs here must stay in step with
          // those used in Write: 1 through 31, in the order of the properties.
          switch (field.ID)
          {
            case 1:
              // Each case checks the wire type before reading. A field with a known ID but the
              // wrong type is skipped, not read, so the property keeps its old value and its flag
              // is not raised.
              if (field.Type == Thrift.Protocol.TType.String) {
                AdditionalInfo = iprot.ReadString();
              } else { 
                // Skip consumes the value's bytes, so the next ReadFieldBegin starts at the right
                // place in the stream.
                Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 2:
              if (field.Type == Thrift.Protocol.TType.String) {
                AppDomainName = iprot.ReadString();
              } else { 
                Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 3:
              if (field.Type == Thrift.Protocol.TType.String) {
                ApplicationName = iprot.ReadString();
              } else { 
                Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 4:
              if (field.Type == Thrift.Protocol.TType.String) {
                CallingApplication = iprot.ReadString();
              } else { 
                Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 5:
              if (field.Type == Thrift.Protocol.TType.String) {
                Component = iprot.ReadString();
              } else { 
                Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 6:
              if (field.Type == Thrift.Protocol.TType.String) {
                CreatedBy = iprot.ReadString();
              } else { 
                Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 7:
              if (field.Type == Thrift.Protocol.TType.String) {
                Datacenter = iprot.ReadString();
              } else { 
                Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 8:
              if (field.Type == Thrift.Protocol.TType.String) {
                DeviceId = iprot.ReadString();
              } else { 
                Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 9:
              if (field.Type == Thrift.Protocol.TType.String) {
                EpochTime = iprot.ReadString();
              } else { 
                Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 10:
              // ErrorId travels as I32; any other wire type for ID 10 is skipped.
              if (field.Type == Thrift.Protocol.TType.I32) {
                ErrorId = iprot.ReadI32();
              } else { 
                Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 11:
              if (field.Type == Thrift.Protocol.TType.String) {
                GroupId = iprot.ReadString();
              } else { 
                Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 12:
              if (field.Type == Thrift.Protocol.TType.String) {
                HardwareId = iprot.ReadString();
              } else { 
                Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 13:
              if (field.Type == Thrift.Protocol.TType.String) {
                HasEMailId = iprot.ReadString();
              } else { 
                Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 14:
              if (field.Type == Thrift.Protocol.TType.String) {
                LogReferenceId = iprot.ReadString();
              } else { 
                Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 15:
              if (field.Type == Thrift.Protocol.TType.String) {
                LogType = iprot.ReadString();
              } else { 
                Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 16:
              if (field.Type == Thrift.Protocol.TType.String) {
                MachineName = iprot.ReadString();
              } else { 
                Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 17:
              if (field.Type == Thrift.Protocol.TType.String) {
                Message = iprot.ReadString();
              } else { 
                Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 18:
              if (field.Type == Thrift.Protocol.TType.String) {
                MethodName = iprot.ReadString();
              } else { 
                Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 19:
              if (field.Type == Thrift.Protocol.TType.I32) {
                // The raw int is cast straight to the enum. A number with no named member is still
                // stored and flagged, for example 99 becomes (LogDataPriority)99.
                MsgPriority = (LogDataPriority)iprot.ReadI32();
              } else { 
                Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 20:
              if (field.Type == Thrift.Protocol.TType.I32) {
                // Same unchecked cast as priority, applied to field ID 20.
                MsgSeverity = (LogDataSeverity)iprot.ReadI32();
              } else { 
                Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 21:
              if (field.Type == Thrift.Protocol.TType.String) {
                ProfileId = iprot.ReadString();
              } else { 
                Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 22:
              if (field.Type == Thrift.Protocol.TType.String) {
                ReqestContext = iprot.ReadString();
              } else { 
                Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 23:
              if (field.Type == Thrift.Protocol.TType.String) {
                ResponseContext = iprot.ReadString();
              } else { 
                Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 24:
              if (field.Type == Thrift.Protocol.TType.String) {
                SoftwareId = iprot.ReadString();
              } else { 
                Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 25:
              if (field.Type == Thrift.Protocol.TType.String) {
                StackTrace = iprot.ReadString();
              } else { 
                Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 26:
              if (field.Type == Thrift.Protocol.TType.String) {
                StateData = iprot.ReadString();
              } else { 
                Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 27:
              if (field.Type == Thrift.Protocol.TType.String) {
                Timestamp = iprot.ReadString();
              } else { 
                Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 28:
              if (field.Type == Thrift.Protocol.TType.String) {
                Url = iprot.ReadString();
              } else { 
                Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 29:
              if (field.Type == Thrift.Protocol.TType.String) {
                UserId = iprot.ReadString();
              } else { 
                Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 30:
              if (field.Type == Thrift.Protocol.TType.I32) {
                VendorId = iprot.ReadI32();
              } else { 
                Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 31:
              if (field.Type == Thrift.Protocol.TType.I32) {
                // Field ID 31 is read as an I32 and cast to LogTarget, again without checking that
                // the number names a member.
                Target = (LogTarget)iprot.ReadI32();
              } else { 
                Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            // IDs with no case here, for example 32, are skipped rather than rejected, so input
            // that carries extra fields still reads.
            default: 
              Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
              break;
          }
          // Closes the current field header; it runs after every case, including the skipped ones.
          iprot.ReadFieldEnd();
        }
        iprot.ReadStructEnd();
      }
      finally
      {
        // Runs on both normal exit and exceptions, so the protocol's depth count stays balanced.
        iprot.DecrementRecursionDepth();
      }
    }

    /// <summary>
    /// Serialises the flagged fields in ascending ID order from 1 to 31. Read accepts any order, so
    /// this order only matters to readers of the raw bytes. Example: with only Message = "x" and
    /// ErrorId = 0 set, Write emits field 10 as I32 0, then field 17 as the string "x", then Stop.
    /// </summary>
    public void Write(Thrift.Protocol.TProtocol oprot) {
      oprot.IncrementRecursionDepth();
      try
      {
        // The struct name is handed to WriteStructBegin; whether it appears in the output depends
        // on the protocol in use.
        Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("LogData");
        oprot.WriteStructBegin(struc);
        // One TField object is reused for every field; its Name, Type and ID are overwritten
        // before each WriteFieldBegin.
        Thrift.Protocol.TField field = new Thrift.Protocol.TField();
        // String fields need both checks. A property that was set to null has its flag raised but
        // is still left off the wire, and a value stored straight into the backing field without
        // the flag is also skipped.
        if (AdditionalInfo != null && __isset.AdditionalInfo) {
          field.Name = "AdditionalInfo";
          field.Type = Thrift.Protocol.TType.String;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          oprot.WriteString(AdditionalInfo);
          oprot.WriteFieldEnd();
        }
        if (AppDomainName != null && __isset.AppDomainName) {
          field.Name = "AppDomainName";
          field.Type = Thrift.Protocol.TType.String;
          field.ID = 2;
          oprot.WriteFieldBegin(field);
          oprot.WriteString(AppDomainName);
          oprot.WriteFieldEnd();
        }
        if (ApplicationName != null && __isset.ApplicationName) {
          field.Name = "ApplicationName";
          field.Type = Thrift.Protocol.TType.String;
          field.ID = 3;
          oprot.WriteFieldBegin(field);
          oprot.WriteString(ApplicationName);
          oprot.WriteFieldEnd();
        }
        if (CallingApplication != null && __isset.CallingApplication) {
          field.Name = "CallingApplication";
          field.Type = Thrift.Protocol.TType.String;
          field.ID = 4;
          oprot.WriteFieldBegin(field);
          oprot.WriteString(CallingApplication);
          oprot.WriteFieldEnd();
        }
        if (Component != null && __isset.Component) {
          field.Name = "Component";
          field.Type = Thrift.Protocol.TType.String;
          field.ID = 5;
          oprot.WriteFieldBegin(field);
          oprot.WriteString(Component);
          oprot.WriteFieldEnd();
        }
        if (CreatedBy != null && __isset.CreatedBy) {
          field.Name = "CreatedBy";
          field.Type = Thrift.Protocol.TType.String;
          field.ID = 6;
          oprot.WriteFieldBegin(field);
          oprot.WriteString(CreatedBy);
          oprot.WriteFieldEnd();
        }
        if (Datacenter != null && __isset.Datacenter) {
          field.Name = "Datacenter";
          field.Type = Thrift.Protocol.TType.String;
          field.ID = 7;
          oprot.WriteFieldBegin(field);
          oprot.WriteString(Datacenter);
          oprot.WriteFieldEnd();
        }
        if (DeviceId != null && __isset.DeviceId) {
          field.Name = "DeviceId";
          field.Type = Thrift.Protocol.TType.String;
          field.ID = 8;
          oprot.WriteFieldBegin(field);
          oprot.WriteString(DeviceId);
          oprot.WriteFieldEnd();
        }
        if (EpochTime != null && __isset.EpochTime) {
          field.Name = "EpochTime";
          field.Type = Thrift.Protocol.TType.String;
          field.ID = 9;
          oprot.WriteFieldBegin(field);
          oprot.WriteString(EpochTime);
          oprot.WriteFieldEnd();
        }
        // Int and enum fields cannot be null, so only the flag decides whether they are written.
        if (__isset.ErrorId) {
          field.Name = "ErrorId";
          field.Type = Thrift.Protocol.TType.I32;
          field.ID = 10;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32(ErrorId);
          oprot.WriteFieldEnd();
        }
        if (GroupId != null && __isset.GroupId) {
          field.Name = "GroupId";
          field.Type = Thrift.Protocol.TType.String;
          field.ID = 11;
          oprot.WriteFieldBegin(field);
          oprot.WriteString(GroupId);
          oprot.WriteFieldEnd();
        }
        if (HardwareId != null && __isset.HardwareId) {
          field.Name = "HardwareId";
          field.Type = Thrift.Protocol.TType.String;
          field.ID = 12;
          oprot.WriteFieldBegin(field);
          oprot.WriteString(HardwareId);
          oprot.WriteFieldEnd();
        }
        if (HasEMailId != null && __isset.HasEMailId) {
          field.Name = "HasEMailId";
          field.Type = Thrift.Protocol.TType.String;
          field.ID = 13;
          oprot.WriteFieldBegin(field);
          oprot.WriteString(HasEMailId);
          oprot.WriteFieldEnd();
        }
        if (LogReferenceId != null && __isset.LogReferenceId) {
          field.Name = "LogReferenceId";
          field.Type = Thrift.Protocol.TType.String;
          field.ID = 14;
          oprot.WriteFieldBegin(field);
          oprot.WriteString(LogReferenceId);
          oprot.WriteFieldEnd();
        }
        if (LogType != null && __isset.LogType) {
          field.Name = "LogType";
          field.Type = Thrift.Protocol.TType.String;
          field.ID = 15;
          oprot.WriteFieldBegin(field);
          oprot.WriteString(LogType);
          oprot.WriteFieldEnd();
        }
        if (MachineName != null && __isset.MachineName) {
          field.Name = "MachineName";
          field.Type = Thrift.Protocol.TType.String;
          field.ID = 16;
          oprot.WriteFieldBegin(field);
          oprot.WriteString(MachineName);
          oprot.WriteFieldEnd();
        }
        if (Message != null && __isset.Message) {
          field.Name = "Message";
          field.Type = Thrift.Protocol.TType.String;
          field.ID = 17;
          oprot.WriteFieldBegin(field);
          oprot.WriteString(Message);
          oprot.WriteFieldEnd();
        }
        if (MethodName != null && __isset.MethodName) {
          field.Name = "MethodName";
          field.Type = Thrift.Protocol.TType.String;
          field.ID = 18;
          oprot.WriteFieldBegin(field);
          oprot.WriteString(MethodName);
          oprot.WriteFieldEnd();
        }
        // The enum is cast to int and sent as I32, which is the form Read expects for ID 19.
        if (__isset.MsgPriority) {
          field.Name = "MsgPriority";
          field.Type = Thrift.Protocol.TType.I32;
          field.ID = 19;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32((int)MsgPriority);
          oprot.WriteFieldEnd();
        }
        if (__isset.MsgSeverity) {
          field.Name = "MsgSeverity";
          field.Type = Thrift.Protocol.TType.I32;
          field.ID = 20;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32((int)MsgSeverity);
          oprot.WriteFieldEnd();
        }
        if (ProfileId != null && __isset.ProfileId) {
          field.Name = "ProfileId";
          field.Type = Thrift.Protocol.TType.String;
          field.ID = 21;
          oprot.WriteFieldBegin(field);
          oprot.WriteString(ProfileId);
          oprot.WriteFieldEnd();
        }
        if (ReqestContext != null && __isset.ReqestContext) {
          field.Name = "ReqestContext";
          field.Type = Thrift.Protocol.TType.String;
          field.ID = 22;
          oprot.WriteFieldBegin(field);
          oprot.WriteString(ReqestContext);
          oprot.WriteFieldEnd();
        }
        if (ResponseContext != null && __isset.ResponseContext) {
          field.Name = "ResponseContext";
          field.Type = Thrift.Protocol.TType.String;
          field.ID = 23;
          oprot.WriteFieldBegin(field);
          oprot.WriteString(ResponseContext);
          oprot.WriteFieldEnd();
        }
        if (SoftwareId != null && __isset.SoftwareId) {
          field.Name = "SoftwareId";
          field.Type = Thrift.Protocol.TType.String;
          field.ID = 24;
          oprot.WriteFieldBegin(field);
          oprot.WriteString(SoftwareId);
          oprot.WriteFieldEnd();
        }
        if (StackTrace != null && __isset.StackTrace) {
          field.Name = "StackTrace";
          field.Type = Thrift.Protocol.TType.String;
          field.ID = 25;
          oprot.WriteFieldBegin(field);
          oprot.WriteString(StackTrace);
          oprot.WriteFieldEnd();
        }
        if (StateData != null && __isset.StateData) {
          field.Name = "StateData";
          field.Type = Thrift.Protocol.TType.String;
          field.ID = 26;
          oprot.WriteFieldBegin(field);
          oprot.WriteString(StateData);
          oprot.WriteFieldEnd();
        }
        if (Timestamp != null && __isset.Timestamp) {
          field.Name = "Timestamp";
          field.Type = Thrift.Protocol.TType.String;
          field.ID = 27;
          oprot.WriteFieldBegin(field);
          oprot.WriteString(Timestamp);
          oprot.WriteFieldEnd();
        }
        if (Url != null && __isset.Url) {
          field.Name = "Url";
          field.Type = Thrift.Protocol.TType.String;
          field.ID = 28;
          oprot.WriteFieldBegin(field);
          oprot.WriteString(Url);
          oprot.WriteFieldEnd();
        }
        if (UserId != null && __isset.UserId) {
          field.Name = "UserId";
          field.Type = Thrift.Protocol.TType.String;
          field.ID = 29;
          oprot.WriteFieldBegin(field);
          oprot.WriteString(UserId);
          oprot.WriteFieldEnd();
        }
        // Written whenever its flag is up, including for 0, as with ErrorId.
        if (__isset.VendorId) {
          field.Name = "VendorId";
          field.Type = Thrift.Protocol.TType.I32;
          field.ID = 30;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32(VendorId);
          oprot.WriteFieldEnd();
        }
        if (__isset.target) {
          // The wire name here is lowercase "target", while ToString labels the same value
          // "Target".
          field.Name = "target";
          field.Type = Thrift.Protocol.TType.I32;
          field.ID = 31;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32((int)Target);
          oprot.WriteFieldEnd();
        }
        // The Stop marker ends the field list; without it, Read's loop would keep reading past the
        // struct.
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }
      finally
      {
        // Balances the IncrementRecursionDepth call even when a write throws.
        oprot.DecrementRecursionDepth();
      }
    }

    /// <summary>
    /// Builds a readable listing of the same fields, under the same conditions Write uses, in ID
    /// order. Example: with ErrorId = 5 and Message = "disk full" set, the result is
    /// "LogData(ErrorId: 5, Message: disk full)". With nothing set, it is "LogData()".
    /// </summary>
    public override string ToString() {
      StringBuilder __sb = new StringBuilder("LogData(");
      // Tracks whether any field has been printed yet, so that ", " goes only between entries and
      // never before the first.
      bool __first = true;
      if (AdditionalInfo != null && __isset.AdditionalInfo) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("AdditionalInfo: ");
        // String values are appended exactly as stored, with no quotes or escaping around them.
        __sb.Append(AdditionalInfo);
      }
      if (AppDomainName != null && __isset.AppDomainName) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("AppDomainName: ");
        __sb.Append(AppDomainName);
      }
      if (ApplicationName != null && __isset.ApplicationName) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("ApplicationName: ");
        __sb.Append(ApplicationName);
      }
      if (CallingApplication != null && __isset.CallingApplication) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("CallingApplication: ");
        __sb.Append(CallingApplication);
      }
      if (Component != null && __isset.Component) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Component: ");
        __sb.Append(Component);
      }
      if (CreatedBy != null && __isset.CreatedBy) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("CreatedBy: ");
        __sb.Append(CreatedBy);
      }
      if (Datacenter != null && __isset.Datacenter) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Datacenter: ");
        __sb.Append(Datacenter);
      }
      if (DeviceId != null && __isset.DeviceId) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("DeviceId: ");
        __sb.Append(DeviceId);
      }
      if (EpochTime != null && __isset.EpochTime) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("EpochTime: ");
        __sb.Append(EpochTime);
      }
      if (__isset.ErrorId) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("ErrorId: ");
        // Appended as a number; a field set to 0 prints as "ErrorId: 0" because only the flag is
        // tested.
        __sb.Append(ErrorId);
      }
      if (GroupId != null && __isset.GroupId) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("GroupId: ");
        __sb.Append(GroupId);
      }
      if (HardwareId != null && __isset.HardwareId) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("HardwareId: ");
        __sb.Append(HardwareId);
      }
      if (HasEMailId != null && __isset.HasEMailId) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("HasEMailId: ");
        __sb.Append(HasEMailId);
      }
      if (LogReferenceId != null && __isset.LogReferenceId) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("LogReferenceId: ");
        __sb.Append(LogReferenceId);
      }
      if (LogType != null && __isset.LogType) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("LogType: ");
        __sb.Append(LogType);
      }
      if (MachineName != null && __isset.MachineName) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("MachineName: ");
        __sb.Append(MachineName);
      }
      if (Message != null && __isset.Message) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Message: ");
        __sb.Append(Message);
      }
      if (MethodName != null && __isset.MethodName) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("MethodName: ");
        __sb.Append(MethodName);
      }
      if (__isset.MsgPriority) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("MsgPriority: ");
        // The enum is appended as an object, so a named member prints by its name and an unnamed
        // value, such as one cast from an unknown number in Read, prints as its number.
        __sb.Append(MsgPriority);
      }
      if (__isset.MsgSeverity) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("MsgSeverity: ");
        __sb.Append(MsgSeverity);
      }
      if (ProfileId != null && __isset.ProfileId) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("ProfileId: ");
        __sb.Append(ProfileId);
      }
      if (ReqestContext != null && __isset.ReqestContext) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("ReqestContext: ");
        __sb.Append(ReqestContext);
      }
      if (ResponseContext != null && __isset.ResponseContext) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("ResponseContext: ");
        __sb.Append(ResponseContext);
      }
      if (SoftwareId != null && __isset.SoftwareId) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("SoftwareId: ");
        __sb.Append(SoftwareId);
      }
      if (StackTrace != null && __isset.StackTrace) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("StackTrace: ");
        __sb.Append(StackTrace);
      }
      if (StateData != null && __isset.StateData) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("StateData: ");
        __sb.Append(StateData);
      }
      if (Timestamp != null && __isset.Timestamp) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Timestamp: ");
        __sb.Append(Timestamp);
      }
      if (Url != null && __isset.Url) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Url: ");
        __sb.Append(Url);
      }
      if (UserId != null && __isset.UserId) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("UserId: ");
        __sb.Append(UserId);
      }
      if (__isset.VendorId) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("VendorId: ");
        __sb.Append(VendorId);
      }
      if (__isset.target) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Target: ");
        // Labelled "Target" here, though Write names the same field "target" on the wire.
        __sb.Append(Target);
      }
      // The closing parenthesis is added even when no field was printed.
      __sb.Append(")");
      return __sb.ToString();
    }

  }

}
