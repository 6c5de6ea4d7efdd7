using System;
using BCAAdapter;
using ZenleRen.YAP.Service.Common;

namespace ZenleRen.YAP.Service.ServiceCommands
{
    /// <summary>
    /// Runs one data vault function of the engine; its JSON answer is the Result.
    /// </summary>
    internal class DataVaultCommand : ComponentCommand
    {
        private static ServiceLogger logger = new ServiceLogger();

        public DataVaultCommand(string innerCommand, string jsonInput) : base(innerCommand, jsonInput)
        {
        }

        /// <summary>
        /// On failure ErrorCode is the engine's code, or -1 when the failure is not the engine's.
        /// </summary>
        public override bool Execute()
        {
            try
            {
                Result = McBioBCAService.GetInstance().InvokeDataVaultCommand(InnerCommand, JsonInput);
                return true;
            }
            catch (PabeWrapperException ex)
            {
                ErrorCode = (int)ex.GetError();
                ErrorDescription = ex.Message;
            }
            catch (Exception ex)
            {
                ErrorCode = -1;
                ErrorDescription = ex.Message;
            }
            logger.Error("DataVaultCommand::Execute " + InnerCommand + " ERROR: " + ErrorCode + " " + ErrorDescription);
            return false;
        }
    }
}
