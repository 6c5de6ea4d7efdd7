/*
 * Holds the result of a match request as a Thrift struct with nineteen optional fields, and
 * converts it to and from a Thrift protocol stream. Every property setter records that its field
 * was set in the public __isset flags. Read fills the object through those same setters, so a
 * decoded instance flags exactly the fields that arrived with the expected wire type. Write and
 * ToString both check the flags and emit fields in ascending ID order, leaving out any field whose
 * flag is false or whose reference-typed value is null. Nested CallbackFeedback and
 * NextStepDataType values are read and written by their own Read and Write on the same protocol.
 */
namespace ZenleRen.YAP.Service.RPC {
  using System;
  /// <summary>
  /// Result of a match request
  /// </summary>
  [Serializable]
  public class RemoteMatchFeedback : Thrift.Protocol.TBase
  {
    /// <summary>
    /// The backing fields hold defaults (false, 0, null, the enum's zero value) until assigned.
    /// Those defaults look like real values, so only the matching __isset flag shows whether a
    /// field was actually set or received.
    /// </summary>
    private CallbackFeedback _feedback;
    private bool _isMatch;
    private string _nextStepUrl;
    private string _YCorrelationId;
    private bool _isBlink;
    private RiskAnalysisState _nextStep;
    private NextStepDataType _nextStepData;
    private string _idToken;
    private string _cloudKey;
    private bool _isTrustedDevice;
    private string _oTransId;
    private string _cloudCode;
    private string _state;
    private string _redirectUri;
    private string _authCode;
    private RiskAnalysisState _altNextStep;
    private bool _isLocalMatch;
    private int _templateCount;
    private string _liveness;

    /// <summary>
    /// Assigning through this setter marks the field as set, even when the value is null; Write
    /// still leaves out a null Feedback because it also tests for null.
    /// </summary>
    public CallbackFeedback Feedback
    {
      get
      {
        return _feedback;
      }
      set
      {
        __isset.feedback = true;
        this._feedback = value;
      }
    }

    /// <summary>
    /// A bool has no null, so the flag alone decides whether it is sent: setting IsMatch to false
    /// marks it set, and Write then emits an explicit false rather than omitting the field.
    /// </summary>
    public bool IsMatch
    {
      get
      {
        return _isMatch;
      }
      set
      {
        __isset.isMatch = true;
        this._isMatch = value;
      }
    }

    public string NextStepUrl
    {
      get
      {
        return _nextStepUrl;
      }
      set
      {
        __isset.nextStepUrl = true;
        this._nextStepUrl = value;
      }
    }

    public string YCorrelationId
    {
      get
      {
        return _YCorrelationId;
      }
      set
      {
        __isset.YCorrelationId = true;
        this._YCorrelationId = value;
      }
    }

    public bool IsBlink
    {
      get
      {
        return _isBlink;
      }
      set
      {
        __isset.isBlink = true;
        this._isBlink = value;
      }
    }

    /// <summary>
    /// Holds whatever integer Read receives, cast to the enum, so a value with no named member is
    /// kept as that number rather than rejected.
    /// </summary>
    public RiskAnalysisState NextStep
    {
      get
      {
        return _nextStep;
      }
      set
      {
        __isset.nextStep = true;
        this._nextStep = value;
      }
    }

    public NextStepDataType NextStepData
    {
      get
      {
        return _nextStepData;
      }
      set
      {
        __isset.nextStepData = true;
        this._nextStepData = value;
      }
    }

    public string IdToken
    {
      get
      {
        return _idToken;
      }
      set
      {
        __isset.idToken = true;
        this._idToken = value;
      }
    }

    public string CloudKey
    {
      get
      {
        return _cloudKey;
      }
      set
      {
        __isset.cloudKey = true;
        this._cloudKey = value;
      }
    }

    public bool IsTrustedDevice
    {
      get
      {
        return _isTrustedDevice;
      }
      set
      {
        __isset.isTrustedDevice = true;
        this._isTrustedDevice = value;
      }
    }

    public string OTransId
    {
      get
      {
        return _oTransId;
      }
      set
      {
        __isset.oTransId = true;
        this._oTransId = value;
      }
    }

    public string CloudCode
    {
      get
      {
        return _cloudCode;
      }
      set
      {
        __isset.cloudCode = true;
        this._cloudCode = value;
      }
    }

