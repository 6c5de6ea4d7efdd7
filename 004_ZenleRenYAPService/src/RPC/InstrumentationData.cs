using System;
using System.Text;
using Thrift.Protocol;

namespace ZenleRen.YAP.Service.RPC
{
  [Serializable]
  public partial class InstrumentationData : TBase
  {
    /// <summary>
    /// There are ten optional fields, eight ints and two strings. IDs 1 to 10 follow the
    /// alphabetical order of the names. A new field needs a fresh ID, because renumbering breaks
    /// exchange with peers that use the old IDs.
    /// </summary>
    private int _averageTime;
    private int _callCount;
    private string _component;
    private int _duration;
    private int _maxTime;
    private string _methodName;
    private int _minTime;
    private int _percent50Time;
    private int _percent80Time;
    private int _percent95Time;

    public int AverageTime
    {
      get
      {
        return _averageTime;
      }
      set
      {
        __isset.averageTime = true;
        this._averageTime = value;
      }
    }

    public int CallCount
    {
      get
      {
        return _callCount;
      }
      set
      {
        __isset.callCount = true;
        this._callCount = value;
      }
    }

    public string Component
    {
      get
      {
        return _component;
      }
      set
      {
        __isset.component = true;
        this._component = value;
      }
    }

    public int Duration
    {
      get
      {
        return _duration;
      }
      set
      {
        __isset.duration = true;
        this._duration = value;
      }
    }

    public int MaxTime
    {
      get
      {
        return _maxTime;
      }
      set
      {
        __isset.maxTime = true;
        this._maxTime = value;
      }
    }

    public string MethodName
    {
      get
      {
        return _methodName;
      }
      set
      {
        __isset.methodName = true;
        this._methodName = value;
      }
    }

    public int MinTime
    {
      get
      {
        return _minTime;
      }
      set
      {
        __isset.minTime = true;
        this._minTime = value;
      }
    }

    /// <summary>
    /// No order among MinTime, the percentile times and MaxTime is checked, and no range either.
    /// Negative values pass through unchanged.
    /// </summary>
    public int Percent50Time
    {
      get
      {
        return _percent50Time;
      }
      set
      {
        __isset.percent50Time = true;
        this._percent50Time = value;
      }
    }

    public int Percent80Time
    {
      get
      {
        return _percent80Time;
      }
      set
      {
        __isset.percent80Time = true;
        this._percent80Time = value;
      }
    }

    public int Percent95Time
    {
      get
      {
        return _percent95Time;
      }
      set
      {
        __isset.percent95Time = true;
        this._percent95Time = value;
      }
    }

    /// <summary>
    /// The flags record which fields were assigned through their setters. An int set to 0 counts as
    /// present and is written; one never set is left out.
    /// </summary>
    public Isset __isset;
    [Serializable]
    public struct Isset {
      public bool averageTime;
      public bool callCount;
      public bool component;
      public bool duration;
      public bool maxTime;
      public bool methodName;
      public bool minTime;
      public bool percent50Time;
      public bool percent80Time;
      public bool percent95Time;
    }

    public InstrumentationData() {
    }

