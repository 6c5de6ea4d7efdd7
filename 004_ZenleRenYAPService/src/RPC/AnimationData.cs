using System;
using System.Collections.Generic;
using System.Text;
using Thrift.Protocol;

namespace ZenleRen.YAP.Service.RPC
{
  [Serializable]
  public partial class AnimationData : TBase
  {
    /// <summary>
    /// Avatar and Motion stay null until set or read. Each field also has a flag in __isset, and
    /// output depends on that flag as well as on the value.
    /// </summary>
    private FP_Location _avatar;
    private List<FP_float2> _motion;

    public FP_Location Avatar
    {
      get
      {
        return _avatar;
      }
      set
      {
        __isset.avatar = true;
        this._avatar = value;
      }
    }

    public List<FP_float2> Motion
    {
      get
      {
        return _motion;
      }
      set
      {
        __isset.motion = true;
        this._motion = value;
      }
    }

    /// <summary>
    /// Setters raise these flags. Write and ToString emit a field only when its flag is set and its
    /// value is non-null. Clearing a flag drops the field from output without touching the value.
    /// </summary>
    public Isset __isset;
    [Serializable]
    public struct Isset {
      public bool avatar;
      public bool motion;
    }

    public AnimationData() {
    }

    public void Read (TProtocol iprot)
    {
      // Paired with the decrement in finally, so the depth count stays balanced even when a nested
      // read throws.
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
                // Avatar is assigned before its contents are read, so a failed nested read leaves
                // a partly filled object with its flag already set.
                Avatar = new FP_Location();
                Avatar.Read(iprot);
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 2:
              if (field.Type == TType.List) {
                {
                  // A fresh list replaces any earlier one, so a repeated field 2 keeps only the
                  // last list. Elements are appended in wire order.
                  Motion = new List<FP_float2>();
                  TList _list0 = iprot.ReadListBegin();
                  for( int _i1 = 0; _i1 < _list0.Count; ++_i1)
                  {
                    FP_float2 _elem2;
                    _elem2 = new FP_float2();
                    _elem2.Read(iprot);
                    Motion.Add(_elem2);
                  }
                  iprot.ReadListEnd();
                }
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            // Unknown IDs are skipped, so input carrying extra fields still reads.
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
        TStruct struc = new TStruct("AnimationData");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        if (Avatar != null && __isset.avatar) {
          field.Name = "avatar";
          field.Type = TType.Struct;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          Avatar.Write(oprot);
          oprot.WriteFieldEnd();
        }
        // An empty but non-null list is still written, as a count of 0.
        if (Motion != null && __isset.motion) {
          field.Name = "motion";
          field.Type = TType.List;
          field.ID = 2;
          oprot.WriteFieldBegin(field);
          {
            oprot.WriteListBegin(new TList(TType.Struct, Motion.Count));
            foreach (FP_float2 _iter3 in Motion)
            {
              _iter3.Write(oprot);
            }
            oprot.WriteListEnd();
          }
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
      StringBuilder __sb = new StringBuilder("AnimationData(");
      bool __first = true;
      if (Avatar != null && __isset.avatar) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Avatar: ");
        __sb.Append(Avatar== null ? "<null>" : Avatar.ToString());
      }
      if (Motion != null && __isset.motion) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Motion: ");
        __sb.Append(Motion);
      }
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
