/*
 * Hands out one shared data-access object, created lazily under a lock so that concurrent first
 * callers get the same instance.
 */
using ZenleRen.YAP.Service.Data;

namespace ZenleRen.YAP.Service.BaseObjects
{
    public static class McBioDBService
    {
        private static IMcBioDAO dao = null;

        private static readonly object _locker = new object();
        /// <summary>
        /// dbFileName only matters on the first call, and an empty name uses the parameterless
        /// constructor. Later calls ignore the argument and return the existing object.
        /// </summary>
        public static IMcBioDAO GetDefaultDAO(string dbFileName = "")
        {
            lock (_locker)
            {
                if (dao == null)
                {
                    if (string.IsNullOrEmpty(dbFileName) == true)
                    {
                        dao = new McBioSQLite();
                    }
                    else
                    {
                        dao = new McBioSQLite(dbFileName);
                    }
                }
            }


            return dao;
        }
    }
}
