using System;
using System.Text;
using Thrift.Protocol;

namespace ZenleRen.YAP.Service.RPC
{
  [Serializable]
  public partial class EnrollFeedback : TBase
  {
    /// <summary>
    /// The single field is a nested struct under ID 1. If it is absent or wrongly typed on the
    /// wire, Feedback stays null and its flag stays false.
    /// </summary>
    private CallbackFeedback _feedback;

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

    public Isset __isset;
    [Serializable]
    public struct Isset {
      public bool feedback;
    }

    public EnrollFeedback() {
    }

    public void Read (TProtocol iprot)
    {
      // The nested Read adds its own depth step, so the protocol's limit bounds how deep structs
      // can nest.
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
                // A fresh instance on every read, so a reused EnrollFeedback never merges new data
                // into an old CallbackFeedback.
                Feedback = new CallbackFeedback();
                Feedback.Read(iprot);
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
        TStruct struc = new TStruct("EnrollFeedback");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        // Both checks are needed: the setter raises the flag even for null, and a null struct is
        // left out.
        if (Feedback != null && __isset.feedback) {
          field.Name = "feedback";
          field.Type = TType.Struct;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          Feedback.Write(oprot);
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
      StringBuilder __sb = new StringBuilder("EnrollFeedback(");
      bool __first = true;
      if (Feedback != null && __isset.feedback) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Feedback: ");
        __sb.Append(Feedback== null ? "<null>" : Feedback.ToString());
      }
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