    /// <summary>
    /// Nothing is reset at the start, so fields missing from the message keep whatever the instance
    /// held before. Use a new instance for each message.
    /// </summary>
    public void Read (TProtocol iprot)
    {
      // The depth counter limits nesting on the protocol. It is raised before any read and lowered
      // in finally, so an exception cannot leave it raised.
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
          // Unknown IDs are skipped, and so are known IDs with an unexpected wire type. A peer
          // that adds or retypes a field therefore does not break this reader.
          switch (field.ID)
          {
            case 1:
              if (field.Type == TType.I32) {
                AverageTime = iprot.ReadI32();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 2:
              if (field.Type == TType.I32) {
                CallCount = iprot.ReadI32();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 3:
              if (field.Type == TType.String) {
                Component = iprot.ReadString();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 4:
              if (field.Type == TType.I32) {
                Duration = iprot.ReadI32();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 5:
              if (field.Type == TType.I32) {
                MaxTime = iprot.ReadI32();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 6:
              if (field.Type == TType.String) {
                MethodName = iprot.ReadString();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 7:
              if (field.Type == TType.I32) {
                MinTime = iprot.ReadI32();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 8:
              if (field.Type == TType.I32) {
                Percent50Time = iprot.ReadI32();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 9:
              if (field.Type == TType.I32) {
                Percent80Time = iprot.ReadI32();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 10:
              if (field.Type == TType.I32) {
                Percent95Time = iprot.ReadI32();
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
        TStruct struc = new TStruct("InstrumentationData");
        oprot.WriteStructBegin(struc);
        // One TField is reused for every field. Each block sets Name, Type and ID before
        // WriteFieldBegin, so any new block must set all three.
        TField field = new TField();
        // Fields are written in ID order. For example, with only CallCount = 5 and MaxTime = 120
        // set, the output is field 2 (I32 5), then field 5 (I32 120), then stop.
        if (__isset.averageTime) {
          field.Name = "averageTime";
          field.Type = TType.I32;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32(AverageTime);
          oprot.WriteFieldEnd();
        }
        if (__isset.callCount) {
          field.Name = "callCount";
          field.Type = TType.I32;
          field.ID = 2;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32(CallCount);
          oprot.WriteFieldEnd();
        }
        // A string is written only if its flag is set and its value is non-null. Setting Component
        // to null marks it present but writes nothing.
        if (Component != null && __isset.component) {
          field.Name = "component";
          field.Type = TType.String;
          field.ID = 3;
          oprot.WriteFieldBegin(field);
          oprot.WriteString(Component);
          oprot.WriteFieldEnd();
        }
        if (__isset.duration) {
          field.Name = "duration";
          field.Type = TType.I32;
          field.ID = 4;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32(Duration);
          oprot.WriteFieldEnd();
        }
        if (__isset.maxTime) {
          field.Name = "maxTime";
          field.Type = TType.I32;
          field.ID = 5;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32(MaxTime);
          oprot.WriteFieldEnd();
        }
        if (MethodName != null && __isset.methodName) {
          field.Name = "methodName";
          field.Type = TType.String;
          field.ID = 6;
          oprot.WriteFieldBegin(field);
          oprot.WriteString(MethodName);
          oprot.WriteFieldEnd();
        }
        if (__isset.minTime) {
          field.Name = "minTime";
          field.Type = TType.I32;
          field.ID = 7;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32(MinTime);
          oprot.WriteFieldEnd();
        }
        if (__isset.percent50Time) {
          field.Name = "percent50Time";
          field.Type = TType.I32;
          field.ID = 8;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32(Percent50Time);
          oprot.WriteFieldEnd();
        }
        if (__isset.percent80Time) {
          field.Name = "percent80Time";
          field.Type = TType.I32;
          field.ID = 9;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32(Percent80Time);
          oprot.WriteFieldEnd();
        }
        if (__isset.percent95Time) {
          field.Name = "percent95Time";
          field.Type = TType.I32;
          field.ID = 10;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32(Percent95Time);
          oprot.WriteFieldEnd();
        }
        // The stop marker ends the reader's field loop. Without it, the reader would go on into
        // the bytes that follow.
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }
      finally
      {
        oprot.DecrementRecursionDepth();
      }
    }

    /// <summary>
    /// Only present fields appear, in ID order. The example above prints
    /// "InstrumentationData(CallCount: 5, MaxTime: 120)".
    /// </summary>
    public override string ToString() {
      StringBuilder __sb = new StringBuilder("InstrumentationData(");
      bool __first = true;
      if (__isset.averageTime) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("AverageTime: ");
        __sb.Append(AverageTime);
      }
      if (__isset.callCount) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("CallCount: ");
        __sb.Append(CallCount);
      }
      if (Component != null && __isset.component) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Component: ");
        __sb.Append(Component);
      }
      if (__isset.duration) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Duration: ");
        __sb.Append(Duration);
      }
      if (__isset.maxTime) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("MaxTime: ");
        __sb.Append(MaxTime);
      }
      if (MethodName != null && __isset.methodName) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("MethodName: ");
        __sb.Append(MethodName);
      }
      if (__isset.minTime) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("MinTime: ");
        __sb.Append(MinTime);
      }
      if (__isset.percent50Time) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Percent50Time: ");
        __sb.Append(Percent50Time);
      }
      if (__isset.percent80Time) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Percent80Time: ");
        __sb.Append(Percent80Time);
      }
      if (__isset.percent95Time) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Percent95Time: ");
        __sb.Append(Percent95Time);
      }
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
