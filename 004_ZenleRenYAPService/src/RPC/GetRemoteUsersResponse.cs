using System;
using System.Collections.Generic;
using System.Text;
using Thrift.Protocol;

namespace ZenleRen.YAP.Service.RPC
{
  [Serializable]
  public partial class GetRemoteUsersResponse : TBase
  {
    /// <summary>
    /// Field 1 is a list of RemoteUser structs and field 2 is a LoggedInWindowsUser struct. Fields
    /// are identified on the wire by ID and type, not by name, so the IDs must stay as they are.
    /// </summary>
    private List<RemoteUser> _userList;
    private LoggedInWindowsUser _loggedInWinUser;

    public List<RemoteUser> UserList
    {
      get
      {
        return _userList;
      }
      set
      {
        __isset.userList = true;
        this._userList = value;
      }
    }

    public LoggedInWindowsUser LoggedInWinUser
    {
      get
      {
        return _loggedInWinUser;
      }
      set
      {
        __isset.loggedInWinUser = true;
        this._loggedInWinUser = value;
      }
    }

    /// <summary>
    /// Each setter sets its flag here. Write and ToString skip a field whose flag is false or whose
    /// value is null.
    /// </summary>
    public Isset __isset;
    [Serializable]
    public struct Isset {
      public bool userList;
      public bool loggedInWinUser;
    }

    public GetRemoteUsersResponse() {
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
              if (field.Type == TType.List) {
                {
                  // If field 1 appears again, a new list replaces the earlier one instead of
                  // extending it. A count of zero still gives an empty, non-null list with its
                  // flag set.
                  UserList = new List<RemoteUser>();
                  TList _list0 = iprot.ReadListBegin();
                  for( int _i1 = 0; _i1 < _list0.Count; ++_i1)
                  {
                    RemoteUser _elem2;
                    _elem2 = new RemoteUser();
                    _elem2.Read(iprot);
                    UserList.Add(_elem2);
                  }
                  iprot.ReadListEnd();
                }
              } else { 
                // A field with the right ID but a different wire type is skipped, leaving the
                // property and its flag as they were.
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 2:
              if (field.Type == TType.Struct) {
                LoggedInWinUser = new LoggedInWindowsUser();
                LoggedInWinUser.Read(iprot);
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
        // This runs even when reading throws, so the depth count stays balanced. After a throw the
        // instance holds only the fields read so far.
        iprot.DecrementRecursionDepth();
      }
    }

    public void Write(TProtocol oprot) {
      oprot.IncrementRecursionDepth();
      try
      {
        TStruct struc = new TStruct("GetRemoteUsersResponse");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        if (UserList != null && __isset.userList) {
          field.Name = "userList";
          field.Type = TType.List;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          {
            // Every element must be non-null, or the loop throws after the list header is already
            // written.
            oprot.WriteListBegin(new TList(TType.Struct, UserList.Count));
            foreach (RemoteUser _iter3 in UserList)
            {
              _iter3.Write(oprot);
            }
            oprot.WriteListEnd();
          }
          oprot.WriteFieldEnd();
        }
        if (LoggedInWinUser != null && __isset.loggedInWinUser) {
          field.Name = "loggedInWinUser";
          field.Type = TType.Struct;
          field.ID = 2;
          oprot.WriteFieldBegin(field);
          LoggedInWinUser.Write(oprot);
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
      StringBuilder __sb = new StringBuilder("GetRemoteUsersResponse(");
      bool __first = true;
      if (UserList != null && __isset.userList) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("UserList: ");
        // Appending the list prints its type name, not its elements.
        __sb.Append(UserList);
      }
      if (LoggedInWinUser != null && __isset.loggedInWinUser) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("LoggedInWinUser: ");
        __sb.Append(LoggedInWinUser== null ? "<null>" : LoggedInWinUser.ToString());
      }
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
