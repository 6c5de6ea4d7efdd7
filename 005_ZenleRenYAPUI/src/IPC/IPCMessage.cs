/*
 * Base IPC message carrying a Command string. KnownType lets a serializer accept an
 * IPCMessagePayload where an IPCMessage is declared.
 */
using System;
using System.Runtime.Serialization;

namespace ZenleRen.YAP.UI.IPC
{
    [DataContract()]
    [KnownType(typeof(IPCMessagePayload))]
    public class IPCMessage
    {
        #region properties
        private String command;

        [DataMember]
        public String Command
        {
            get { return command; }
            set { command = value; }
        }
        #endregion properties


    }

}
