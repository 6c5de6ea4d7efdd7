// Seeds install data the installer writes into the service's database (run by seed-windows-host.sh
// through Mono's csharp, against the built service): the default row of the match session time, the
// local setting the service's match job reads, so SetLocalSetting/GetLocalSetting have it.
using ZenleRen.YAP.Service.BaseObjects;
using ZenleRen.YAP.Service.Data;
using ZenleRen.YAP.Service.Data.DTO;
var dao = McBioDBService.GetDefaultDAO();
var encryptor = new DataEncryptor();
if (dao.GetLocalDefaultSettingInfoById("OS_LOGIN_T3_TOTAL_MATCH_SESSION_TIMEOUT").id == null)
    dao.CreateNewLocalDefaultSetting(new LocalDefaultSetting { id = "OS_LOGIN_T3_TOTAL_MATCH_SESSION_TIMEOUT", value = encryptor.Encrypt("3000"), available_values = encryptor.Encrypt("1000|30000") });
dao.CloseConnectionT();
