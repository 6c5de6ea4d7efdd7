/*
 * Holds an email and an opaque byte payload with an integer Id; the two-argument constructor sets
 * only Email and Data, leaving Id at zero.
 */
namespace ZenleRen.YAP.Service.Data
{
    public class PolicyInfo
    {
        private static ServiceLogger logger = new ServiceLogger();

        public int Id { get; set; }
        public string Email { get; set; }
        public byte[] Data { get; set; }

        public PolicyInfo()
        {
        }

        public PolicyInfo(string email, byte[] data)
        {
            this.Email = email;
            this.Data = data;
        }
    }
}
