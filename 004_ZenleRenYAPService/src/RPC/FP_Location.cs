using System;
using System.Text;
using Thrift.Protocol;

namespace ZenleRen.YAP.Service.RPC
{
  [Serializable]
  public partial class FP_Location : TBase
  {
    /// <summary>
    /// Both members are FP_float3 under IDs 1 and 2. Sharing a type, they are told apart only by
    /// ID, so swapping the IDs would swap translation and rotation without any error.
    /// </summary>
    private FP_float3 _translation;
    private FP_float3 _rotation;

    public FP_float3 Translation
    {
      get
      {
        return _translation;
      }
      set
      {
        __isset.translation = true;
        this._translation = value;
      }
    }

    public FP_float3 Rotation
    {
      get
      {
        return _rotation;
      }
      set
      {
        __isset.rotation = true;
        this._rotation = value;
      }
    }

    public Isset __isset;
    [Serializable]
    public struct Isset {
      public bool translation;
      public bool rotation;
    }

    public FP_Location() {
    }

    public void Read (TProtocol iprot)
    {
      // Nested FP_float3 reads raise the depth again, and the finally keeps the count balanced on
      // error.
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
                // Replaced with a new instance each time. A vector sent twice keeps only the later
                // one, and coordinates missing from it stay unset rather than inherited.
                Translation = new FP_float3();
                Translation.Read(iprot);
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 2:
              if (field.Type == TType.Struct) {
                Rotation = new FP_float3();
                Rotation.Read(iprot);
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
        TStruct struc = new TStruct("FP_Location");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        // A null vector is left out even when its flag is set. A reader then sees it as absent and
        // leaves its own property null.
        if (Translation != null && __isset.translation) {
          field.Name = "translation";
          field.Type = TType.Struct;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          Translation.Write(oprot);
          oprot.WriteFieldEnd();
        }
        if (Rotation != null && __isset.rotation) {
          field.Name = "rotation";
          field.Type = TType.Struct;
          field.ID = 2;
          oprot.WriteFieldBegin(field);
          Rotation.Write(oprot);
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
      StringBuilder __sb = new StringBuilder("FP_Location(");
      bool __first = true;
      if (Translation != null && __isset.translation) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Translation: ");
        __sb.Append(Translation== null ? "<null>" : Translation.ToString());
      }
      if (Rotation != null && __isset.rotation) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Rotation: ");
        __sb.Append(Rotation== null ? "<null>" : Rotation.ToString());
      }
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
