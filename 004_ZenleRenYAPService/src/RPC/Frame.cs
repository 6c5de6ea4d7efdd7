using System;
using System.Text;
using Thrift.Protocol;

namespace ZenleRen.YAP.Service.RPC
{
  [Serializable]
  public partial class Frame : TBase
  {
    /// <summary>
    /// Ten fields under IDs 1 to 10. Nothing here relates Channels, Depth, FrameSize, Height or
    /// Width to Image's length; each is carried exactly as sent.
    /// </summary>
    private int _channels;
    private int _depth;
    private int _frameSize;
    private int _height;
    private int _width;
    private byte[] _image;
    private bool _isProcessed;
    private FaceQuality _quality;
    private int _version;
    private AnimationData _animation;

    public int Channels
    {
      get
      {
        return _channels;
      }
      set
      {
        __isset.channels = true;
        this._channels = value;
      }
    }

    public int Depth
    {
      get
      {
        return _depth;
      }
      set
      {
        __isset.depth = true;
        this._depth = value;
      }
    }

    public int FrameSize
    {
      get
      {
        return _frameSize;
      }
      set
      {
        __isset.frameSize = true;
        this._frameSize = value;
      }
    }

    public int Height
    {
      get
      {
        return _height;
      }
      set
      {
        __isset.height = true;
        this._height = value;
      }
    }

    public int Width
    {
      get
      {
        return _width;
      }
      set
      {
        __isset.width = true;
        this._width = value;
      }
    }

    public byte[] Image
    {
      get
      {
        return _image;
      }
      set
      {
        // An empty Image is stored and written; only null is left out. A zero-length frame
        // therefore still appears on the wire.
        __isset.image = true;
        this._image = value;
      }
    }

    public bool IsProcessed
    {
      get
      {
        return _isProcessed;
      }
      set
      {
        // Once set, false is a real value: IsProcessed false is written. An unset IsProcessed is
        // omitted but reads as false all the same.
        __isset.isProcessed = true;
        this._isProcessed = value;
      }
    }

    public FaceQuality Quality
    {
      get
      {
        return _quality;
      }
      set
      {
        __isset.quality = true;
        this._quality = value;
      }
    }

    public int Version
    {
      get
      {
        return _version;
      }
      set
      {
        __isset.version = true;
        this._version = value;
      }
    }

    public AnimationData Animation
    {
      get
      {
        return _animation;
      }
      set
      {
        __isset.animation = true;
        this._animation = value;
      }
    }

    /// <summary>
    /// Flags are public fields. Clearing one here withholds that field from Write without changing
    /// the stored value.
    /// </summary>
    public Isset __isset;
    [Serializable]
    public struct Isset {
      public bool channels;
      public bool depth;
      public bool frameSize;
      public bool height;
      public bool width;
      public bool image;
      public bool isProcessed;
      public bool quality;
      public bool version;
      public bool animation;
    }

    public Frame() {
    }

