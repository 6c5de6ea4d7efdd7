using System;
using System.Linq;

namespace ZenleRen.YAP.UI.IPC
{
    /// <summary>
    /// This event will be triggered when message received from Agent.
    /// </summary>
    public delegate void ServerChannelEventHandler(object sender, String message);

    /// <summary>
    /// UI to listening for the Agent message.
    /// </summary>
    public interface ServerChannel
    {
        /// <summary>
        /// Raised for every message received from the Agent, carrying the raw string.
        /// </summary>
        event ServerChannelEventHandler IncomingMessageEvent;
        
        /// <summary>Listening for the Agent message.</summary>
        void Listen();

        /// <summary>Response back to the Agent.</summary>
        /// <param name="message">Result that UI want to send back to Agent.</param>
        void Response(String message);

        /// <summary>
        /// Ends listening; after this point no further IncomingMessageEvent is expected.
        /// </summary>
        void Close();
    }
}
