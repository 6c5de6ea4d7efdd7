/*
 * Selects the command for a raw JSON request. Under a static lock it creates one instance of each
 * of four sign-packet commands, then returns the first one whose isValidOperation accepts the
 * text, or null when none does.
 */
using System.Collections.Generic;

namespace ZenleRen.YAP.Service.ServiceCommands.SignPacket
{
    class SignPacketContext
    {
        private static readonly object _mGetCommand = new object();

        public static AbstractSignPacket GetSignPacketCommand(string jsonRequest)
        {
            lock (_mGetCommand)
            {
                AbstractSignPacket command = null;
                // Fresh instances are built on every call, so no command object is shared between
                // requests.
                HashSet<AbstractSignPacket> signPacketCommands = new HashSet<AbstractSignPacket>();

                signPacketCommands.Add(new EnrollRequest(jsonRequest));
                signPacketCommands.Add(new AuthorizeRequest(jsonRequest));
                signPacketCommands.Add(new SettingsRequest(jsonRequest));
                signPacketCommands.Add(new NoOTPRequest(jsonRequest));
                
                foreach (AbstractSignPacket signPacketCommand in signPacketCommands)
                {            
                    if (signPacketCommand.isValidOperation(jsonRequest))
                    {
                        command = signPacketCommand;
                        break;
                    }
                }

                return command;
            }
        }
    }
}