    public void Read (TProtocol iprot)
    {
      // AnimationData's own Read raises the depth again, so nesting under Animation is bounded by
      // the protocol's limit. The finally restores the count on any exception.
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
              // Each I32 field accepts any 32-bit value, negatives included. No sign or size check
              // is made.
              if (field.Type == TType.I32) {
                Channels = iprot.ReadI32();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 2:
              if (field.Type == TType.I32) {
                Depth = iprot.ReadI32();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 3:
              if (field.Type == TType.I32) {
                FrameSize = iprot.ReadI32();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 4:
              if (field.Type == TType.I32) {
                Height = iprot.ReadI32();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 5:
              if (field.Type == TType.I32) {
                Width = iprot.ReadI32();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 6:
              if (field.Type == TType.String) {
                // The whole image is read into one array whose length comes from the stream.
                Image = iprot.ReadBinary();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 7:
              if (field.Type == TType.Bool) {
                IsProcessed = iprot.ReadBool();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 8:
              if (field.Type == TType.I32) {
                // Cast without validation, so Quality may hold a number outside FaceQuality's
                // members. Such a value is written back unchanged.
                Quality = (FaceQuality)iprot.ReadI32();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 9:
              if (field.Type == TType.I32) {
                Version = iprot.ReadI32();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 10:
              if (field.Type == TType.Struct) {
                // A new AnimationData replaces any earlier one, so data from a previous read into
                // a reused Frame is not merged.
                Animation = new AnimationData();
                Animation.Read(iprot);
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            default: 
              // Unknown IDs, such as those from a peer with more fields, are skipped so the rest
              // of the stream still reads.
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
        TStruct struc = new TStruct("Frame");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        if (__isset.channels) {
          field.Name = "channels";
          field.Type = TType.I32;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32(Channels);
          oprot.WriteFieldEnd();
        }
        if (__isset.depth) {
          field.Name = "depth";
          field.Type = TType.I32;
          field.ID = 2;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32(Depth);
          oprot.WriteFieldEnd();
        }
        if (__isset.frameSize) {
          field.Name = "frameSize";
          field.Type = TType.I32;
          field.ID = 3;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32(FrameSize);
          oprot.WriteFieldEnd();
        }
        if (__isset.height) {
          field.Name = "height";
          field.Type = TType.I32;
          field.ID = 4;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32(Height);
          oprot.WriteFieldEnd();
        }
        if (__isset.width) {
          field.Name = "width";
          field.Type = TType.I32;
          field.ID = 5;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32(Width);
          oprot.WriteFieldEnd();
        }
        // Image needs both the flag and a non-null array, while the value fields above need only
        // their flag.
        if (Image != null && __isset.image) {
          field.Name = "image";
          field.Type = TType.String;
          field.ID = 6;
          oprot.WriteFieldBegin(field);
          oprot.WriteBinary(Image);
          oprot.WriteFieldEnd();
        }
        if (__isset.isProcessed) {
          field.Name = "isProcessed";
          field.Type = TType.Bool;
          field.ID = 7;
          oprot.WriteFieldBegin(field);
          oprot.WriteBool(IsProcessed);
          oprot.WriteFieldEnd();
        }
        if (__isset.quality) {
          field.Name = "quality";
          field.Type = TType.I32;
          field.ID = 8;
          oprot.WriteFieldBegin(field);
          // Converted back to its underlying int, so any value that was read in goes out
          // unchanged.
          oprot.WriteI32((int)Quality);
          oprot.WriteFieldEnd();
        }
        if (__isset.version) {
          field.Name = "version";
          field.Type = TType.I32;
          field.ID = 9;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32(Version);
          oprot.WriteFieldEnd();
        }
        if (Animation != null && __isset.animation) {
          field.Name = "animation";
          field.Type = TType.Struct;
          field.ID = 10;
          oprot.WriteFieldBegin(field);
          Animation.Write(oprot);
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
      StringBuilder __sb = new StringBuilder("Frame(");
      bool __first = true;
      if (__isset.channels) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Channels: ");
        __sb.Append(Channels);
      }
      if (__isset.depth) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Depth: ");
        __sb.Append(Depth);
      }
      if (__isset.frameSize) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("FrameSize: ");
        __sb.Append(FrameSize);
      }
      if (__isset.height) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Height: ");
        __sb.Append(Height);
      }
      if (__isset.width) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Width: ");
        __sb.Append(Width);
      }
      if (Image != null && __isset.image) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Image: ");
        // Prints the array's type name rather than its bytes, so the string stays short whatever
        // the image size.
        __sb.Append(Image);
      }
      if (__isset.isProcessed) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("IsProcessed: ");
        __sb.Append(IsProcessed);
      }
      if (__isset.quality) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Quality: ");
        // Shows the member name, or the bare number when Quality holds an undefined value.
        __sb.Append(Quality);
      }
      if (__isset.version) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Version: ");
        __sb.Append(Version);
      }
      if (Animation != null && __isset.animation) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Animation: ");
        __sb.Append(Animation== null ? "<null>" : Animation.ToString());
      }
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
