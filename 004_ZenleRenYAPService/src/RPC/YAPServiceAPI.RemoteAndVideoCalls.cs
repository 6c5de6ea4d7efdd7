/*
 * Holds the request ("_args") and response ("_result") structures for calls that fetch cloud
 * servers, read and set the video device, start remote enrollment and remote match, and set the
 * face indicator color, each nested inside YAPServiceAPI and exchanged over a Thrift protocol. The
 * structures read and write themselves field by field. Read loops over incoming fields until a
 * Stop marker, dispatches on the numeric field ID, and skips anything it does not know or that
 * arrives with the wrong wire type. Write emits only fields whose presence flag is set, and those
 * flags live in a nested Isset struct that each property setter turns on. Result structures carry
 * either a success value under ID 0 or a YAPServiceAPIException under ID 1, and their Write emits
 * at most one of the two.
 */
namespace ZenleRen.YAP.Service.RPC {
    public partial class YAPServiceAPI {
        
        
        public partial class GetCloudServers_result : Thrift.Protocol.TBase, Thrift.Protocol.TAbstractBase {
            /// <summary>
            /// Serializes the result as a struct holding a list of CloudServer entries under field
            /// ID 0 or an exception under ID 1. The success branch is tested first, so when both
            /// flags are set only Success goes out. A Success whose flag is set but whose value is
            /// null still takes that branch and writes nothing, so a set Ex is not written in that
            /// case either.
            /// </summary>
            public void Write(Thrift.Protocol.TProtocol oprot) {
                // The depth is raised before any output and lowered in the finally block, so
                // nested structures written through the same protocol share one counter that stays
                // balanced.
                oprot.IncrementRecursionDepth();
                try {
                    Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("GetCloudServers_result");
                    oprot.WriteStructBegin(struc);
                    // One TField instance is reused for every field. WriteFieldBegin consumes its
                    // name, type and ID at once, so the next field can overwrite them.
                    Thrift.Protocol.TField field = new Thrift.Protocol.TField();
                    if (this.__isset.success) {
                        if (this.Success != null) {
                            field.Name = "Success";
                            field.Type = Thrift.Protocol.TType.List;
                            // ID 0 is the slot Thrift results use for a call's return value. It
                            // must match the ID that the reading side dispatches on, or the list
                            // is skipped as an unknown field.
                            field.ID = ((short)(0));
                            oprot.WriteFieldBegin(field);
                            {
                                // The list header records the element type and count before any
                                // element, so a reader knows how many nested structs follow. For
                                // example, three servers give a header of (Struct, 3) followed by
                                // three struct encodings.
                                oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.Struct, this.Success.Count));
                                foreach (CloudServer _iter93 in this.Success) {
                                    // Each CloudServer writes itself through the same protocol.
                                    // Its own depth increments therefore nest inside this one.
                                    _iter93.Write(oprot);
                                }
                                oprot.WriteListEnd();
                            }
                            oprot.WriteFieldEnd();
                        }
                    }
                    else if (this.__isset.ex) {
                        if (this.Ex != null) {
                            field.Name = "Ex";
                            field.Type = Thrift.Protocol.TType.Struct;
                            field.ID = ((short)(1));
                            oprot.WriteFieldBegin(field);
                            this.Ex.Write(oprot);
                            oprot.WriteFieldEnd();
                        }
                    }
                    // The Stop marker ends the struct, and readers loop until they see it, so it
                    // is written even when no field was. An empty result encodes as struct begin,
                    // Stop, struct end.
                    oprot.WriteFieldStop();
                    oprot.WriteStructEnd();
                }
                finally {
                    // Running in finally restores the depth even when a nested Write throws. A
                    // reused protocol then does not carry an inflated count into its next message.
                    oprot.DecrementRecursionDepth();
                }
            }

            /// <summary>
            /// Lists only the fields that are both flagged and non-null, separated by commas. For
            /// example, with only Ex set the text is "GetCloudServers_result(Ex: " followed by the
            /// exception's own text and ")".
            /// </summary>
            public override string ToString() {
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("GetCloudServers_result(");
                // __first stays true until the first field is appended. The ", " separator is
                // therefore added before every field except the first.
                bool __first = true;
                if ((this.Success != null) && this.__isset.success) {
                    if (!__first) {
                        __sb.Append(", ");
                    }
                    __first = false;
                    __sb.Append("Success: ");
                    __sb.Append(this.Success);
                }
                if ((this.Ex != null) && this.__isset.ex) {
                    if (!__first) {
                        __sb.Append(", ");
                    }
                    __first = false;
                    __sb.Append("Ex: ");
                    __sb.Append(this.Ex== null ? "<null>" : this.Ex.ToString());
                }
                __sb.Append(")");
                return __sb.ToString();
            }

            /// <summary>
            /// Records which fields were assigned. A fresh instance has every flag false, so a
            /// default-constructed result writes no fields. The flags are public, so a caller can
            /// clear one directly to keep a field off the wire.
            /// </summary>
            [System.Serializable]
            public struct Isset {
                
                public bool success;
                
