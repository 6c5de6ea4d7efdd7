/*
 * Wraps another command and runs it only when that command's client id is registered in
 * ClientRegister; otherwise it logs an error and returns false.
 */
using ZenleRen.YAP.Service.BaseObjects;
using ZenleRen.YAP.Service.Common;
using ZenleRen.YAP.Service.RPC;

namespace ZenleRen.YAP.Service.ServiceCommands
{
    //class CheckedCommand wich owns AbstractCommand
    internal class CheckedCommand : AbstractCommand
    {
        private static ServiceLogger _logger = new ServiceLogger();
        //define a command reference for the next command
        private AbstractCommand refAbstractCommand;

        public static bool ClientIdExist(int ClientId)
        {
            return ClientRegister.Exist(ClientId);
        }

        public CheckedCommand(AbstractCommand _abstractCommand)
        {
            refAbstractCommand = _abstractCommand;
        }

        public override bool Execute()
        {
            bool updated = false;

            // Registration is checked at Execute time, not at construction, so a client removed in
            // between causes the wrapped command to be skipped.
            if (ClientIdExist(refAbstractCommand.ClientId))
            {
                updated = refAbstractCommand.Execute();
            }
            else
            {
                _logger.Error("Error: clientId " + refAbstractCommand.ClientId + "is not present in the clients list");
            }

            return updated;
        }

        // Returns the pointer of the current refCommand
        public AbstractCommand GetRefAbstractCommand()
        {
            // Gives access to the wrapped command, whose results live on it rather than on this
            // wrapper.
            return refAbstractCommand;
        }
    }
}
