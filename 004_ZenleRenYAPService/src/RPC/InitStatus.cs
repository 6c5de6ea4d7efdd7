using System;
using System.Text;
using Thrift.Protocol;

namespace ZenleRen.YAP.Service.RPC
{
  [Serializable]
  public partial class InitStatus : TBase
  {
    /// <summary>
    /// There are three optional fields: two bools with IDs 1 and 2, and an enum sent as I32 with ID
    /// 3.
    /// </summary>
    private bool _isReadyForLocalOperations;
    private bool _isReadyForRemoteOperations;
    private ServiceOSLoginStatus _OSLoginStatus;

    public bool IsReadyForLocalOperations
    {
      get
      {
        return _isReadyForLocalOperations;
      }
      set
      {
        __isset.isReadyForLocalOperations = true;
        this._isReadyForLocalOperations = value;
      }
    }

    public bool IsReadyForRemoteOperations
    {
      get
      {
        return _isReadyForRemoteOperations;
      }
      set
      {
        __isset.isReadyForRemoteOperations = true;
        this._isReadyForRemoteOperations = value;
      }
    }

    public ServiceOSLoginStatus OSLoginStatus
    {
      get
      {
        return _OSLoginStatus;
      }
      set
      {
        __isset.OSLoginStatus = true;
        this._OSLoginStatus = value;
      }
    }

    /// <summary>
    /// Since a bool defaults to false, only these flags tell an explicit false apart from a value
    /// that was never set. Write emits a field exactly when its flag is true.
    /// </summary>
    public Isset __isset;
    [Serializable]
    public struct Isset {
      public bool isReadyForLocalOperations;
      public bool isReadyForRemoteOperations;
      public bool OSLoginStatus;
    }

    public InitStatus() {
    }

    /// <summary>
    /// Read never clears flags. Reading into a reused instance keeps the old values of fields
    /// missing from the new message.
    /// </summary>
    public void Read (TProtocol iprot)
    {
      iprot.IncrementRecursionDepth();
      try
      {
        TField field;
        iprot.ReadStructBegin();
        // The loop reads until the stop marker. Fields may arrive in any order, and unknown IDs
        // are skipped, so a sender with extra fields still parses.
        while (true)
        {
          field = iprot.ReadFieldBegin();
          if (field.Type == TType.Stop) { 
            break;
          }
          switch (field.ID)
          {
            case 1:
              if (field.Type == TType.Bool) {
                IsReadyForLocalOperations = iprot.ReadBool();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 2:
              if (field.Type == TType.Bool) {
                IsReadyForRemoteOperations = iprot.ReadBool();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 3:
              if (field.Type == TType.I32) {
                // The cast accepts any 32-bit value, including numbers that match no named
                // ServiceOSLoginStatus member, and keeps them unchanged.
                OSLoginStatus = (ServiceOSLoginStatus)iprot.ReadI32();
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
        TStruct struc = new TStruct("InitStatus");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        // An explicit false is still written. For example, setting only IsReadyForLocalOperations
        // = false gives field 1 with false, then stop.
        if (__isset.isReadyForLocalOperations) {
          field.Name = "isReadyForLocalOperations";
          field.Type = TType.Bool;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          oprot.WriteBool(IsReadyForLocalOperations);
          oprot.WriteFieldEnd();
        }
        if (__isset.isReadyForRemoteOperations) {
          field.Name = "isReadyForRemoteOperations";
          field.Type = TType.Bool;
          field.ID = 2;
          oprot.WriteFieldBegin(field);
          oprot.WriteBool(IsReadyForRemoteOperations);
          oprot.WriteFieldEnd();
        }
        if (__isset.OSLoginStatus) {
          field.Name = "OSLoginStatus";
          field.Type = TType.I32;
          field.ID = 3;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32((int)OSLoginStatus);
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
      StringBuilder __sb = new StringBuilder("InitStatus(");
      bool __first = true;
      // Only flagged fields appear. For example, setting only IsReadyForRemoteOperations = true
      // prints "InitStatus(IsReadyForRemoteOperations: True)".
      if (__isset.isReadyForLocalOperations) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("IsReadyForLocalOperations: ");
        __sb.Append(IsReadyForLocalOperations);
      }
      if (__isset.isReadyForRemoteOperations) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("IsReadyForRemoteOperations: ");
        __sb.Append(IsReadyForRemoteOperations);
      }
      if (__isset.OSLoginStatus) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("OSLoginStatus: ");
        __sb.Append(OSLoginStatus);
      }
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
