/*
 * Serves the TrueKeyService RPC interface: clients register, then call InvokeSync with a component
 * type, function name and JSON input. ExecuteCommand checks that the client id is registered, maps
 * the RPC component type to a command type, builds a command through ComponentCommandFactory and
 * runs it with a new Runner, returning the command's Result JSON. Each public call goes through
 * Invoke, which turns any exception into a ServiceException whose Code comes from the exception's
 * ErrorCode data entry.
 */
using ZenleRen.YAP.Service.Common;
using ZenleRen.YAP.Service.RPC2;
using ZenleRen.YAP.Service.ServiceCommands;
using System;
using System.Dynamic;
using System.Runtime.CompilerServices;
namespace ZenleRen.YAP.Service.Core
{
    public partial class YapServiceHandler : RPC2.TrueKeyService.Iface
    {
        private static ServiceLogger logger_ = new ServiceLogger();

        /// <summary>
        /// Key under which ExecuteCommand stores a failed command's error code in Exception.Data,
        /// and which Invoke reads back.
        /// </summary>
        private static string ERROR_CODE_TAG = "ErrorCode";

        public int Register(YAPClient client)
        {
            logger_.Trace("Register Client : type " + client.Type + ", name " + client.ClientName);
            return this.Invoke<int>(() => ClientRegister.Register<YAPClient>(client, true));
        }


        public void Unregister(int clientId)
        {
            // The bool result is discarded; only a thrown exception reaches the caller, as a
            // ServiceException.
            this.Invoke<bool>(() => ClientRegister.Unregister(clientId));
        }

        private static Func<ComponentCommand, bool> cp;

        public string InvokeSync(int clientId, YAPComponentType componentType, string funcName, string jsonIn)
        {
            return ExecuteCommand(clientId, componentType, funcName, jsonIn,

                            cmd =>
                            {
                                // A new Runner is built for every call; Sync reports success as a
                                // bool, and ExecuteCommand then reads Result or the error fields
                                // from the command.
                                var runner = new Runner();
                                return runner.Sync(cmd);
                            });
        }

        private void VerifyClient(int clientId)
        {
            if (!ClientRegister.Exist(clientId))
            {
                throw new Exception("Client not yet registered.");
            }
        }

        private string ExecuteCommand(int clientId, YAPComponentType componentType, string funcName, String jsonIn, Func<ComponentCommand, bool> execute)
        {
            logger_.Trace("ExecuteCommand : componentType " + componentType + ", funcName " + funcName + ", input length " + (jsonIn == null ? 0 : jsonIn.Length));
            return this.Invoke<String>(() =>
            {
                // Runs inside the Invoke lambda, so an unknown client id reaches the caller as a
                // ServiceException with Code -1, because that exception carries no ErrorCode
                // entry.
                VerifyClient(clientId);

                ComponentCommand cmd = CreateCommand(componentType, funcName, jsonIn);

                // On false, the command's ErrorCode is attached to the thrown exception, e.g. an
                // int code 12 ends up as ServiceException Code 12.
                if (execute(cmd))
                {
                    string jsonOut = cmd.Result;
                    logger_.Trace("ExecuteCommand : return value length " + (jsonOut == null ? 0 : jsonOut.Length));
                    return jsonOut;
                }
                else
                    throw new Exception(string.Format("Error occured executing {0} for {1}. Details: {2}", funcName, componentType.ToString(), cmd.ErrorDescription))
                    { Data = { { ERROR_CODE_TAG, cmd.ErrorCode } } };
            });
        }

        // for testing this function being assigned as 'protected internal'. alternate method is to refactor into a separate class inherit from this class.
        protected internal virtual ComponentCommand CreateCommand(YAPComponentType componentType, string funcName, string jsonIn)
        {
            ZenleRen.YAP.Service.ServiceCommands.ComponentType commandType = ToCommandComponentType(componentType);
            ComponentCommand cmd = ComponentCommandFactory.CreateCommand(commandType, funcName, jsonIn);
            return cmd;
        }

        private R Invoke<R>(Func<R> func)
        {
            try
            {
                return func();
            }
            catch (Exception e)
            {
                // Only a boxed int under ERROR_CODE_TAG is used; a missing entry or a value of any
                // other type gives -1.
                int errorCode = e.Data.Contains(ERROR_CODE_TAG) && e.Data[ERROR_CODE_TAG] is int ? (int)e.Data[ERROR_CODE_TAG] : -1;

                logger_.Error("YapServiceHandler.Invoke: desc=" + e.ToString() + ", code= " + errorCode);

                // The full exception is logged, but only its Message travels to the RPC caller.
                throw new ServiceException() { Description = e.Message, Code = errorCode };
            }
        }

        private static ServiceCommands.ComponentType ToCommandComponentType(YAPComponentType componentType)
        {
            // Only the three listed types map; any other value throws, which inside ExecuteCommand
            // ends as a ServiceException with Code -1.
            switch (componentType)
            {
                case YAPComponentType.YAP_DATAVAULT:
                    return ComponentType.DataVault;
                case YAPComponentType.YAP_FACEPROVIDER:
                    return ComponentType.FaceProvider;
                case YAPComponentType.YAP_WEB_PLUGIN:
                    return ComponentType.WebPlugin;
                default:
                    throw new Exception("ToCommandComponentType : Unsupported component type " + componentType);
            }
        }
    }
}
