/*
 * IPC message that adds a string-to-string Payload dictionary to Command. IPCServer deserializes
 * each incoming pipe message into this type, and IPCClient serializes it for sending.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZenleRen.YAP.UI.IPC
{
    [DataContract()]
    public class IPCMessagePayload : IPCMessage
    {
        public IPCMessagePayload()
            : base()
        {
        }

        /// <summary>
        /// Keeps the given dictionary reference as it is, and null is accepted.
        /// </summary>
        public IPCMessagePayload(Dictionary<string, string> payload)
            : base()
        {
            this.payload = payload;
        }

        private Dictionary<string, string> payload;

        [DataMember]
        public Dictionary<string, string> Payload
        {
            get => payload;
            set => payload = value;
        }
    }

}
