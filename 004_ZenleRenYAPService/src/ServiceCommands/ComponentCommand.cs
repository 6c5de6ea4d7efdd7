using ZenleRen.YAP.Service.Common;
using ZenleRen.YAP.Service.RPC;

namespace ZenleRen.YAP.Service.ServiceCommands
{
    /// <summary>
    /// Base class for commands that wrap calls to components (Data Vault)
    /// </summary>
    public abstract class ComponentCommand : AbstractCommand
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="innerCommand">The method called on the Component object.</param>
        /// <param name="jsonInput">The command input serialized in json.</param>
        public ComponentCommand(string innerCommand, string jsonInput)
        {
            // Both arguments are checked up front so subclasses can rely on non-empty InnerCommand
            // and JsonInput.
            Assert.ThrowExceptionIfEmptyString(innerCommand, "innerCommand", "Commad name cannot be null or empty");
            Assert.ThrowExceptionIfEmptyString(jsonInput, "jsonInput", "input cannot be null or empty");

            this.InnerCommand = innerCommand;
            this.JsonInput = jsonInput;
        }

        /// <summary>
        /// The method called on the Component object.
        /// </summary>
        protected string InnerCommand
        {
            get;
            private set;
        }

        /// <summary>
        /// The command input serialized in json.
        /// </summary>
        protected string JsonInput
        {
            get;
            private set;
        }

        /// <summary>
        /// The command result serialized in json.
        /// </summary>
        public string Result
        {
            get;
            protected set;
        }

        /// <summary>
        /// Set by subclasses after execution along with ErrorCode; their meaning is defined by the
        /// concrete command.
        /// </summary>
        public string ErrorDescription
        {
            get;
            protected set;
        }

        public int ErrorCode
        {
            get;
            protected set;
        }

    }

}// namespace