    public string State
    {
      get
      {
        return _state;
      }
      set
      {
        __isset.state = true;
        this._state = value;
      }
    }

    public string RedirectUri
    {
      get
      {
        return _redirectUri;
      }
      set
      {
        __isset.redirectUri = true;
        this._redirectUri = value;
      }
    }

    public string AuthCode
    {
      get
      {
        return _authCode;
      }
      set
      {
        __isset.authCode = true;
        this._authCode = value;
      }
    }

    public RiskAnalysisState AltNextStep
    {
      get
      {
        return _altNextStep;
      }
      set
      {
        __isset.altNextStep = true;
        this._altNextStep = value;
      }
    }

    public bool IsLocalMatch
    {
      get
      {
        return _isLocalMatch;
      }
      set
      {
        __isset.isLocalMatch = true;
        this._isLocalMatch = value;
      }
    }

    /// <summary>
    /// Any int is accepted; Read stores the wire value unchanged and Write sends it as I32 field
    /// 18.
    /// </summary>
    public int TemplateCount
    {
      get
      {
        return _templateCount;
      }
      set
      {
        __isset.templateCount = true;
        this._templateCount = value;
      }
    }

    public string Liveness
    {
      get
      {
        return _liveness;
      }
      set
      {
        __isset.liveness = true;
        this._liveness = value;
      }
    }


    /// <summary>
    /// Public and writable, so callers can clear a flag to drop a field from Write and ToString
    /// without touching its value. Setting a flag directly makes a value-typed field count as
    /// present even if it was never assigned.
    /// </summary>
    public Isset __isset;
    /// <summary>
    /// One flag per field, all false in a new instance; the names follow the field names, including
    /// YCorrelationId's capitalisation, and must stay paired with the setters and with the checks
    /// in Write and ToString.
    /// </summary>
    [Serializable]
    public struct Isset {
      public bool feedback;
      public bool isMatch;
      public bool nextStepUrl;
      public bool YCorrelationId;
      public bool isBlink;
      public bool nextStep;
      public bool nextStepData;
      public bool idToken;
      public bool cloudKey;
      public bool isTrustedDevice;
      public bool oTransId;
      public bool cloudCode;
      public bool state;
      public bool redirectUri;
      public bool authCode;
      public bool altNextStep;
      public bool isLocalMatch;
      public bool templateCount;
      public bool liveness;
    }

    /// <summary>
    /// Leaves every flag false, so writing a fresh instance produces only the struct begin, a field
    /// stop and the struct end.
    /// </summary>
    public RemoteMatchFeedback() {
    }

