/*
 * Client end of the IPC link. Send serializes an IPCMessagePayload to JSON with the JSON helper
 * and passes the text to the channel given at construction, which must not be null.
 */
using System;

namespace ZenleRen.YAP.UI.IPC
{
    public class IPCClient
    {
        ClientChannel mChannel;

        public IPCClient(ClientChannel channel)
        {
            if (channel == null)
            {
                throw new ArgumentNullException("channel cannot be null");
            }

            this.mChannel = channel;
        }

        public void Send(IPCMessagePayload message)
        {
            string serializedMessage = JSON.Serializer<IPCMessagePayload>(message);
            this.mChannel.Send(serializedMessage);
        }
    }

}
