using ZenleRen.YAP.Service.Common;
using ZenleRen.YAP.Service.ServiceCallbacks;
using System;
using ZenleRen.YAP.Service.RPC;
namespace ZenleRen.YAP.Service.ServiceCommands
{
    /// <summary>
    /// Base command class
    /// </summary>
    public abstract class AbstractCommand : ICommand
    {
        protected ICallback callback;
        private int clientId;
        /// <summary>
        /// A field rather than a method, so subclasses can replace how feedback is built.
        /// </summary>
        protected Func<ErrorSource, int, string, CallbackFeedback> CreateFeedback =
            (source, errorCode, message) => new CallbackFeedback {Source = source, Code = errorCode, Description = message};

        public abstract bool Execute();

        public int ClientId{ get { return clientId; } }

        internal AbstractCommand(ICallback callback, int clientid)
        {
            Assert.ThrowExceptionIfNull(callback, "callback", "AbstractCallback::AbstractCallback ERROR: callback cannot be null");

            this.callback = callback;
            this.clientId = clientid;
        }

        /// <summary>
        /// This constructor is used to end the camera capture without sending
        /// feedback to the client.
        /// </summary>
        /// <param name="clientid">The id to match with the id in the command that started the capture</param>
        internal AbstractCommand(int clientid) 
        {
            this.clientId = clientid;
        }

        /// <summary>
        /// Leaves both callback and client id unset; the client id stays 0.
        /// </summary>
        internal AbstractCommand() { }
    }
}