                public bool ex;
            }
        }
        
        /// <summary>
        /// The request for the video device status call has no fields, so on the wire it is an
        /// empty struct.
        /// </summary>
        [global::System.Serializable]
        public class GetVideoDeviceStatus_args : Thrift.Protocol.TBase, Thrift.Protocol.TAbstractBase {
            public GetVideoDeviceStatus_args() {
            }

            /// <summary>
            /// Read accepts and discards every field up to Stop. A sender that includes extra
            /// fields therefore still parses, and this object stays unchanged.
            /// </summary>
            public void Read(Thrift.Protocol.TProtocol iprot) {
                iprot.IncrementRecursionDepth();
                try {
                    Thrift.Protocol.TField field;
                    iprot.ReadStructBegin();
                    while (true) {
                        field = iprot.ReadFieldBegin();
                        if (field.Type == Thrift.Protocol.TType.Stop) {
                            break;
                        }
                        switch (field.ID) {
                            default:
                                // Skip uses the field's wire type to step over its whole value,
                                // including nested structs, lists and maps. This keeps the stream
                                // aligned for the next ReadFieldBegin.
                                Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                                break;
                        }
                        // ReadFieldEnd follows every field, skipped ones included, so each
                        // ReadFieldBegin is paired with an end as the protocol's field framing
                        // expects.
                        iprot.ReadFieldEnd();
                    }
                    iprot.ReadStructEnd();
                }
                finally {
                    iprot.DecrementRecursionDepth();
                }
            }

            /// <summary>
            /// Writes struct begin, Stop and struct end with nothing in between. The receiving Read
            /// loop breaks at once on the Stop.
            /// </summary>
            public void Write(Thrift.Protocol.TProtocol oprot) {
                oprot.IncrementRecursionDepth();
                try {
                    Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("GetVideoDeviceStatus_args");
                    oprot.WriteStructBegin(struc);
                    oprot.WriteFieldStop();
                    oprot.WriteStructEnd();
                }
                finally {
                    oprot.DecrementRecursionDepth();
                }
            }

            /// <summary>
            /// Always yields "GetVideoDeviceStatus_args()", because there are no fields to list.
            /// </summary>
            public override string ToString() {
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("GetVideoDeviceStatus_args(");
                __sb.Append(")");
                return __sb.ToString();
            }
        }
        
        /// <summary>
        /// The response to the video device status call carries either a VideoDeviceStatus value or
        /// a YAPServiceAPIException.
        /// </summary>
        [global::System.Serializable]
        public class GetVideoDeviceStatus_result : Thrift.Protocol.TBase, Thrift.Protocol.TAbstractBase {
            /// <summary>
            /// This is an enum and so a value type with no null state. Only __isset.success tells
            /// whether a status was actually assigned or received.
            /// </summary>
            private VideoDeviceStatus _success;

            private YAPServiceAPIException _ex;
            /// <summary>
            /// The property setters below keep these flags in step with the backing fields.
            /// Assigning a field directly, bypassing its property, would leave its flag untouched.
            /// </summary>
            public YAPServiceAPI.GetVideoDeviceStatus_result.Isset __isset;

            public VideoDeviceStatus Success {
                get {
                    return this._success;
                }
                // The flag is set for any assigned value, including the enum's zero value. A
                // status equal to the default is therefore still written.
                set {
                    this.__isset.success = true;
                    this._success = value;
                }
            }

            public YAPServiceAPIException Ex {
                get {
                    return this._ex;
                }
                set {
                    this.__isset.ex = true;
                    this._ex = value;
                }
            }

            public GetVideoDeviceStatus_result() {
            }

            /// <summary>
            /// Field 0 is decoded as an I32 and turned into a VideoDeviceStatus. Field 1 is decoded
            /// as a nested exception struct. Because dispatch goes by ID and not by position, the
            /// fields may arrive in any order.
            /// </summary>
            public void Read(Thrift.Protocol.TProtocol iprot) {
                iprot.IncrementRecursionDepth();
                try {
                    Thrift.Protocol.TField field;
                    iprot.ReadStructBegin();
                    while (true) {
                        field = iprot.ReadFieldBegin();
                        if (field.Type == Thrift.Protocol.TType.Stop) {
                            break;
                        }
                        switch (field.ID) {
                            case 0:
                                if ((field.Type == Thrift.Protocol.TType.I32)) {
                                    // The cast accepts any integer, including one that matches no
                                    // named VideoDeviceStatus member. For example, a received 99
                                    // becomes (VideoDeviceStatus)99. Going through the property
                                    // sets the success flag.
                                    this.Success = ((VideoDeviceStatus)(iprot.ReadI32()));
                                }
                                else {
                                    // When field 0 arrives with a type other than I32, its value
                                    // is stepped over and the success flag stays false. The field
                                    // then counts as absent rather than corrupt.
                                    Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                                }
                                break;
                            case 1:
                                if ((field.Type == Thrift.Protocol.TType.Struct)) {
                                    // The new exception is assigned, and its flag set, before its
                                    // own Read runs. If that inner Read throws partway, Ex holds a
                                    // partly filled object.
                                    this.Ex = new YAPServiceAPIException();
                                    this.Ex.Read(iprot);
                                }
                                else {
                                    Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                                }
                                break;
                            default:
                                Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                                break;
                        }
                        iprot.ReadFieldEnd();
                    }
                    // Fields that never appeared in the stream keep their defaults and unset
                    // flags. Nothing here checks that either outcome was received.
                    iprot.ReadStructEnd();
                }
                finally {
                    iprot.DecrementRecursionDepth();
                }
            }

            /// <summary>
            /// The status is written whenever its flag is set, without a null test, since an enum
            /// cannot be null. The exception branch is considered only when no status was set.
            /// </summary>
            public void Write(Thrift.Protocol.TProtocol oprot) {
                oprot.IncrementRecursionDepth();
                try {
                    Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("GetVideoDeviceStatus_result");
                    oprot.WriteStructBegin(struc);
                    Thrift.Protocol.TField field = new Thrift.Protocol.TField();
                    if (this.__isset.success) {
                        field.Name = "Success";
                        field.Type = Thrift.Protocol.TType.I32;
                        field.ID = ((short)(0));
                        oprot.WriteFieldBegin(field);
                        // The enum is sent as its underlying integer, which is the inverse of the
                        // cast in Read. Undefined values therefore round-trip unchanged.
                        oprot.WriteI32(((int)(this.Success)));
                        oprot.WriteFieldEnd();
                    }
                    else if (this.__isset.ex) {
                        // An Ex that is flagged but null is left out, so such a result encodes as
                        // an empty struct.
                        if (this.Ex != null) {
                            field.Name = "Ex";
                            field.Type = Thrift.Protocol.TType.Struct;
                            field.ID = ((short)(1));
                            oprot.WriteFieldBegin(field);
                            this.Ex.Write(oprot);
                            oprot.WriteFieldEnd();
                        }
                    }
                    oprot.WriteFieldStop();
                    oprot.WriteStructEnd();
                }
                finally {
                    oprot.DecrementRecursionDepth();
                }
            }

            /// <summary>
            /// The status appears whenever flagged. Appending an enum prints its member name, or
            /// the bare number when the value matches no member, so the text might read
            /// "GetVideoDeviceStatus_result(Success: 99)".
            /// </summary>
            public override string ToString() {
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("GetVideoDeviceStatus_result(");
                bool __first = true;
                if (this.__isset.success) {
                    if (!__first) {
                        __sb.Append(", ");
                    }
                    __first = false;
                    __sb.Append("Success: ");
                    __sb.Append(this.Success);
                }
                if ((this.Ex != null) && this.__isset.ex) {
                    if (!__first) {
                        __sb.Append(", ");
                    }
                    __first = false;
                    __sb.Append("Ex: ");
                    __sb.Append(this.Ex== null ? "<null>" : this.Ex.ToString());
                }
                __sb.Append(")");
                return __sb.ToString();
            }

            /// <summary>
            /// These are the presence flags for Success and Ex. Both are false until the matching
            /// setter or Read assigns a value.
            /// </summary>
            [System.Serializable]
            public struct Isset {
                
                public bool success;
                
                public bool ex;
            }
        }
        
        /// <summary>
        /// The request for the set video device call carries a client ID as field 1 and a
        /// CameraInformation struct as field 2.
        /// </summary>
        [global::System.Serializable]
        public class SetVideoDeviceID_args : Thrift.Protocol.TBase, Thrift.Protocol.TAbstractBase {
            /// <summary>
            /// The default of 0 cannot be told apart from an explicit 0 by value alone.
            /// __isset.clientId makes that distinction, and Write relies on it.
            /// </summary>
            private int _clientId;

            /// <summary>
            /// This is a reference and may be null. Write and ToString require it to be both
            /// flagged and non-null before using it.
            /// </summary>
            private CameraInformation _id;
            public YAPServiceAPI.SetVideoDeviceID_args.Isset __isset;

            public int ClientId {
                get {
                    return this._clientId;
                }
                set {
                    this.__isset.clientId = true;
                    this._clientId = value;
                }
            }

            public CameraInformation Id {
                get {
                    return this._id;
                }
                // Setting Id to null still turns the flag on. Write and ToString then omit the
                // field anyway, because they test for null as well.
                set {
                    this.__isset.id = true;
                    this._id = value;
                }
            }

            public SetVideoDeviceID_args() {
            }

            /// <summary>
            /// Reads field 1 as an I32 client ID and field 2 as a nested CameraInformation. A field
            /// with the right ID but the wrong wire type is skipped and its flag stays false.
            /// </summary>
            public void Read(Thrift.Protocol.TProtocol iprot) {
                iprot.IncrementRecursionDepth();
                try {
                    Thrift.Protocol.TField field;
                    iprot.ReadStructBegin();
                    while (true) {
                        field = iprot.ReadFieldBegin();
                        if (field.Type == Thrift.Protocol.TType.Stop) {
                            break;
                        }
                        switch (field.ID) {
                            case 1:
                                if ((field.Type == Thrift.Protocol.TType.I32)) {
                                    this.ClientId = iprot.ReadI32();
                                }
                                else {
                                    Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                                }
                                break;
                            case 2:
                                if ((field.Type == Thrift.Protocol.TType.Struct)) {
                                    // A fresh CameraInformation is created and flagged first, then
                                    // fills itself from the stream at the current position, so its
                                    // fields are consumed before the loop reads the next field
                                    // header.
                                    this.Id = new CameraInformation();
                                    this.Id.Read(iprot);
                                }
                                else {
                                    Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                                }
                                break;
                            default:
                                Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                                break;
                        }
                        iprot.ReadFieldEnd();
                    }
                    iprot.ReadStructEnd();
                }
                finally {
                    iprot.DecrementRecursionDepth();
                }
            }

            /// <summary>
            /// Unlike the result structures, both fields can be written in the same message. For
            /// example, with ClientId = 7 and Id never assigned, the output is field 1 (I32 7)
            /// followed by Stop.
            /// </summary>
            public void Write(Thrift.Protocol.TProtocol oprot) {
                oprot.IncrementRecursionDepth();
                try {
                    Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("SetVideoDeviceID_args");
                    oprot.WriteStructBegin(struc);
                    Thrift.Protocol.TField field = new Thrift.Protocol.TField();
                    if (this.__isset.clientId) {
                        field.Name = "clientId";
                        field.Type = Thrift.Protocol.TType.I32;
                        field.ID = ((short)(1));
                        oprot.WriteFieldBegin(field);
                        // The client ID goes out whenever its flag is set, so an explicitly
                        // assigned 0 is transmitted.
                        oprot.WriteI32(this.ClientId);
                        oprot.WriteFieldEnd();
                    }
                    // The null test comes before the flag test. A flagged null Id is silently
                    // omitted rather than written as an empty struct.
                    if ((this.Id != null) && this.__isset.id) {
                        field.Name = "id";
                        field.Type = Thrift.Protocol.TType.Struct;
                        field.ID = ((short)(2));
                        oprot.WriteFieldBegin(field);
                        this.Id.Write(oprot);
                        oprot.WriteFieldEnd();
                    }
                    oprot.WriteFieldStop();
                    oprot.WriteStructEnd();
                }
                finally {
                    oprot.DecrementRecursionDepth();
                }
            }

            /// <summary>
            /// Produces text such as "SetVideoDeviceID_args(ClientId: 7, Id: …)", where the Id part
            /// comes from CameraInformation's own ToString. When Id is absent the text ends after
            /// the client ID.
            /// </summary>
            public override string ToString() {
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("SetVideoDeviceID_args(");
                bool __first = true;
                if (this.__isset.clientId) {
                    if (!__first) {
                        __sb.Append(", ");
                    }
                    __first = false;
                    __sb.Append("ClientId: ");
                    __sb.Append(this.ClientId);
                }
                if ((this.Id != null) && this.__isset.id) {
                    if (!__first) {
                        __sb.Append(", ");
                    }
                    __first = false;
                    __sb.Append("Id: ");
                    __sb.Append(this.Id== null ? "<null>" : this.Id.ToString());
                }
                __sb.Append(")");
                return __sb.ToString();
            }

            [System.Serializable]
            public struct Isset {
                
                public bool clientId;
                
                public bool id;
            }
        }
        
        /// <summary>
        /// The response to the set video device call carries a bool outcome under ID 0 or an
        /// exception under ID 1.
        /// </summary>
        [global::System.Serializable]
        public class SetVideoDeviceID_result : Thrift.Protocol.TBase, Thrift.Protocol.TAbstractBase {
            private bool _success;

            private YAPServiceAPIException _ex;
            public YAPServiceAPI.SetVideoDeviceID_result.Isset __isset;

            public bool Success {
                get {
                    return this._success;
                }
                // Assigning false still sets the flag. A false reply is therefore written and can
                // be told apart from a reply that carried no outcome at all.
                set {
                    this.__isset.success = true;
                    this._success = value;
                }
            }

            public YAPServiceAPIException Ex {
                get {
                    return this._ex;
                }
                set {
                    this.__isset.ex = true;
                    this._ex = value;
                }
            }

            public SetVideoDeviceID_result() {
            }

            /// <summary>
            /// Reads field 0 only when its wire type is Bool and field 1 only when it is Struct.
            /// Any other combination, and any other ID, is skipped.
            /// </summary>
            public void Read(Thrift.Protocol.TProtocol iprot) {
                iprot.IncrementRecursionDepth();
                try {
                    Thrift.Protocol.TField field;
                    iprot.ReadStructBegin();
                    while (true) {
                        field = iprot.ReadFieldBegin();
                        if (field.Type == Thrift.Protocol.TType.Stop) {
                            break;
                        }
                        switch (field.ID) {
                            case 0:
                                if ((field.Type == Thrift.Protocol.TType.Bool)) {
                                    // Assigning through the property marks success as present,
                                    // whatever the bool value is.
                                    this.Success = iprot.ReadBool();
                                }
                                else {
                                    Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                                }
                                break;
                            case 1:
                                if ((field.Type == Thrift.Protocol.TType.Struct)) {
                                    // The exception instance exists and is flagged before its
                                    // contents are read.
                                    this.Ex = new YAPServiceAPIException();
                                    this.Ex.Read(iprot);
                                }
                                else {
                                    Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                                }
                                break;
                            default:
                                Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                                break;
                        }
                        iprot.ReadFieldEnd();
                    }
                    iprot.ReadStructEnd();
                }
                finally {
                    iprot.DecrementRecursionDepth();
                }
            }

            /// <summary>
            /// When both Success and Ex are flagged, only Success is written. A receiver therefore
            /// never sees both fields from this method.
            /// </summary>
            public void Write(Thrift.Protocol.TProtocol oprot) {
                oprot.IncrementRecursionDepth();
                try {
                    Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("SetVideoDeviceID_result");
                    oprot.WriteStructBegin(struc);
                    Thrift.Protocol.TField field = new Thrift.Protocol.TField();
                    if (this.__isset.success) {
                        field.Name = "Success";
                        field.Type = Thrift.Protocol.TType.Bool;
                        field.ID = ((short)(0));
                        oprot.WriteFieldBegin(field);
                        // The bool is written as-is, so a flagged false goes on the wire as false
                        // rather than being omitted.
                        oprot.WriteBool(this.Success);
                        oprot.WriteFieldEnd();
                    }
                    else if (this.__isset.ex) {
                        if (this.Ex != null) {
                            field.Name = "Ex";
                            field.Type = Thrift.Protocol.TType.Struct;
                            field.ID = ((short)(1));
                            oprot.WriteFieldBegin(field);
                            this.Ex.Write(oprot);
                            oprot.WriteFieldEnd();
                        }
                    }
                    // Stop is written unconditionally, which keeps the struct readable even when
                    // neither branch produced a field.
                    oprot.WriteFieldStop();
                    oprot.WriteStructEnd();
                }
                finally {
                    oprot.DecrementRecursionDepth();
                }
            }

            /// <summary>
            /// bool values print as "True" or "False", so a negative reply reads
            /// "SetVideoDeviceID_result(Success: False)".
            /// </summary>
            public override string ToString() {
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("SetVideoDeviceID_result(");
                bool __first = true;
                if (this.__isset.success) {
                    if (!__first) {
                        __sb.Append(", ");
                    }
                    __first = false;
                    __sb.Append("Success: ");
                    __sb.Append(this.Success);
                }
                if ((this.Ex != null) && this.__isset.ex) {
                    if (!__first) {
                        __sb.Append(", ");
                    }
                    __first = false;
                    __sb.Append("Ex: ");
                    __sb.Append(this.Ex== null ? "<null>" : this.Ex.ToString());
                }
                __sb.Append(")");
                return __sb.ToString();
            }

            /// <summary>
            /// Tracks whether Success and Ex were assigned. Write tests the success flag before the
            /// exception flag.
            /// </summary>
            [System.Serializable]
            public struct Isset {
                
                public bool success;
                
                public bool ex;
            }
        }
        
        /// <summary>
        /// The request for remote enrollment carries a client ID as field 1 and an Operation enum
        /// as field 2, both sent as I32 values.
        /// </summary>
        [global::System.Serializable]
        public class AsyncRemoteEnrollment_args : Thrift.Protocol.TBase, Thrift.Protocol.TAbstractBase {
            private int _clientId;

            /// <summary>
            /// Operation is an enum, so it has no null state, and its default is the zero value
            /// until it is assigned or read.
            /// </summary>
            private Operation _operation;
            public YAPServiceAPI.AsyncRemoteEnrollment_args.Isset __isset;

            public int ClientId {
                get {
                    return this._clientId;
                }
                set {
                    this.__isset.clientId = true;
                    this._clientId = value;
                }
            }

            public Operation Operation {
                get {
                    return this._operation;
                }
                set {
                    this.__isset.operation = true;
                    this._operation = value;
                }
            }

            public AsyncRemoteEnrollment_args() {
            }

            /// <summary>
            /// Both fields are I32 on the wire but are told apart only by their IDs, 1 and 2.
            /// Swapping the IDs would silently swap their meaning.
            /// </summary>
            public void Read(Thrift.Protocol.TProtocol iprot) {
                iprot.IncrementRecursionDepth();
                try {
                    Thrift.Protocol.TField field;
                    iprot.ReadStructBegin();
                    while (true) {
                        field = iprot.ReadFieldBegin();
                        if (field.Type == Thrift.Protocol.TType.Stop) {
                            break;
                        }
                        switch (field.ID) {
                            case 1:
                                if ((field.Type == Thrift.Protocol.TType.I32)) {
                                    this.ClientId = iprot.ReadI32();
                                }
                                else {
                                    Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                                }
                                break;
                            case 2:
                                if ((field.Type == Thrift.Protocol.TType.I32)) {
                                    // The cast takes any integer the peer sends, so Operation can
                                    // hold a value with no named member.
                                    this.Operation = ((Operation)(iprot.ReadI32()));
                                }
                                else {
                                    Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                                }
                                break;
                            default:
                                Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                                break;
                        }
                        iprot.ReadFieldEnd();
                    }
                    iprot.ReadStructEnd();
                }
                finally {
                    iprot.DecrementRecursionDepth();
                }
            }

            /// <summary>
            /// Both fields are value types, so each is written as soon as its flag is set, with no
            /// null test. Neither field depends on the other.
            /// </summary>
            public void Write(Thrift.Protocol.TProtocol oprot) {
                oprot.IncrementRecursionDepth();
                try {
                    Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("AsyncRemoteEnrollment_args");
                    oprot.WriteStructBegin(struc);
                    Thrift.Protocol.TField field = new Thrift.Protocol.TField();
                    if (this.__isset.clientId) {
                        field.Name = "clientId";
                        field.Type = Thrift.Protocol.TType.I32;
                        field.ID = ((short)(1));
                        oprot.WriteFieldBegin(field);
                        oprot.WriteI32(this.ClientId);
                        oprot.WriteFieldEnd();
                    }
                    if (this.__isset.operation) {
                        field.Name = "operation";
                        field.Type = Thrift.Protocol.TType.I32;
                        field.ID = ((short)(2));
                        oprot.WriteFieldBegin(field);
                        // The enum travels as its underlying integer, matching the I32 read path
                        // in Read.
                        oprot.WriteI32(((int)(this.Operation)));
                        oprot.WriteFieldEnd();
                    }
                    oprot.WriteFieldStop();
                    oprot.WriteStructEnd();
                }
                finally {
                    oprot.DecrementRecursionDepth();
                }
            }

            /// <summary>
            /// For example, with only ClientId = 3 set the text is
            /// "AsyncRemoteEnrollment_args(ClientId: 3)". When Operation is also set, its member
            /// name, or a number if it is undefined, follows after ", ".
            /// </summary>
            public override string ToString() {
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("AsyncRemoteEnrollment_args(");
                bool __first = true;
                if (this.__isset.clientId) {
                    if (!__first) {
                        __sb.Append(", ");
                    }
                    __first = false;
                    __sb.Append("ClientId: ");
                    __sb.Append(this.ClientId);
                }
                if (this.__isset.operation) {
                    if (!__first) {
                        __sb.Append(", ");
                    }
                    __first = false;
                    __sb.Append("Operation: ");
                    __sb.Append(this.Operation);
                }
                __sb.Append(")");
                return __sb.ToString();
            }

            /// <summary>
            /// Presence flags for clientId and operation, set by the property setters and by Read.
            /// </summary>
            [System.Serializable]
            public struct Isset {
                
                public bool clientId;
                
                public bool operation;
            }
        }
        
        /// <summary>
        /// The response to remote enrollment carries a bool outcome or a YAPServiceAPIException,
        /// following the same layout as the other bool results in this document.
        /// </summary>
        [global::System.Serializable]
        public class AsyncRemoteEnrollment_result : Thrift.Protocol.TBase, Thrift.Protocol.TAbstractBase {
            private bool _success;

            private YAPServiceAPIException _ex;
            public YAPServiceAPI.AsyncRemoteEnrollment_result.Isset __isset;

            public bool Success {
                get {
                    return this._success;
                }
                set {
                    this.__isset.success = true;
                    this._success = value;
                }
            }

            public YAPServiceAPIException Ex {
                get {
                    return this._ex;
                }
                set {
                    this.__isset.ex = true;
                    this._ex = value;
                }
            }

            public AsyncRemoteEnrollment_result() {
            }

            /// <summary>
            /// Decoding mirrors Write: field 0 is a Bool and field 1 is a Struct. Unknown IDs and
            /// mismatched types are stepped over with Skip.
            /// </summary>
            public void Read(Thrift.Protocol.TProtocol iprot) {
                iprot.IncrementRecursionDepth();
                try {
                    Thrift.Protocol.TField field;
                    iprot.ReadStructBegin();
                    while (true) {
                        field = iprot.ReadFieldBegin();
                        if (field.Type == Thrift.Protocol.TType.Stop) {
                            break;
                        }
                        switch (field.ID) {
                            case 0:
                                if ((field.Type == Thrift.Protocol.TType.Bool)) {
                                    this.Success = iprot.ReadBool();
                                }
                                else {
                                    Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                                }
                                break;
                            case 1:
                                if ((field.Type == Thrift.Protocol.TType.Struct)) {
                                    // The exception is allocated here, so an Ex read from the
                                    // stream is always a new object and never shares an instance
                                    // with earlier results.
                                    this.Ex = new YAPServiceAPIException();
                                    this.Ex.Read(iprot);
                                }
                                else {
                                    Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                                }
                                break;
                            default:
                                Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                                break;
                        }
                        iprot.ReadFieldEnd();
                    }
                    iprot.ReadStructEnd();
                }
                finally {
                    iprot.DecrementRecursionDepth();
                }
            }

            /// <summary>
            /// Only one outcome is serialized, and Success is preferred when both are flagged. A
            /// flagged but null Ex yields an empty struct.
            /// </summary>
            public void Write(Thrift.Protocol.TProtocol oprot) {
                oprot.IncrementRecursionDepth();
                try {
                    Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("AsyncRemoteEnrollment_result");
                    oprot.WriteStructBegin(struc);
                    Thrift.Protocol.TField field = new Thrift.Protocol.TField();
                    if (this.__isset.success) {
                        field.Name = "Success";
                        field.Type = Thrift.Protocol.TType.Bool;
                        field.ID = ((short)(0));
                        oprot.WriteFieldBegin(field);
                        oprot.WriteBool(this.Success);
                        oprot.WriteFieldEnd();
                    }
                    else if (this.__isset.ex) {
                        if (this.Ex != null) {
                            field.Name = "Ex";
                            field.Type = Thrift.Protocol.TType.Struct;
                            field.ID = ((short)(1));
                            oprot.WriteFieldBegin(field);
                            this.Ex.Write(oprot);
                            oprot.WriteFieldEnd();
                        }
                    }
                    oprot.WriteFieldStop();
                    oprot.WriteStructEnd();
                }
                finally {
                    oprot.DecrementRecursionDepth();
                }
            }

            /// <summary>
            /// Example output: "AsyncRemoteEnrollment_result(Success: True)". The Ex part appears
            /// only when Ex is flagged and non-null.
            /// </summary>
            public override string ToString() {
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("AsyncRemoteEnrollment_result(");
                bool __first = true;
                if (this.__isset.success) {
                    if (!__first) {
                        __sb.Append(", ");
                    }
                    __first = false;
                    __sb.Append("Success: ");
                    __sb.Append(this.Success);
                }
                if ((this.Ex != null) && this.__isset.ex) {
                    if (!__first) {
                        __sb.Append(", ");
                    }
                    __first = false;
                    __sb.Append("Ex: ");
                    __sb.Append(this.Ex== null ? "<null>" : this.Ex.ToString());
                }
                __sb.Append(")");
                return __sb.ToString();
            }

            /// <summary>
            /// Flags for the two alternative outcomes. Both stay false on a freshly built result.
            /// </summary>
            [System.Serializable]
            public struct Isset {
                
                public bool success;
                
                public bool ex;
            }
        }
        
        /// <summary>
        /// The request for remote match carries a client ID (field 1), a RemoteContext struct
        /// (field 2) and a LivenessType enum (field 3).
        /// </summary>
        [global::System.Serializable]
        public class AsyncRemoteMatch_args : Thrift.Protocol.TBase, Thrift.Protocol.TAbstractBase {
            private int _clientId;

            /// <summary>
            /// This is the only reference-typed field in the request, so it alone needs a null test
            /// in Write and ToString.
            /// </summary>
            private RemoteContext _remoteMatchContext;

            /// <summary>
            /// The enum is sent as an I32. Its zero value is the default until the property is
            /// assigned.
            /// </summary>
            private LivenessType _livenessType;
            public YAPServiceAPI.AsyncRemoteMatch_args.Isset __isset;

            public int ClientId {
                get {
                    return this._clientId;
                }
                set {
                    this.__isset.clientId = true;
                    this._clientId = value;
                }
            }

            public RemoteContext RemoteMatchContext {
                get {
                    return this._remoteMatchContext;
                }
                set {
                    this.__isset.remoteMatchContext = true;
                    this._remoteMatchContext = value;
                }
            }

            public LivenessType LivenessType {
                get {
                    return this._livenessType;
                }
                set {
                    this.__isset.livenessType = true;
                    this._livenessType = value;
                }
            }

            public AsyncRemoteMatch_args() {
            }

            /// <summary>
            /// Field order in the stream does not matter, because every field is routed by its ID.
            /// A message carrying livenessType (3) before clientId (1) parses the same way.
            /// </summary>
            public void Read(Thrift.Protocol.TProtocol iprot) {
                iprot.IncrementRecursionDepth();
                try {
                    Thrift.Protocol.TField field;
                    iprot.ReadStructBegin();
                    while (true) {
                        field = iprot.ReadFieldBegin();
                        if (field.Type == Thrift.Protocol.TType.Stop) {
                            break;
                        }
                        switch (field.ID) {
                            case 1:
                                if ((field.Type == Thrift.Protocol.TType.I32)) {
                                    this.ClientId = iprot.ReadI32();
                                }
                                else {
                                    Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                                }
                                break;
                            case 2:
                                if ((field.Type == Thrift.Protocol.TType.Struct)) {
                                    // A new RemoteContext is created and flagged, then its own
                                    // Read consumes the nested struct up to that struct's Stop
                                    // marker.
                                    this.RemoteMatchContext = new RemoteContext();
                                    this.RemoteMatchContext.Read(iprot);
                                }
                                else {
                                    Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                                }
                                break;
                            case 3:
                                if ((field.Type == Thrift.Protocol.TType.I32)) {
                                    // The integer is cast to LivenessType without a range check,
                                    // so undefined values pass through.
                                    this.LivenessType = ((LivenessType)(iprot.ReadI32()));
                                }
                                else {
                                    Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                                }
                                break;
                            default:
                                Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                                break;
                        }
                        iprot.ReadFieldEnd();
                    }
                    iprot.ReadStructEnd();
                }
                finally {
                    iprot.DecrementRecursionDepth();
                }
            }

            /// <summary>
            /// Fields are emitted in ID order, 1 to 3, each only when its flag is set. The context
            /// also has to be non-null to be written.
            /// </summary>
            public void Write(Thrift.Protocol.TProtocol oprot) {
                oprot.IncrementRecursionDepth();
                try {
                    Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("AsyncRemoteMatch_args");
                    oprot.WriteStructBegin(struc);
                    Thrift.Protocol.TField field = new Thrift.Protocol.TField();
                    if (this.__isset.clientId) {
                        field.Name = "clientId";
                        field.Type = Thrift.Protocol.TType.I32;
                        field.ID = ((short)(1));
                        oprot.WriteFieldBegin(field);
                        oprot.WriteI32(this.ClientId);
                        oprot.WriteFieldEnd();
                    }
                    // A flagged but null context is skipped, and the remaining fields are still
                    // written around it.
                    if ((this.RemoteMatchContext != null) && this.__isset.remoteMatchContext) {
                        field.Name = "remoteMatchContext";
                        field.Type = Thrift.Protocol.TType.Struct;
                        field.ID = ((short)(2));
                        oprot.WriteFieldBegin(field);
                        this.RemoteMatchContext.Write(oprot);
                        oprot.WriteFieldEnd();
                    }
                    if (this.__isset.livenessType) {
                        field.Name = "livenessType";
                        field.Type = Thrift.Protocol.TType.I32;
                        field.ID = ((short)(3));
                        oprot.WriteFieldBegin(field);
                        oprot.WriteI32(((int)(this.LivenessType)));
                        oprot.WriteFieldEnd();
                    }
                    oprot.WriteFieldStop();
                    oprot.WriteStructEnd();
                }
                finally {
                    oprot.DecrementRecursionDepth();
                }
            }

            /// <summary>
            /// Skipping an absent middle field does not produce a doubled separator, because
            /// __first is shared across all three checks. For example, ClientId = 2 with a liveness
            /// type set gives "AsyncRemoteMatch_args(ClientId: 2, LivenessType: " followed by the
            /// enum text and ")".
            /// </summary>
            public override string ToString() {
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("AsyncRemoteMatch_args(");
                bool __first = true;
                if (this.__isset.clientId) {
                    if (!__first) {
                        __sb.Append(", ");
                    }
                    __first = false;
                    __sb.Append("ClientId: ");
                    __sb.Append(this.ClientId);
                }
                if ((this.RemoteMatchContext != null) && this.__isset.remoteMatchContext) {
                    if (!__first) {
                        __sb.Append(", ");
                    }
                    __first = false;
                    __sb.Append("RemoteMatchContext: ");
                    __sb.Append(this.RemoteMatchContext== null ? "<null>" : this.RemoteMatchContext.ToString());
                }
                if (this.__isset.livenessType) {
                    if (!__first) {
                        __sb.Append(", ");
                    }
                    __first = false;
                    __sb.Append("LivenessType: ");
                    __sb.Append(this.LivenessType);
                }
                __sb.Append(")");
                return __sb.ToString();
            }

            /// <summary>
            /// Flags for the three request fields. An unflagged field is left out of both Write and
            /// ToString.
            /// </summary>
            [System.Serializable]
            public struct Isset {
                
                public bool clientId;
                
                public bool remoteMatchContext;
                
                public bool livenessType;
            }
        }
        
        /// <summary>
        /// The response to remote match carries a bool outcome under ID 0 or a
        /// YAPServiceAPIException under ID 1.
        /// </summary>
        [global::System.Serializable]
        public class AsyncRemoteMatch_result : Thrift.Protocol.TBase, Thrift.Protocol.TAbstractBase {
            private bool _success;

            private YAPServiceAPIException _ex;
            public YAPServiceAPI.AsyncRemoteMatch_result.Isset __isset;

            public bool Success {
                get {
                    return this._success;
                }
                set {
                    this.__isset.success = true;
                    this._success = value;
                }
            }

            public YAPServiceAPIException Ex {
                get {
                    return this._ex;
                }
                set {
                    this.__isset.ex = true;
                    this._ex = value;
                }
            }

            public AsyncRemoteMatch_result() {
            }

            /// <summary>
            /// Parses the same two-outcome layout as the other bool results. If a peer sends both
            /// fields, both properties end up set and both flags are true.
            /// </summary>
            public void Read(Thrift.Protocol.TProtocol iprot) {
                iprot.IncrementRecursionDepth();
                try {
                    Thrift.Protocol.TField field;
                    iprot.ReadStructBegin();
                    while (true) {
                        field = iprot.ReadFieldBegin();
                        if (field.Type == Thrift.Protocol.TType.Stop) {
                            break;
                        }
                        switch (field.ID) {
                            case 0:
                                if ((field.Type == Thrift.Protocol.TType.Bool)) {
                                    this.Success = iprot.ReadBool();
                                }
                                else {
                                    Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                                }
                                break;
                            case 1:
                                if ((field.Type == Thrift.Protocol.TType.Struct)) {
                                    // The exception struct is decoded in place through its own
                                    // Read, which advances the protocol past its nested fields.
                                    this.Ex = new YAPServiceAPIException();
                                    this.Ex.Read(iprot);
                                }
                                else {
                                    Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                                }
                                break;
                            default:
                                Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                                break;
                        }
                        iprot.ReadFieldEnd();
                    }
                    iprot.ReadStructEnd();
                }
                finally {
                    iprot.DecrementRecursionDepth();
                }
            }

            /// <summary>
            /// If Read had set both flags, writing this object back emits only Success, because the
            /// exception sits in the else branch.
            /// </summary>
            public void Write(Thrift.Protocol.TProtocol oprot) {
                oprot.IncrementRecursionDepth();
                try {
                    Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("AsyncRemoteMatch_result");
                    oprot.WriteStructBegin(struc);
                    Thrift.Protocol.TField field = new Thrift.Protocol.TField();
                    if (this.__isset.success) {
                        field.Name = "Success";
                        field.Type = Thrift.Protocol.TType.Bool;
                        field.ID = ((short)(0));
                        oprot.WriteFieldBegin(field);
                        oprot.WriteBool(this.Success);
                        oprot.WriteFieldEnd();
                    }
                    else if (this.__isset.ex) {
                        if (this.Ex != null) {
                            field.Name = "Ex";
                            field.Type = Thrift.Protocol.TType.Struct;
                            field.ID = ((short)(1));
                            oprot.WriteFieldBegin(field);
                            this.Ex.Write(oprot);
                            oprot.WriteFieldEnd();
                        }
                    }
                    oprot.WriteFieldStop();
                    oprot.WriteStructEnd();
                }
                finally {
                    oprot.DecrementRecursionDepth();
                }
            }

            /// <summary>
            /// Prints each flagged outcome. When both flags are set and Ex is non-null, both
            /// appear, as in "AsyncRemoteMatch_result(Success: False, Ex: …)", even though Write
            /// would send only Success.
            /// </summary>
            public override string ToString() {
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("AsyncRemoteMatch_result(");
                bool __first = true;
                if (this.__isset.success) {
                    if (!__first) {
                        __sb.Append(", ");
                    }
                    __first = false;
                    __sb.Append("Success: ");
                    __sb.Append(this.Success);
                }
                if ((this.Ex != null) && this.__isset.ex) {
                    if (!__first) {
                        __sb.Append(", ");
                    }
                    __first = false;
                    __sb.Append("Ex: ");
                    __sb.Append(this.Ex== null ? "<null>" : this.Ex.ToString());
                }
                __sb.Append(")");
                return __sb.ToString();
            }

            /// <summary>
            /// Presence flags for the two outcomes of the remote match reply.
            /// </summary>
            [System.Serializable]
            public struct Isset {
                
                public bool success;
                
                public bool ex;
            }
        }
        
        [global::System.Serializable]
        public partial class SetFaceIndicatorColor_args : Thrift.Protocol.TBase, Thrift.Protocol.TAbstractBase {
            /// <summary>
            /// The requested indicator color is an enum, so it cannot be null. It defaults to the
            /// zero member until it is assigned.
            /// </summary>
            private FaceIndicatorColor _color;
            /// <summary>
            /// Only color has a flag here, and the Color setter turns it on.
            /// </summary>
            public YAPServiceAPI.SetFaceIndicatorColor_args.Isset __isset;

            public FaceIndicatorColor Color {
                get {
                    return this._color;
                }
                set {
                    this.__isset.color = true;
                    this._color = value;
                }
            }

            public SetFaceIndicatorColor_args() {
            }

            /// <summary>
            /// Reads field 1 as an I32 color. Any other ID, or field 1 with a non-I32 type, is
            /// skipped, which leaves Color and its flag at their defaults.
            /// </summary>
            public void Read(Thrift.Protocol.TProtocol iprot) {
                iprot.IncrementRecursionDepth();
                try {
                    Thrift.Protocol.TField field;
                    iprot.ReadStructBegin();
                    while (true) {
                        field = iprot.ReadFieldBegin();
                        if (field.Type == Thrift.Protocol.TType.Stop) {
                            break;
                        }
                        switch (field.ID) {
                            case 1:
                                if ((field.Type == Thrift.Protocol.TType.I32)) {
                                    // The cast admits integers with no named FaceIndicatorColor
                                    // member, and assigning through the property marks the color
                                    // as received.
                                    this.Color = ((FaceIndicatorColor)(iprot.ReadI32()));
                                }
                                else {
                                    Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                                }
                                break;
                            default:
                                Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                                break;
                        }
                        iprot.ReadFieldEnd();
                    }
                    // Ends the struct after the Stop marker. The depth counter is then restored by
                    // the finally block, whether or not decoding succeeded.
                    iprot.ReadStructEnd();
                }
                finally {
                    iprot.DecrementRecursionDepth();
                }
            }
        }
    }
}
