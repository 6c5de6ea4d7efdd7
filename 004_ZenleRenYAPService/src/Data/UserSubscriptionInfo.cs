/*
 * Flat record of one subscription linked by ProfileUid, with SubKey and its type, package name and
 * ID, several integer IDs, a renew URL and culture code; only licQty is nullable, so an absent
 * quantity stays null rather than zero.
 */
namespace ZenleRen.YAP.Service.Data
{
    public class UserSubscriptionInfo
    {
        public int Id { get; set; }
        public int ProfileSubId { get; set; }
        public string SubKey { get; set; }
        public int SubKeyType { get; set; }
        public string ProfileUid { get; set; }
        public string pkgName { get; set; }
        public string exprDtUtc { get; set; }
        public int affId { get; set; }
        public int RpAppId { get; set; }
        public int pkgId { get; set; }
        public string RenewUrl { get; set; }
        public string CultureCode { get; set; }
        public int? licQty { get; set; }
        public int subSource { get; set; }
    }
}
