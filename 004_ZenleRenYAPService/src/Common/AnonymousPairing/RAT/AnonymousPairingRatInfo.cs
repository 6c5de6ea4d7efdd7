/*
 * Declares the data-contract shapes of a token's header and payload for serialization. Each member
 * is serialized under its own field name, because no DataMember sets a Name.
 */
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Security.Cryptography;
using System.Runtime.Remoting.Metadata.W3cXsd2001;

using Newtonsoft.Json.Linq;
using Newtonsoft.Json;



namespace ZenleRen.YAP.Service.Common.AnonymousPairing.RAT
{
    [DataContract]
    internal class Header
    {
        [DataMember]
        internal string typ = string.Empty;
        [DataMember]
        internal string alg = string.Empty;
    }

    [DataContract]
    internal class Payload
    {
        /// <summary>
        /// When an object is constructed in code, its string members start empty and its arrays
        /// start null.
        /// </summary>
        [DataMember]
        internal string head = string.Empty;
        [DataMember]
        internal long expme;
        [DataMember]
        internal string nonce = string.Empty;
        [DataMember]
        internal string[] cap;
        [DataMember]
        internal string app = string.Empty;
        [DataMember]
        internal string[] tar;
    }
}
