/*
 * Pairs a ResponseResult with one profile's UId, email and web template data.
 */
namespace ZenleRen.YAP.Service.Data
{
    class SessionSyncResponse {
        public ResponseResult ResponseResult { get; set; }
        public string ProfileUId { get; set; }
        public string Email { get; set; }
        public string WebTemplateData { get; set; }
    }
}
