/*
 * Session contract keyed by user name: sessions are added from UserInfo, client type and
 * AUTHENTICATION_CONTEXT, then read through an out parameter and updated.
 */
using ZenleRen.YAP.Service.RPC;
namespace ZenleRen.YAP.Service.Data
{
    public interface IAuthSessions
    {
        bool AddNewSession(UserInfo _user, YAPClientType _ct, AUTHENTICATION_CONTEXT _ctxt);
        bool GetSession(string _name, out sessionData _sd);
        bool UpdateSession(string _name, sessionData _sd);
        bool ClearSessions();
        bool IsValidContext(AUTHENTICATION_CONTEXT _ctxt);
        bool setActiveSession(string userName);
        string getActiveUserProfileId();
    }
}
