/*
 * Implements the calling side of a Thrift service: each remote operation writes a named Call
 * message with an argument struct to oprot_, flushes the transport, then blocks until it has read
 * and decoded the reply from iprot_. Most operations come as three members: a public wrapper that
 * runs send_ and then recv_ in that order, plus the two halves, which can also be called
 * separately. All operations share iprot_, oprot_ and seqid_, and a reply is matched to its
 * request only by its position on the stream. One call must therefore finish its recv_ before
 * another call's send_ begins. A reply ends in one of three ways: a returned value, a declared
 * service exception rethrown from the result struct, or a TApplicationException.
 */
namespace ZenleRen.YAP.Service.RPC {
    public partial class YAPServiceAPI {
        public partial class Client
          : System.IDisposable, YAPServiceAPI.Iface {
            #region Functions

            /// <summary>
            /// Reads the reply to an IsAlive call that must already have been written to oprot_. It
            /// blocks on iprot_ until a message arrives. msg.Name and msg.SeqID are never compared
            /// with the request, so if the stream is out of step this method decodes whatever
            /// message comes next as an IsAlive_result.
            /// </summary>
            public InitStatus recv_IsAlive() {
                // The header has to be read first, because its Type field decides whether the body
                // is a result struct or an application exception.
                Thrift.Protocol.TMessage msg = iprot_.ReadMessageBegin();
                // An Exception-type message has a TApplicationException as its body instead of the
                // result struct. The server sends this for protocol-level failures, such as an
                // unknown method name, rather than for the service's own declared exception.
                if (msg.Type == Thrift.Protocol.TMessageType.Exception) {
                    Thrift.TApplicationException x = Thrift.TApplicationException.Read(iprot_);
                    // ReadMessageEnd runs before the throw so the input protocol is left at the
                    // message boundary. If it were skipped, the next recv_ on this client would
                    // start reading in the middle of this message.
                    iprot_.ReadMessageEnd();
                    throw x;
                }
                // A fresh result struct is filled by Read. Its __isset flags record which fields
                // actually appeared on the wire, and at most Success or Ex is expected.
                YAPServiceAPI.IsAlive_result result = new YAPServiceAPI.IsAlive_result();
                result.Read(iprot_);
                iprot_.ReadMessageEnd();
                // The __isset flag is tested, not the value itself, so that a returned default
                // value is told apart from a reply that carried no value. Success is checked
                // before Ex, so if both flags were set the value would win and the exception would
                // be dropped.
                if (result.__isset.success) {
                    return result.Success;
                }
                // Ex holds the service's declared exception as decoded from the reply. Throwing it
                // here passes the server-side failure to the caller as a typed exception, not a
                // generic one.
                if (result.__isset.ex) {
                    throw result.Ex;
                }
                // This is reached only when the result struct has neither field set. MissingResult
                // tells the caller that the server answered but the answer held neither a value
                // nor an exception.
                throw new Thrift.TApplicationException(Thrift.TApplicationException.ExceptionType.MissingResult, "IsAlive failed: unknown result");
            }

            /// <summary>
            /// Does one blocking round trip and returns the server's bool. If send_RetryOperations
            /// throws, for example on a transport error, recv_ is never reached and no reply is
            /// read.
            /// </summary>
            public bool RetryOperations(int clientId, OperationManager opManager) {
                send_RetryOperations(clientId, opManager);
                return recv_RetryOperations();
            }

            public void send_RetryOperations(int clientId, OperationManager opManager) {
                // MessageType.Call tells the server to send a reply. The method name string is
                // what the server dispatches on, so it must match the server's name exactly.
                // seqid_ is written as it stands; nothing in this method changes it.
                oprot_.WriteMessageBegin(new Thrift.Protocol.TMessage("RetryOperations", Thrift.Protocol.TMessageType.Call, seqid_));
                // The args struct gathers the parameters so that Write can serialize them under
                // their field ids in one struct body.
                RetryOperations_args args = new RetryOperations_args();
                args.ClientId = clientId;
                args.OpManager = opManager;
                // Write has to run between WriteMessageBegin and WriteMessageEnd, because Thrift
                // framing expects the argument struct directly after the message header.
                args.Write(oprot_);
                oprot_.WriteMessageEnd();
                // Flush pushes the buffered request onto the wire. With a buffered or framed
                // transport the bytes would otherwise stay local, and the recv_ call that follows
                // would wait for a reply to a request the server never got.
                oprot_.Transport.Flush();
            }

            /// <summary>
            /// Worked cases: if the server returns false, __isset.success is true and false is
            /// returned as a normal answer. If the server raised its declared exception, Ex is set
            /// and rethrown. If neither was sent, MissingResult is thrown.
            /// </summary>
            public bool recv_RetryOperations() {
                Thrift.Protocol.TMessage msg = iprot_.ReadMessageBegin();
                if (msg.Type == Thrift.Protocol.TMessageType.Exception) {
                    Thrift.TApplicationException x = Thrift.TApplicationException.Read(iprot_);
                    iprot_.ReadMessageEnd();
                    throw x;
                }
                YAPServiceAPI.RetryOperations_result result = new YAPServiceAPI.RetryOperations_result();
                result.Read(iprot_);
                iprot_.ReadMessageEnd();
                // A bool false is a valid result here. Only the isset flag, not the value, decides
                // whether the call succeeded at the protocol level.
                if (result.__isset.success) {
                    return result.Success;
                }
                if (result.__isset.ex) {
                    throw result.Ex;
                }
                throw new Thrift.TApplicationException(Thrift.TApplicationException.ExceptionType.MissingResult, "RetryOperations failed: unknown result");
            }

            /// <summary>
            /// Takes no parameters. The round trip and error handling are the same as for the other
            /// wrappers, and the whole status object comes from the reply.
            /// </summary>
            public YAPServiceStatus GetYAPServiceStatus() {
                send_GetYAPServiceStatus();
                return recv_GetYAPServiceStatus();
            }

            public void send_GetYAPServiceStatus() {
                oprot_.WriteMessageBegin(new Thrift.Protocol.TMessage("GetYAPServiceStatus", Thrift.Protocol.TMessageType.Call, seqid_));
                // An argument struct is written even with no fields, because a Thrift call body
                // must be a struct. An empty one is serialized as just its stop marker.
                YAPServiceAPI.GetYAPServiceStatus_args args = new YAPServiceAPI.GetYAPServiceStatus_args();
                args.Write(oprot_);
                oprot_.WriteMessageEnd();
                oprot_.Transport.Flush();
            }

            /// <summary>
            /// Decodes the YAPServiceStatus object from GetYAPServiceStatus_result. It is built by
            /// deserialization from the reply, not from any state held locally.
            /// </summary>
            public YAPServiceStatus recv_GetYAPServiceStatus() {
                Thrift.Protocol.TMessage msg = iprot_.ReadMessageBegin();
                if (msg.Type == Thrift.Protocol.TMessageType.Exception) {
                    Thrift.TApplicationException x = Thrift.TApplicationException.Read(iprot_);
                    iprot_.ReadMessageEnd();
                    throw x;
                }
                YAPServiceAPI.GetYAPServiceStatus_result result = new YAPServiceAPI.GetYAPServiceStatus_result();
                result.Read(iprot_);
                iprot_.ReadMessageEnd();
                if (result.__isset.success) {
                    return result.Success;
                }
                if (result.__isset.ex) {
                    throw result.Ex;
                }
                throw new Thrift.TApplicationException(Thrift.TApplicationException.ExceptionType.MissingResult, "GetYAPServiceStatus failed: unknown result");
            }

            /// <summary>
            /// Like GetYAPServiceStatus, this takes no arguments and returns an object built
            /// entirely from the server's reply.
            /// </summary>
            public YAPServiceInformation GetYAPServiceInfo() {
                send_GetYAPServiceInfo();
                return recv_GetYAPServiceInfo();
            }

            public void send_GetYAPServiceInfo() {
                oprot_.WriteMessageBegin(new Thrift.Protocol.TMessage("GetYAPServiceInfo", Thrift.Protocol.TMessageType.Call, seqid_));
                // The empty args struct still has to be written for the reason given for
                // GetYAPServiceStatus: the call body must contain a struct.
                YAPServiceAPI.GetYAPServiceInfo_args args = new YAPServiceAPI.GetYAPServiceInfo_args();
                args.Write(oprot_);
                oprot_.WriteMessageEnd();
                oprot_.Transport.Flush();
            }

            /// <summary>
            /// Uses GetYAPServiceInfo_result, so a reply to any other method read here would fail
            /// to decode or would come back with neither field set, which leads to MissingResult.
            /// </summary>
            public YAPServiceInformation recv_GetYAPServiceInfo() {
                Thrift.Protocol.TMessage msg = iprot_.ReadMessageBegin();
                if (msg.Type == Thrift.Protocol.TMessageType.Exception) {
                    Thrift.TApplicationException x = Thrift.TApplicationException.Read(iprot_);
                    iprot_.ReadMessageEnd();
                    throw x;
                }
                YAPServiceAPI.GetYAPServiceInfo_result result = new YAPServiceAPI.GetYAPServiceInfo_result();
                result.Read(iprot_);
                iprot_.ReadMessageEnd();
                if (result.__isset.success) {
                    return result.Success;
                }
                if (result.__isset.ex) {
                    throw result.Ex;
                }
                throw new Thrift.TApplicationException(Thrift.TApplicationException.ExceptionType.MissingResult, "GetYAPServiceInfo failed: unknown result");
            }

            /// <summary>
            /// This wrapper blocks until the reply arrives, like the others. The bool it returns is
            /// taken directly from the server's result struct.
            /// </summary>
            public bool AsyncGetWindowsUsers(int clientId) {
                send_AsyncGetWindowsUsers(clientId);
                return recv_AsyncGetWindowsUsers();
            }

            /// <summary>
            /// clientId is the only argument. It is sent as an int field of
            /// AsyncGetWindowsUsers_args.
            /// </summary>
            public void send_AsyncGetWindowsUsers(int clientId) {
                oprot_.WriteMessageBegin(new Thrift.Protocol.TMessage("AsyncGetWindowsUsers", Thrift.Protocol.TMessageType.Call, seqid_));
                AsyncGetWindowsUsers_args args = new AsyncGetWindowsUsers_args();
                args.ClientId = clientId;
                args.Write(oprot_);
                oprot_.WriteMessageEnd();
                oprot_.Transport.Flush();
            }

            /// <summary>
            /// A reply with neither Success nor Ex set raises MissingResult with this method's name
            /// in the message, which helps when tracing failures.
            /// </summary>
            public bool recv_AsyncGetWindowsUsers() {
                Thrift.Protocol.TMessage msg = iprot_.ReadMessageBegin();
                if (msg.Type == Thrift.Protocol.TMessageType.Exception) {
                    Thrift.TApplicationException x = Thrift.TApplicationException.Read(iprot_);
                    iprot_.ReadMessageEnd();
                    throw x;
                }
                YAPServiceAPI.AsyncGetWindowsUsers_result result = new YAPServiceAPI.AsyncGetWindowsUsers_result();
                result.Read(iprot_);
                iprot_.ReadMessageEnd();
                if (result.__isset.success) {
                    return result.Success;
                }
                if (result.__isset.ex) {
                    throw result.Ex;
                }
                throw new Thrift.TApplicationException(Thrift.TApplicationException.ExceptionType.MissingResult, "AsyncGetWindowsUsers failed: unknown result");
            }

            /// <summary>
            /// Sends the client id and a CredentialChange struct, and returns the server's bool. A
            /// declared service exception is thrown instead of returning false.
            /// </summary>
            public bool ChangePassword(int clientId, CredentialChange newCredential) {
                send_ChangePassword(clientId, newCredential);
                return recv_ChangePassword();
            }

            /// <summary>
            /// newCredential is serialized as a nested struct field inside ChangePassword_args.
            /// </summary>
            public void send_ChangePassword(int clientId, CredentialChange newCredential) {
                oprot_.WriteMessageBegin(new Thrift.Protocol.TMessage("ChangePassword", Thrift.Protocol.TMessageType.Call, seqid_));
                ChangePassword_args args = new ChangePassword_args();
                args.ClientId = clientId;
                args.NewCredential = newCredential;
                args.Write(oprot_);
                oprot_.WriteMessageEnd();
                oprot_.Transport.Flush();
            }

            /// <summary>
            /// Reads ChangePassword_result. The flag check order is the same, so a reply that sets
            /// both fields returns the value.
            /// </summary>
            public bool recv_ChangePassword() {
                Thrift.Protocol.TMessage msg = iprot_.ReadMessageBegin();
                if (msg.Type == Thrift.Protocol.TMessageType.Exception) {
                    Thrift.TApplicationException x = Thrift.TApplicationException.Read(iprot_);
                    iprot_.ReadMessageEnd();
                    throw x;
                }
                YAPServiceAPI.ChangePassword_result result = new YAPServiceAPI.ChangePassword_result();
                result.Read(iprot_);
                iprot_.ReadMessageEnd();
                if (result.__isset.success) {
                    return result.Success;
                }
                if (result.__isset.ex) {
                    throw result.Ex;
                }
                throw new Thrift.TApplicationException(Thrift.TApplicationException.ExceptionType.MissingResult, "ChangePassword failed: unknown result");
            }

            /// <summary>
            /// Uses its own message name and args type, separate from ChangePassword, so the server
            /// routes the two calls to different handlers even though both take a client id plus a
            /// struct and return a bool.
            /// </summary>
            public bool ChangePasswordWName(int clientId, PasswordChange newPassword) {
                send_ChangePasswordWName(clientId, newPassword);
                return recv_ChangePasswordWName();
            }

            public void send_ChangePasswordWName(int clientId, PasswordChange newPassword) {
                oprot_.WriteMessageBegin(new Thrift.Protocol.TMessage("ChangePasswordWName", Thrift.Protocol.TMessageType.Call, seqid_));
                // The PasswordChange value is written as the NewPassword field. ChangePassword
                // instead uses NewCredential with a CredentialChange, so the two arg types can't
                // be swapped.
                ChangePasswordWName_args args = new ChangePasswordWName_args();
                args.ClientId = clientId;
                args.NewPassword = newPassword;
                args.Write(oprot_);
                oprot_.WriteMessageEnd();
                oprot_.Transport.Flush();
            }

            /// <summary>
            /// Decodes ChangePasswordWName_result. Its handling is the same as recv_ChangePassword,
            /// but it reads a different result type.
            /// </summary>
            public bool recv_ChangePasswordWName() {
                Thrift.Protocol.TMessage msg = iprot_.ReadMessageBegin();
                if (msg.Type == Thrift.Protocol.TMessageType.Exception) {
                    Thrift.TApplicationException x = Thrift.TApplicationException.Read(iprot_);
                    iprot_.ReadMessageEnd();
                    throw x;
                }
                YAPServiceAPI.ChangePasswordWName_result result = new YAPServiceAPI.ChangePasswordWName_result();
                result.Read(iprot_);
                iprot_.ReadMessageEnd();
                if (result.__isset.success) {
                    return result.Success;
                }
                if (result.__isset.ex) {
                    throw result.Ex;
                }
                throw new Thrift.TApplicationException(Thrift.TApplicationException.ExceptionType.MissingResult, "ChangePasswordWName failed: unknown result");
            }

            /// <summary>
            /// The four parameters map one-to-one onto GetRemoteUsers_args fields. The reply is a
            /// GetRemoteUsersResponse struct, not a simple value.
            /// </summary>
            public GetRemoteUsersResponse GetRemoteUsers(int clientId, string activeUserSid, bool hasActiveUserFPEnrollments, string email) {
                send_GetRemoteUsers(clientId, activeUserSid, hasActiveUserFPEnrollments, email);
                return recv_GetRemoteUsers();
            }

            public void send_GetRemoteUsers(int clientId, string activeUserSid, bool hasActiveUserFPEnrollments, string email) {
                oprot_.WriteMessageBegin(new Thrift.Protocol.TMessage("GetRemoteUsers", Thrift.Protocol.TMessageType.Call, seqid_));
                GetRemoteUsers_args args = new GetRemoteUsers_args();
                args.ClientId = clientId;
                args.ActiveUserSid = activeUserSid;
                // The bool is sent as its own field, so false is written as an explicit value
                // alongside the other fields.
                args.HasActiveUserFPEnrollments = hasActiveUserFPEnrollments;
                args.Email = email;
                args.Write(oprot_);
                oprot_.WriteMessageEnd();
                oprot_.Transport.Flush();
            }

            /// <summary>
            /// Returns the GetRemoteUsersResponse object decoded from the reply.
            /// </summary>
            public GetRemoteUsersResponse recv_GetRemoteUsers() {
                Thrift.Protocol.TMessage msg = iprot_.ReadMessageBegin();
                if (msg.Type == Thrift.Protocol.TMessageType.Exception) {
                    Thrift.TApplicationException x = Thrift.TApplicationException.Read(iprot_);
                    iprot_.ReadMessageEnd();
                    throw x;
                }
                YAPServiceAPI.GetRemoteUsers_result result = new YAPServiceAPI.GetRemoteUsers_result();
                result.Read(iprot_);
                iprot_.ReadMessageEnd();
                if (result.__isset.success) {
                    return result.Success;
                }
                if (result.__isset.ex) {
                    throw result.Ex;
                }
                throw new Thrift.TApplicationException(Thrift.TApplicationException.ExceptionType.MissingResult, "GetRemoteUsers failed: unknown result");
            }

            /// <summary>
            /// Sends a client id and a CleanupOperationID value, and returns the server's bool.
            /// </summary>
            public bool CleanupOperation(int clientId, CleanupOperationID op) {
                send_CleanupOperation(clientId, op);
                return recv_CleanupOperation();
            }

            /// <summary>
            /// op is written as the Op field of CleanupOperation_args, so only values of type
            /// CleanupOperationID can be passed.
            /// </summary>
            public void send_CleanupOperation(int clientId, CleanupOperationID op) {
                oprot_.WriteMessageBegin(new Thrift.Protocol.TMessage("CleanupOperation", Thrift.Protocol.TMessageType.Call, seqid_));
                CleanupOperation_args args = new CleanupOperation_args();
                args.ClientId = clientId;
                args.Op = op;
                args.Write(oprot_);
                oprot_.WriteMessageEnd();
                oprot_.Transport.Flush();
            }

            /// <summary>
            /// A declared exception from the cleanup handler reaches the caller through result.Ex,
            /// not through a false return.
            /// </summary>
            public bool recv_CleanupOperation() {
                Thrift.Protocol.TMessage msg = iprot_.ReadMessageBegin();
                if (msg.Type == Thrift.Protocol.TMessageType.Exception) {
                    Thrift.TApplicationException x = Thrift.TApplicationException.Read(iprot_);
                    iprot_.ReadMessageEnd();
                    throw x;
                }
                YAPServiceAPI.CleanupOperation_result result = new YAPServiceAPI.CleanupOperation_result();
                result.Read(iprot_);
                iprot_.ReadMessageEnd();
                if (result.__isset.success) {
                    return result.Success;
                }
                if (result.__isset.ex) {
                    throw result.Ex;
                }
                throw new Thrift.TApplicationException(Thrift.TApplicationException.ExceptionType.MissingResult, "CleanupOperation failed: unknown result");
            }

            /// <summary>
            /// Sends six fields describing one metric event. The bool result comes from the server,
            /// and nothing in this method checks the values.
            /// </summary>
            public bool ReportMetric(int clientId, string eventSource, int eventId, int severity, string json, string category) {
                send_ReportMetric(clientId, eventSource, eventId, severity, json, category);
                return recv_ReportMetric();
            }

            public void send_ReportMetric(int clientId, string eventSource, int eventId, int severity, string json, string category) {
                oprot_.WriteMessageBegin(new Thrift.Protocol.TMessage("ReportMetric", Thrift.Protocol.TMessageType.Call, seqid_));
                ReportMetric_args args = new ReportMetric_args();
                args.ClientId = clientId;
                args.EventSource = eventSource;
                args.EventId = eventId;
                args.Severity = severity;
                // json is passed as a plain string. Nothing here parses or checks it, so malformed
                // text reaches the server unchanged.
                args.Json = json;
                args.Category = category;
                args.Write(oprot_);
                oprot_.WriteMessageEnd();
                oprot_.Transport.Flush();
            }

            /// <summary>
            /// Reads ReportMetric_result, using the same exception-first, then success, then Ex,
            /// then MissingResult order as the other recv_ methods.
            /// </summary>
            public bool recv_ReportMetric() {
                Thrift.Protocol.TMessage msg = iprot_.ReadMessageBegin();
                if (msg.Type == Thrift.Protocol.TMessageType.Exception) {
                    Thrift.TApplicationException x = Thrift.TApplicationException.Read(iprot_);
                    iprot_.ReadMessageEnd();
                    throw x;
                }
                YAPServiceAPI.ReportMetric_result result = new YAPServiceAPI.ReportMetric_result();
                result.Read(iprot_);
                iprot_.ReadMessageEnd();
                if (result.__isset.success) {
                    return result.Success;
                }
                if (result.__isset.ex) {
                    throw result.Ex;
                }
                throw new Thrift.TApplicationException(Thrift.TApplicationException.ExceptionType.MissingResult, "ReportMetric failed: unknown result");
            }

            /// <summary>
            /// ReportLog and ReportInstrumentation both take a client id and one data struct. They
            /// differ only in message name and argument types, which decide the handler the server
            /// calls.
            /// </summary>
            public bool ReportLog(int clientId, LogData data) {
                send_ReportLog(clientId, data);
                return recv_ReportLog();
            }

            /// <summary>
            /// The LogData value is written as a nested struct field named Data.
            /// </summary>
            public void send_ReportLog(int clientId, LogData data) {
                oprot_.WriteMessageBegin(new Thrift.Protocol.TMessage("ReportLog", Thrift.Protocol.TMessageType.Call, seqid_));
                ReportLog_args args = new ReportLog_args();
                args.ClientId = clientId;
                args.Data = data;
                args.Write(oprot_);
                oprot_.WriteMessageEnd();
                oprot_.Transport.Flush();
            }

            /// <summary>
            /// Reads ReportLog_result. If called after a different send_, the mismatched reply
            /// would not decode as this type.
            /// </summary>
            public bool recv_ReportLog() {
                Thrift.Protocol.TMessage msg = iprot_.ReadMessageBegin();
                if (msg.Type == Thrift.Protocol.TMessageType.Exception) {
                    Thrift.TApplicationException x = Thrift.TApplicationException.Read(iprot_);
                    iprot_.ReadMessageEnd();
                    throw x;
                }
                YAPServiceAPI.ReportLog_result result = new YAPServiceAPI.ReportLog_result();
                result.Read(iprot_);
                iprot_.ReadMessageEnd();
                if (result.__isset.success) {
                    return result.Success;
                }
                if (result.__isset.ex) {
                    throw result.Ex;
                }
                throw new Thrift.TApplicationException(Thrift.TApplicationException.ExceptionType.MissingResult, "ReportLog failed: unknown result");
            }

            /// <summary>
            /// Sends an InstrumentationData struct under the message name ReportInstrumentation and
            /// returns the server's bool.
            /// </summary>
            public bool ReportInstrumentation(int clientId, InstrumentationData data) {
                send_ReportInstrumentation(clientId, data);
                return recv_ReportInstrumentation();
            }

            /// <summary>
            /// The layout matches send_ReportLog, but the message name string and the args type are
            /// different.
            /// </summary>
            public void send_ReportInstrumentation(int clientId, InstrumentationData data) {
                oprot_.WriteMessageBegin(new Thrift.Protocol.TMessage("ReportInstrumentation", Thrift.Protocol.TMessageType.Call, seqid_));
                ReportInstrumentation_args args = new ReportInstrumentation_args();
                args.ClientId = clientId;
                args.Data = data;
                args.Write(oprot_);
                oprot_.WriteMessageEnd();
                oprot_.Transport.Flush();
            }

            /// <summary>
            /// Reads ReportInstrumentation_result, with the same precedence of Success over Ex.
            /// </summary>
            public bool recv_ReportInstrumentation() {
                Thrift.Protocol.TMessage msg = iprot_.ReadMessageBegin();
                if (msg.Type == Thrift.Protocol.TMessageType.Exception) {
                    Thrift.TApplicationException x = Thrift.TApplicationException.Read(iprot_);
                    iprot_.ReadMessageEnd();
                    throw x;
                }
                YAPServiceAPI.ReportInstrumentation_result result = new YAPServiceAPI.ReportInstrumentation_result();
                result.Read(iprot_);
                iprot_.ReadMessageEnd();
                if (result.__isset.success) {
                    return result.Success;
                }
                if (result.__isset.ex) {
                    throw result.Ex;
                }
                throw new Thrift.TApplicationException(Thrift.TApplicationException.ExceptionType.MissingResult, "ReportInstrumentation failed: unknown result");
            }

            /// <summary>
            /// Sends five fields, including two enum-like types, SyncOperation and CloudAction, and
            /// returns the server's bool.
            /// </summary>
            public bool RemoteSessionSync(int clientId, string OAuthTransId, SyncOperation operation, string email, CloudAction action) {
                send_RemoteSessionSync(clientId, OAuthTransId, operation, email, action);
                return recv_RemoteSessionSync();
            }

            /// <summary>
            /// The parameter OAuthTransId shares its spelling with the args property. In the
            /// assignment below, the left side is the property and the right side is the parameter.
            /// </summary>
            public void send_RemoteSessionSync(int clientId, string OAuthTransId, SyncOperation operation, string email, CloudAction action) {
                oprot_.WriteMessageBegin(new Thrift.Protocol.TMessage("RemoteSessionSync", Thrift.Protocol.TMessageType.Call, seqid_));
                RemoteSessionSync_args args = new RemoteSessionSync_args();
                args.ClientId = clientId;
                args.OAuthTransId = OAuthTransId;
                args.Operation = operation;
                args.Email = email;
                args.Action = action;
                args.Write(oprot_);
                oprot_.WriteMessageEnd();
                oprot_.Transport.Flush();
            }

            /// <summary>
            /// Reads RemoteSessionSync_result. A missing result raises MissingResult naming
            /// RemoteSessionSync.
            /// </summary>
            public bool recv_RemoteSessionSync() {
                Thrift.Protocol.TMessage msg = iprot_.ReadMessageBegin();
                if (msg.Type == Thrift.Protocol.TMessageType.Exception) {
                    Thrift.TApplicationException x = Thrift.TApplicationException.Read(iprot_);
                    iprot_.ReadMessageEnd();
                    throw x;
                }
                YAPServiceAPI.RemoteSessionSync_result result = new YAPServiceAPI.RemoteSessionSync_result();
                result.Read(iprot_);
                iprot_.ReadMessageEnd();
                if (result.__isset.success) {
                    return result.Success;
                }
                if (result.__isset.ex) {
                    throw result.Ex;
                }
                throw new Thrift.TApplicationException(Thrift.TApplicationException.ExceptionType.MissingResult, "RemoteSessionSync failed: unknown result");
            }

            /// <summary>
            /// Sends all of its input as one string, arguments, next to the client id. Any
            /// structure inside that string is left for the server to interpret.
            /// </summary>
            public bool RemoteUsersSync(int clientId, string arguments) {
                send_RemoteUsersSync(clientId, arguments);
                return recv_RemoteUsersSync();
            }

            /// <summary>
            /// arguments is copied into the Arguments field as given, with no checks or changes.
            /// </summary>
            public void send_RemoteUsersSync(int clientId, string arguments) {
                oprot_.WriteMessageBegin(new Thrift.Protocol.TMessage("RemoteUsersSync", Thrift.Protocol.TMessageType.Call, seqid_));
                RemoteUsersSync_args args = new RemoteUsersSync_args();
                args.ClientId = clientId;
                args.Arguments = arguments;
                args.Write(oprot_);
                oprot_.WriteMessageEnd();
                oprot_.Transport.Flush();
            }

            /// <summary>
            /// Reads RemoteUsersSync_result and returns the server's bool.
            /// </summary>
            public bool recv_RemoteUsersSync() {
                Thrift.Protocol.TMessage msg = iprot_.ReadMessageBegin();
                if (msg.Type == Thrift.Protocol.TMessageType.Exception) {
                    Thrift.TApplicationException x = Thrift.TApplicationException.Read(iprot_);
                    iprot_.ReadMessageEnd();
                    throw x;
                }
                YAPServiceAPI.RemoteUsersSync_result result = new YAPServiceAPI.RemoteUsersSync_result();
                result.Read(iprot_);
                iprot_.ReadMessageEnd();
                if (result.__isset.success) {
                    return result.Success;
                }
                if (result.__isset.ex) {
                    throw result.Ex;
                }
                throw new Thrift.TApplicationException(Thrift.TApplicationException.ExceptionType.MissingResult, "RemoteUsersSync failed: unknown result");
            }

            /// <summary>
            /// Sends a string and returns a string produced by the server. No signing happens in
            /// this client; the result is taken from the reply.
            /// </summary>
            public string SignPacket(int clientId, string inputData) {
                send_SignPacket(clientId, inputData);
                return recv_SignPacket();
            }

            /// <summary>
            /// inputData goes into the InputData field of SignPacket_args as given.
            /// </summary>
            public void send_SignPacket(int clientId, string inputData) {
                oprot_.WriteMessageBegin(new Thrift.Protocol.TMessage("SignPacket", Thrift.Protocol.TMessageType.Call, seqid_));
                SignPacket_args args = new SignPacket_args();
                args.ClientId = clientId;
                args.InputData = inputData;
                args.Write(oprot_);
                oprot_.WriteMessageEnd();
                oprot_.Transport.Flush();
            }

            /// <summary>
            /// The returned string is whatever Success held in the reply. A reply without Success
            /// and without Ex raises MissingResult rather than returning null.
            /// </summary>
            public string recv_SignPacket() {
                Thrift.Protocol.TMessage msg = iprot_.ReadMessageBegin();
                if (msg.Type == Thrift.Protocol.TMessageType.Exception) {
                    Thrift.TApplicationException x = Thrift.TApplicationException.Read(iprot_);
                    iprot_.ReadMessageEnd();
                    throw x;
                }
                YAPServiceAPI.SignPacket_result result = new YAPServiceAPI.SignPacket_result();
                result.Read(iprot_);
                iprot_.ReadMessageEnd();
                if (result.__isset.success) {
                    return result.Success;
                }
                if (result.__isset.ex) {
                    throw result.Ex;
                }
                throw new Thrift.TApplicationException(Thrift.TApplicationException.ExceptionType.MissingResult, "SignPacket failed: unknown result");
            }

            /// <summary>
            /// A string request with a string response. Both are passed through here without any
            /// parsing.
            /// </summary>
            public string GetDeviceContext(int clientId, string request) {
                send_GetDeviceContext(clientId, request);
                return recv_GetDeviceContext();
            }

            /// <summary>
            /// request is written as the Request field together with the client id.
            /// </summary>
            public void send_GetDeviceContext(int clientId, string request) {
                oprot_.WriteMessageBegin(new Thrift.Protocol.TMessage("GetDeviceContext", Thrift.Protocol.TMessageType.Call, seqid_));
                GetDeviceContext_args args = new GetDeviceContext_args();
                args.ClientId = clientId;
                args.Request = request;
                args.Write(oprot_);
                oprot_.WriteMessageEnd();
                oprot_.Transport.Flush();
            }

            /// <summary>
            /// Reads GetDeviceContext_result. The success flag, not the string's content, decides
            /// whether a value is returned.
            /// </summary>
            public string recv_GetDeviceContext() {
                Thrift.Protocol.TMessage msg = iprot_.ReadMessageBegin();
                if (msg.Type == Thrift.Protocol.TMessageType.Exception) {
                    Thrift.TApplicationException x = Thrift.TApplicationException.Read(iprot_);
                    iprot_.ReadMessageEnd();
                    throw x;
                }
                YAPServiceAPI.GetDeviceContext_result result = new YAPServiceAPI.GetDeviceContext_result();
                result.Read(iprot_);
                iprot_.ReadMessageEnd();
                if (result.__isset.success) {
                    return result.Success;
                }
                if (result.__isset.ex) {
                    throw result.Ex;
                }
                throw new Thrift.TApplicationException(Thrift.TApplicationException.ExceptionType.MissingResult, "GetDeviceContext failed: unknown result");
            }

            /// <summary>
            /// Sends a whole YAPLocalSetting struct and returns the server's bool. GetLocalSetting
            /// below reads a setting back by its string id.
            /// </summary>
            public bool SetLocalSetting(int clientId, YAPLocalSetting setting) {
                send_SetLocalSetting(clientId, setting);
                return recv_SetLocalSetting();
            }

            /// <summary>
            /// The setting struct is serialized as a nested field, so every field it carries is
            /// sent in this one call.
            /// </summary>
            public void send_SetLocalSetting(int clientId, YAPLocalSetting setting) {
                oprot_.WriteMessageBegin(new Thrift.Protocol.TMessage("SetLocalSetting", Thrift.Protocol.TMessageType.Call, seqid_));
                SetLocalSetting_args args = new SetLocalSetting_args();
                args.ClientId = clientId;
                args.Setting = setting;
                args.Write(oprot_);
                oprot_.WriteMessageEnd();
                oprot_.Transport.Flush();
            }

            /// <summary>
            /// Reads SetLocalSetting_result. A declared exception from the server is thrown here,
            /// not folded into a false result.
            /// </summary>
            public bool recv_SetLocalSetting() {
                Thrift.Protocol.TMessage msg = iprot_.ReadMessageBegin();
                if (msg.Type == Thrift.Protocol.TMessageType.Exception) {
                    Thrift.TApplicationException x = Thrift.TApplicationException.Read(iprot_);
                    iprot_.ReadMessageEnd();
                    throw x;
                }
                YAPServiceAPI.SetLocalSetting_result result = new YAPServiceAPI.SetLocalSetting_result();
                result.Read(iprot_);
                iprot_.ReadMessageEnd();
                if (result.__isset.success) {
                    return result.Success;
                }
                if (result.__isset.ex) {
                    throw result.Ex;
                }
                throw new Thrift.TApplicationException(Thrift.TApplicationException.ExceptionType.MissingResult, "SetLocalSetting failed: unknown result");
            }

            /// <summary>
            /// Looks up a setting by settingID and returns the YAPLocalSetting the server decodes
            /// into its reply.
            /// </summary>
            public YAPLocalSetting GetLocalSetting(int clientId, string settingID) {
                send_GetLocalSetting(clientId, settingID);
                return recv_GetLocalSetting();
            }

            /// <summary>
            /// Only the client id and the settingID string are sent; the setting's contents come
            /// back in the reply.
            /// </summary>
            public void send_GetLocalSetting(int clientId, string settingID) {
                oprot_.WriteMessageBegin(new Thrift.Protocol.TMessage("GetLocalSetting", Thrift.Protocol.TMessageType.Call, seqid_));
                GetLocalSetting_args args = new GetLocalSetting_args();
                args.ClientId = clientId;
                args.SettingID = settingID;
                args.Write(oprot_);
                oprot_.WriteMessageEnd();
                oprot_.Transport.Flush();
            }

            /// <summary>
            /// A reply with no Success field raises MissingResult, so an absent setting surfaces as
            /// an exception unless the server sends a value or its declared exception.
            /// </summary>
            public YAPLocalSetting recv_GetLocalSetting() {
                Thrift.Protocol.TMessage msg = iprot_.ReadMessageBegin();
                if (msg.Type == Thrift.Protocol.TMessageType.Exception) {
                    Thrift.TApplicationException x = Thrift.TApplicationException.Read(iprot_);
                    iprot_.ReadMessageEnd();
                    throw x;
                }
                YAPServiceAPI.GetLocalSetting_result result = new YAPServiceAPI.GetLocalSetting_result();
                result.Read(iprot_);
                iprot_.ReadMessageEnd();
                if (result.__isset.success) {
                    return result.Success;
                }
                if (result.__isset.ex) {
                    throw result.Ex;
                }
                throw new Thrift.TApplicationException(Thrift.TApplicationException.ExceptionType.MissingResult, "GetLocalSetting failed: unknown result");
            }

            /// <summary>
            /// Unlike most calls here, it sends no client id: just an encoded string and a
            /// PairingOperation value. It returns the server's string.
            /// </summary>
            public string AnonymousPairing(string encodedRat, PairingOperation operation) {
                send_AnonymousPairing(encodedRat, operation);
                return recv_AnonymousPairing();
            }

            /// <summary>
            /// The two fields are written in the args struct as EncodedRat and Operation.
            /// </summary>
            public void send_AnonymousPairing(string encodedRat, PairingOperation operation) {
                oprot_.WriteMessageBegin(new Thrift.Protocol.TMessage("AnonymousPairing", Thrift.Protocol.TMessageType.Call, seqid_));
                AnonymousPairing_args args = new AnonymousPairing_args();
                args.EncodedRat = encodedRat;
                args.Operation = operation;
                args.Write(oprot_);
                oprot_.WriteMessageEnd();
                oprot_.Transport.Flush();
            }

            /// <summary>
            /// Reads AnonymousPairing_result and returns the string from Success.
            /// </summary>
            public string recv_AnonymousPairing() {
                Thrift.Protocol.TMessage msg = iprot_.ReadMessageBegin();
                if (msg.Type == Thrift.Protocol.TMessageType.Exception) {
                    Thrift.TApplicationException x = Thrift.TApplicationException.Read(iprot_);
                    iprot_.ReadMessageEnd();
                    throw x;
                }
                YAPServiceAPI.AnonymousPairing_result result = new YAPServiceAPI.AnonymousPairing_result();
                result.Read(iprot_);
                iprot_.ReadMessageEnd();
                if (result.__isset.success) {
                    return result.Success;
                }
                if (result.__isset.ex) {
                    throw result.Ex;
                }
                throw new Thrift.TApplicationException(Thrift.TApplicationException.ExceptionType.MissingResult, "AnonymousPairing failed: unknown result");
            }

            /// <summary>
            /// Sends a client id and a path string. The returned string comes from the server's
            /// reply; this client does nothing with the path itself.
            /// </summary>
            public string SecureExecute(int clientId, string executablePath) {
                send_SecureExecute(clientId, executablePath);
                return recv_SecureExecute();
            }

            /// <summary>
            /// executablePath is written into the ExecutablePath field as given, with no checks in
            /// this method.
            /// </summary>
            public void send_SecureExecute(int clientId, string executablePath) {
                oprot_.WriteMessageBegin(new Thrift.Protocol.TMessage("SecureExecute", Thrift.Protocol.TMessageType.Call, seqid_));
                SecureExecute_args args = new SecureExecute_args();
                args.ClientId = clientId;
                args.ExecutablePath = executablePath;
                args.Write(oprot_);
                oprot_.WriteMessageEnd();
                oprot_.Transport.Flush();
            }

            /// <summary>
            /// Reads SecureExecute_result. A failure declared by the server arrives as result.Ex
            /// and is rethrown to the caller.
            /// </summary>
            public string recv_SecureExecute() {
                Thrift.Protocol.TMessage msg = iprot_.ReadMessageBegin();
                if (msg.Type == Thrift.Protocol.TMessageType.Exception) {
                    Thrift.TApplicationException x = Thrift.TApplicationException.Read(iprot_);
                    iprot_.ReadMessageEnd();
                    throw x;
                }
                YAPServiceAPI.SecureExecute_result result = new YAPServiceAPI.SecureExecute_result();
                result.Read(iprot_);
                iprot_.ReadMessageEnd();
                if (result.__isset.success) {
                    return result.Success;
                }
                if (result.__isset.ex) {
                    throw result.Ex;
                }
                throw new Thrift.TApplicationException(Thrift.TApplicationException.ExceptionType.MissingResult, "SecureExecute failed: unknown result");
            }

            /// <summary>
            /// Takes a single string and no client id, and returns the server's string.
            /// </summary>
            public string GetNewPairedDevices(string pairedDevices) {
                send_GetNewPairedDevices(pairedDevices);
                return recv_GetNewPairedDevices();
            }

            /// <summary>
            /// pairedDevices is the only field in GetNewPairedDevices_args.
            /// </summary>
            public void send_GetNewPairedDevices(string pairedDevices) {
                oprot_.WriteMessageBegin(new Thrift.Protocol.TMessage("GetNewPairedDevices", Thrift.Protocol.TMessageType.Call, seqid_));
                GetNewPairedDevices_args args = new GetNewPairedDevices_args();
                args.PairedDevices = pairedDevices;
                args.Write(oprot_);
                oprot_.WriteMessageEnd();
                oprot_.Transport.Flush();
            }

            /// <summary>
            /// Reads GetNewPairedDevices_result, with the same three-way outcome as the other recv_
            /// methods.
            /// </summary>
            public string recv_GetNewPairedDevices() {
                Thrift.Protocol.TMessage msg = iprot_.ReadMessageBegin();
                if (msg.Type == Thrift.Protocol.TMessageType.Exception) {
                    Thrift.TApplicationException x = Thrift.TApplicationException.Read(iprot_);
                    iprot_.ReadMessageEnd();
                    throw x;
                }
                YAPServiceAPI.GetNewPairedDevices_result result = new YAPServiceAPI.GetNewPairedDevices_result();
                result.Read(iprot_);
                iprot_.ReadMessageEnd();
                if (result.__isset.success) {
                    return result.Success;
                }
                if (result.__isset.ex) {
                    throw result.Ex;
                }
                throw new Thrift.TApplicationException(Thrift.TApplicationException.ExceptionType.MissingResult, "GetNewPairedDevices failed: unknown result");
            }

            /// <summary>
            /// Identified by registrationId rather than clientId. It sends six fields and returns a
            /// CAAuthResponse struct.
            /// </summary>
            public CAAuthResponse AddCADevice(int registrationId, string email, string proximityDevice, string ngClientId, string culture, string idToken) {
                send_AddCADevice(registrationId, email, proximityDevice, ngClientId, culture, idToken);
                return recv_AddCADevice();
            }

            /// <summary>
            /// Each of the six parameters maps onto an AddCADevice_args field with the same name,
            /// idToken included.
            /// </summary>
            public void send_AddCADevice(int registrationId, string email, string proximityDevice, string ngClientId, string culture, string idToken) {
                oprot_.WriteMessageBegin(new Thrift.Protocol.TMessage("AddCADevice", Thrift.Protocol.TMessageType.Call, seqid_));
                AddCADevice_args args = new AddCADevice_args();
                args.RegistrationId = registrationId;
                args.Email = email;
                args.ProximityDevice = proximityDevice;
                args.NgClientId = ngClientId;
                args.Culture = culture;
                args.IdToken = idToken;
                args.Write(oprot_);
                oprot_.WriteMessageEnd();
                oprot_.Transport.Flush();
            }

            /// <summary>
            /// Reads AddCADevice_result and returns the CAAuthResponse held in Success.
            /// </summary>
            public CAAuthResponse recv_AddCADevice() {
                Thrift.Protocol.TMessage msg = iprot_.ReadMessageBegin();
                if (msg.Type == Thrift.Protocol.TMessageType.Exception) {
                    Thrift.TApplicationException x = Thrift.TApplicationException.Read(iprot_);
                    iprot_.ReadMessageEnd();
                    throw x;
                }
                YAPServiceAPI.AddCADevice_result result = new YAPServiceAPI.AddCADevice_result();
                result.Read(iprot_);
                iprot_.ReadMessageEnd();
                if (result.__isset.success) {
                    return result.Success;
                }
                if (result.__isset.ex) {
                    throw result.Ex;
                }
                throw new Thrift.TApplicationException(Thrift.TApplicationException.ExceptionType.MissingResult, "AddCADevice failed: unknown result");
            }

            /// <summary>
            /// Like AddCADevice, it is keyed by registrationId and returns a CAAuthResponse. It
            /// sends four fields, without the proximity device and the id token.
            /// </summary>
            public CAAuthResponse AuthenticateWithCADevice(int registrationId, string email, string ngClientId, string culture) {
                send_AuthenticateWithCADevice(registrationId, email, ngClientId, culture);
                return recv_AuthenticateWithCADevice();
            }

            /// <summary>
            /// Writes the AuthenticateWithCADevice call and flushes it. The reply stays on iprot_
            /// until recv_AuthenticateWithCADevice reads it, so no other call may be sent in
            /// between.
            /// </summary>
            public void send_AuthenticateWithCADevice(int registrationId, string email, string ngClientId, string culture) {
                oprot_.WriteMessageBegin(new Thrift.Protocol.TMessage("AuthenticateWithCADevice", Thrift.Protocol.TMessageType.Call, seqid_));
                AuthenticateWithCADevice_args args = new AuthenticateWithCADevice_args();
                args.RegistrationId = registrationId;
                args.Email = email;
                args.NgClientId = ngClientId;
                args.Culture = culture;
                args.Write(oprot_);
                oprot_.WriteMessageEnd();
                oprot_.Transport.Flush();
            }

            #endregion
        }
    }
}
