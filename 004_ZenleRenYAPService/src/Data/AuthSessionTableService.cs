/*
 * Lazily creates an AuthSessionTable on the first getAuthSessionsTable call and returns that
 * stored instance on later calls.
 */
namespace ZenleRen.YAP.Service.Data
{
     public static class AuthSessionTableService
    {
        private static IAuthSessions authSessions = null;
        public static  IAuthSessions getAuthSessionsTable()
        {
            if (authSessions == null)
            {
                authSessions = new AuthSessionTable();
            }
            return authSessions;
        }
    }
}
