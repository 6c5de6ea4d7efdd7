using System;
using System.Text;
using Thrift.Protocol;

namespace ZenleRen.YAP.Service.RPC
{
  [Serializable]
  public partial class LocalMatchFeedback : TBase
  {
    /// <summary>
    /// Field 1 is a CallbackFeedback struct, field 2 is a Credential struct and field 3 is a
    /// double. All three are optional.
    /// </summary>
    private CallbackFeedback _feedback;
    private Credential _data;
    private double _confidence;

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

    public Credential Data
    {
      get
      {
        return _data;
      }
      set
      {
        __isset.data = true;
        this._data = value;
      }
    }

    public double Confidence
    {
      get
      {
        return _confidence;
      }
      set
      {
        __isset.confidence = true;
        this._confidence = value;
      }
    }

    public Isset __isset;
    [Serializable]
    public struct Isset {
      public bool feedback;
      public bool data;
      public bool confidence;
    }

    public LocalMatchFeedback() {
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
              if (field.Type == TType.Struct) {
                // Each struct field is read into a new instance, so a repeated field 1 replaces
                // the earlier value instead of merging with it.
                Feedback = new CallbackFeedback();
                Feedback.Read(iprot);
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 2:
              if (field.Type == TType.Struct) {
                // Data is assigned and flagged before its Read runs. If that Read throws, Data
                // holds a partly filled object.
                Data = new Credential();
                Data.Read(iprot);
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 3:
              if (field.Type == TType.Double) {
                Confidence = iprot.ReadDouble();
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
        TStruct struc = new TStruct("LocalMatchFeedback");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        // Struct fields are written only when flagged and non-null. Assigning null through the
        // setter sets the flag but leaves the field out.
        if (Feedback != null && __isset.feedback) {
          field.Name = "feedback";
          field.Type = TType.Struct;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          Feedback.Write(oprot);
          oprot.WriteFieldEnd();
        }
        if (Data != null && __isset.data) {
          field.Name = "data";
          field.Type = TType.Struct;
          field.ID = 2;
          oprot.WriteFieldBegin(field);
          Data.Write(oprot);
          oprot.WriteFieldEnd();
        }
        // Confidence is written whenever its flag is set, including 0.0. No range is enforced, so
        // any double, NaN included, is sent unchanged.
        if (__isset.confidence) {
          field.Name = "confidence";
          field.Type = TType.Double;
          field.ID = 3;
          oprot.WriteFieldBegin(field);
          oprot.WriteDouble(Confidence);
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
      StringBuilder __sb = new StringBuilder("LocalMatchFeedback(");
      bool __first = true;
      if (Feedback != null && __isset.feedback) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Feedback: ");
        // Nested structs print through their own ToString, so their present fields show up in this
        // output too.
        __sb.Append(Feedback== null ? "<null>" : Feedback.ToString());
      }
      if (Data != null && __isset.data) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Data: ");
        __sb.Append(Data== null ? "<null>" : Data.ToString());
      }
      if (__isset.confidence) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Confidence: ");
        __sb.Append(Confidence);
      }
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