    /// <summary>
    /// Decodes one struct from iprot and overwrites only the fields that appear in the stream.
    /// Fields absent from the input keep their current values and flags, so reusing an instance for
    /// a second read can carry over values from the first.
    /// </summary>
    public void Read (Thrift.Protocol.TProtocol iprot)
    {
      // Bumps the protocol's nesting counter for this struct; the finally block lowers it again
      // even when decoding throws, keeping the count right for the caller's later reads.
      iprot.IncrementRecursionDepth();
      try
      {
        Thrift.Protocol.TField field;
        iprot.ReadStructBegin();
        // Loops once per field header until the stop marker; field order on the wire does not
        // matter because each header carries its own ID.
        while (true)
        {
          field = iprot.ReadFieldBegin();
          if (field.Type == Thrift.Protocol.TType.Stop) { 
            break;
          }
          // Each case accepts its field only with the expected wire type; a matching ID with
          // another type is skipped rather than cast, so the field stays unset. If an ID occurs
          // twice, the later value overwrites the earlier one through the setter.
          switch (field.ID)
          {
            case 1:
              if (field.Type == Thrift.Protocol.TType.Struct) {
                // A new nested object is created on each read, replacing any existing Feedback,
                // and its own Read consumes the nested bytes up to its stop marker.
                Feedback = new CallbackFeedback();
                Feedback.Read(iprot);
              } else { 
                // Skip consumes the value according to its wire type, including nested containers
                // or structs, so the stream stays aligned for the next header.
                Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 2:
              if (field.Type == Thrift.Protocol.TType.Bool) {
                IsMatch = iprot.ReadBool();
              } else { 
                Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 3:
              if (field.Type == Thrift.Protocol.TType.String) {
                NextStepUrl = iprot.ReadString();
              } else { 
                Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 4:
              if (field.Type == Thrift.Protocol.TType.String) {
                YCorrelationId = iprot.ReadString();
              } else { 
                Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 5:
              if (field.Type == Thrift.Protocol.TType.Bool) {
                IsBlink = iprot.ReadBool();
              } else { 
                Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 6:
              if (field.Type == Thrift.Protocol.TType.I32) {
                // The raw I32 is cast directly to the enum; for example, a wire value of 7 yields
                // (RiskAnalysisState)7 whether or not a member has that value.
                NextStep = (RiskAnalysisState)iprot.ReadI32();
              } else { 
                Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 7:
              if (field.Type == Thrift.Protocol.TType.Struct) {
                NextStepData = new NextStepDataType();
                NextStepData.Read(iprot);
              } else { 
                Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 8:
              if (field.Type == Thrift.Protocol.TType.String) {
                IdToken = iprot.ReadString();
              } else { 
                Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 9:
              if (field.Type == Thrift.Protocol.TType.String) {
                CloudKey = iprot.ReadString();
              } else { 
                Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 10:
              if (field.Type == Thrift.Protocol.TType.Bool) {
                IsTrustedDevice = iprot.ReadBool();
              } else { 
                Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 11:
              if (field.Type == Thrift.Protocol.TType.String) {
                OTransId = iprot.ReadString();
              } else { 
                Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 12:
              if (field.Type == Thrift.Protocol.TType.String) {
                CloudCode = iprot.ReadString();
              } else { 
                Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 13:
              if (field.Type == Thrift.Protocol.TType.String) {
                State = iprot.ReadString();
              } else { 
                Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 14:
              if (field.Type == Thrift.Protocol.TType.String) {
                RedirectUri = iprot.ReadString();
              } else { 
                Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 15:
              if (field.Type == Thrift.Protocol.TType.String) {
                AuthCode = iprot.ReadString();
              } else { 
                Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 16:
              if (field.Type == Thrift.Protocol.TType.I32) {
                AltNextStep = (RiskAnalysisState)iprot.ReadI32();
              } else { 
                Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 17:
              if (field.Type == Thrift.Protocol.TType.Bool) {
                IsLocalMatch = iprot.ReadBool();
              } else { 
                Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 18:
              if (field.Type == Thrift.Protocol.TType.I32) {
                TemplateCount = iprot.ReadI32();
              } else { 
                Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 19:
              if (field.Type == Thrift.Protocol.TType.String) {
                Liveness = iprot.ReadString();
              } else { 
                Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            // Unknown IDs, such as fields added by a newer peer, are skipped so the rest of the
            // struct still decodes.
            default: 
              Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
              break;
          }
          // Runs after every field, whether accepted or skipped, so each header is closed before
          // the next one is read.
          iprot.ReadFieldEnd();
        }
        // Reached only after the stop marker has been consumed, closing the struct that
        // ReadStructBegin opened.
        iprot.ReadStructEnd();
      }
      finally
      {
        iprot.DecrementRecursionDepth();
      }
    }

    /// <summary>
    /// Encodes the set fields into oprot. The IDs and wire types written here must match the cases
    /// in Read, or the reading side skips the field as unknown or mistyped.
    /// </summary>
    public void Write(Thrift.Protocol.TProtocol oprot) {
      oprot.IncrementRecursionDepth();
      try
      {
        Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("RemoteMatchFeedback");
        oprot.WriteStructBegin(struc);
        // One descriptor is reused for every field, so each block assigns Name, Type and ID before
        // WriteFieldBegin; leaving one out would carry over the previous field's value.
        Thrift.Protocol.TField field = new Thrift.Protocol.TField();
        // Reference-typed fields need both a true flag and a non-null value; for example, after
        // Feedback = null the flag is true but nothing is written.
        if (Feedback != null && __isset.feedback) {
          field.Name = "feedback";
          field.Type = Thrift.Protocol.TType.Struct;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          Feedback.Write(oprot);
          oprot.WriteFieldEnd();
        }
        // Value-typed fields depend on the flag alone, so IsMatch = false set through the property
        // is written as field 2 with value false.
        if (__isset.isMatch) {
          field.Name = "isMatch";
          field.Type = Thrift.Protocol.TType.Bool;
          field.ID = 2;
          oprot.WriteFieldBegin(field);
          oprot.WriteBool(IsMatch);
          oprot.WriteFieldEnd();
        }
        if (NextStepUrl != null && __isset.nextStepUrl) {
          field.Name = "nextStepUrl";
          field.Type = Thrift.Protocol.TType.String;
          field.ID = 3;
          oprot.WriteFieldBegin(field);
          oprot.WriteString(NextStepUrl);
          oprot.WriteFieldEnd();
        }
        if (YCorrelationId != null && __isset.YCorrelationId) {
          field.Name = "YCorrelationId";
          field.Type = Thrift.Protocol.TType.String;
          field.ID = 4;
          oprot.WriteFieldBegin(field);
          oprot.WriteString(YCorrelationId);
          oprot.WriteFieldEnd();
        }
        if (__isset.isBlink) {
          field.Name = "isBlink";
          field.Type = Thrift.Protocol.TType.Bool;
          field.ID = 5;
          oprot.WriteFieldBegin(field);
          oprot.WriteBool(IsBlink);
          oprot.WriteFieldEnd();
        }
        if (__isset.nextStep) {
          field.Name = "nextStep";
          field.Type = Thrift.Protocol.TType.I32;
          field.ID = 6;
          oprot.WriteFieldBegin(field);
          // The enum goes out as its underlying int, which Read casts back, so unnamed values
          // round-trip unchanged.
          oprot.WriteI32((int)NextStep);
          oprot.WriteFieldEnd();
        }
        if (NextStepData != null && __isset.nextStepData) {
          field.Name = "nextStepData";
          field.Type = Thrift.Protocol.TType.Struct;
          field.ID = 7;
          oprot.WriteFieldBegin(field);
          NextStepData.Write(oprot);
          oprot.WriteFieldEnd();
        }
        if (IdToken != null && __isset.idToken) {
          field.Name = "idToken";
          field.Type = Thrift.Protocol.TType.String;
          field.ID = 8;
          oprot.WriteFieldBegin(field);
          oprot.WriteString(IdToken);
          oprot.WriteFieldEnd();
        }
        if (CloudKey != null && __isset.cloudKey) {
          field.Name = "cloudKey";
          field.Type = Thrift.Protocol.TType.String;
          field.ID = 9;
          oprot.WriteFieldBegin(field);
          oprot.WriteString(CloudKey);
          oprot.WriteFieldEnd();
        }
        if (__isset.isTrustedDevice) {
          field.Name = "isTrustedDevice";
          field.Type = Thrift.Protocol.TType.Bool;
          field.ID = 10;
          oprot.WriteFieldBegin(field);
          oprot.WriteBool(IsTrustedDevice);
          oprot.WriteFieldEnd();
        }
        if (OTransId != null && __isset.oTransId) {
          field.Name = "oTransId";
          field.Type = Thrift.Protocol.TType.String;
          field.ID = 11;
          oprot.WriteFieldBegin(field);
          oprot.WriteString(OTransId);
          oprot.WriteFieldEnd();
        }
        if (CloudCode != null && __isset.cloudCode) {
          field.Name = "cloudCode";
          field.Type = Thrift.Protocol.TType.String;
          field.ID = 12;
          oprot.WriteFieldBegin(field);
          oprot.WriteString(CloudCode);
          oprot.WriteFieldEnd();
        }
        if (State != null && __isset.state) {
          field.Name = "state";
          field.Type = Thrift.Protocol.TType.String;
          field.ID = 13;
          oprot.WriteFieldBegin(field);
          oprot.WriteString(State);
          oprot.WriteFieldEnd();
        }
        if (RedirectUri != null && __isset.redirectUri) {
          field.Name = "redirectUri";
          field.Type = Thrift.Protocol.TType.String;
          field.ID = 14;
          oprot.WriteFieldBegin(field);
          oprot.WriteString(RedirectUri);
          oprot.WriteFieldEnd();
        }
        if (AuthCode != null && __isset.authCode) {
          field.Name = "authCode";
          field.Type = Thrift.Protocol.TType.String;
          field.ID = 15;
          oprot.WriteFieldBegin(field);
          oprot.WriteString(AuthCode);
          oprot.WriteFieldEnd();
        }
        if (__isset.altNextStep) {
          field.Name = "altNextStep";
          field.Type = Thrift.Protocol.TType.I32;
          field.ID = 16;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32((int)AltNextStep);
          oprot.WriteFieldEnd();
        }
        if (__isset.isLocalMatch) {
          field.Name = "isLocalMatch";
          field.Type = Thrift.Protocol.TType.Bool;
          field.ID = 17;
          oprot.WriteFieldBegin(field);
          oprot.WriteBool(IsLocalMatch);
          oprot.WriteFieldEnd();
        }
        if (__isset.templateCount) {
          field.Name = "templateCount";
          field.Type = Thrift.Protocol.TType.I32;
          field.ID = 18;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32(TemplateCount);
          oprot.WriteFieldEnd();
        }
        if (Liveness != null && __isset.liveness) {
          field.Name = "liveness";
          field.Type = Thrift.Protocol.TType.String;
          field.ID = 19;
          oprot.WriteFieldBegin(field);
          oprot.WriteString(Liveness);
          oprot.WriteFieldEnd();
        }
        // The stop marker ends the field list; Read's loop exits on it, and without it a reader
        // would treat the following bytes as another field header.
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }
      finally
      {
        // Restores the nesting counter raised at the start of Write, including when a nested Write
        // or a protocol call throws.
        oprot.DecrementRecursionDepth();
      }
    }

    /// <summary>
    /// Builds a one-line summary listing only the fields that Write would also emit, in the same
    /// order, as "Name: value" pairs separated by ", ".
    /// </summary>
    public override string ToString() {
      System.Text.StringBuilder __sb = new System.Text.StringBuilder("RemoteMatchFeedback(");
      // Tracks whether anything has been appended yet, so the separator goes only between entries;
      // with IsMatch = true and TemplateCount = 2 set, the result is "RemoteMatchFeedback(IsMatch:
      // True, TemplateCount: 2)".
      bool __first = true;
      if (Feedback != null && __isset.feedback) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Feedback: ");
        __sb.Append(Feedback== null ? "<null>" : Feedback.ToString());
      }
      if (__isset.isMatch) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("IsMatch: ");
        __sb.Append(IsMatch);
      }
      if (NextStepUrl != null && __isset.nextStepUrl) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("NextStepUrl: ");
        __sb.Append(NextStepUrl);
      }
      if (YCorrelationId != null && __isset.YCorrelationId) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("YCorrelationId: ");
        __sb.Append(YCorrelationId);
      }
      if (__isset.isBlink) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("IsBlink: ");
        __sb.Append(IsBlink);
      }
      if (__isset.nextStep) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("NextStep: ");
        // Appending the enum writes its member name, or the bare number when no member matches.
        __sb.Append(NextStep);
      }
      if (NextStepData != null && __isset.nextStepData) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("NextStepData: ");
        __sb.Append(NextStepData== null ? "<null>" : NextStepData.ToString());
      }
      if (IdToken != null && __isset.idToken) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("IdToken: ");
        __sb.Append(IdToken);
      }
      if (CloudKey != null && __isset.cloudKey) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("CloudKey: ");
        __sb.Append(CloudKey);
      }
      if (__isset.isTrustedDevice) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("IsTrustedDevice: ");
        __sb.Append(IsTrustedDevice);
      }
      if (OTransId != null && __isset.oTransId) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("OTransId: ");
        __sb.Append(OTransId);
      }
      if (CloudCode != null && __isset.cloudCode) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("CloudCode: ");
        __sb.Append(CloudCode);
      }
      if (State != null && __isset.state) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("State: ");
        __sb.Append(State);
      }
      if (RedirectUri != null && __isset.redirectUri) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("RedirectUri: ");
        __sb.Append(RedirectUri);
      }
      if (AuthCode != null && __isset.authCode) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("AuthCode: ");
        __sb.Append(AuthCode);
      }
      if (__isset.altNextStep) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("AltNextStep: ");
        __sb.Append(AltNextStep);
      }
      if (__isset.isLocalMatch) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("IsLocalMatch: ");
        __sb.Append(IsLocalMatch);
      }
      if (__isset.templateCount) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("TemplateCount: ");
        __sb.Append(TemplateCount);
      }
      if (Liveness != null && __isset.liveness) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Liveness: ");
        __sb.Append(Liveness);
      }
      __sb.Append(")");
      // With no flags set, the result is just "RemoteMatchFeedback()".
      return __sb.ToString();
    }

  }

}
