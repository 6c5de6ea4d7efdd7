/*
 * Carries a success flag, error code, error description and transaction ID for one response.
 */
namespace ZenleRen.YAP.Service.Data
{
    public class ResponseResult
    {
        public bool IsSuccess { get; set; }
        public string ErrorCode { get; set; }
        public string ErrorDescription { get; set; }
        public string TransactionId { get; set; }

    }
}
