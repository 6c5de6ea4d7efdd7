/*
 * Static checks that report whether a server list or a token array holds at least one element.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenleRen.YAP.Service.BaseObjects;


namespace ZenleRen.YAP.Service.Common
{
    class McBioCSPHelpers
    {
        internal static bool isValidServersList(List<CloudServer> servers) 
        {
            bool result = false;

            // Null and empty both give false; one or more entries give true, even when those
            // entries are null.
            if (servers != null && servers.Count() > 0)
            {
                result = true;
            }
            return result;
        }

        internal static bool isValidTokenList(Array tokens)
        {
            bool result = false;

            if (tokens != null && tokens.Length > 0)
            {
                result = true;
            }
            return result;
        }
    }
}
