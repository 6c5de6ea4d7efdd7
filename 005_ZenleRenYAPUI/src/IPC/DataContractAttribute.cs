/*
 * Empty marker attribute; an unqualified [DataContract] in this namespace resolves to it.
 */
using System;

namespace ZenleRen.YAP.UI.IPC
{
    class DataContractAttribute : Attribute
    {
        public DataContractAttribute()
        {
        }
    }

}
