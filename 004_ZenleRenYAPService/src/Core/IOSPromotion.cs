/*
 * Contract with one method that takes a user name and returns a bool.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.DirectoryServices.AccountManagement;

namespace ZenleRen.YAP.Service.Core
{
    public interface IOSPromotion
    {
        bool RemoteOSPromotion(String _userName);
    }
}
