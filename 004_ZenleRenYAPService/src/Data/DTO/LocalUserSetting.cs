namespace ZenleRen.YAP.Service.Data.DTO
{
    /// <summary>
    /// Local user setting data mapper
    /// </summary>
    public class LocalUserSetting
    {

        /// <summary>
        /// profile identifier in the RP DB
        /// </summary>
        public string id { get; set; }
        /// <summary>
        /// setting value
        /// </summary>
        public byte[] value { get; set; }
        /// <summary>
        /// setting profile identifier
        /// </summary>
        public byte[] profile_id { get; set; }
        /// <summary>
        /// setting display
        /// </summary>
        public byte[] display { get; set; }
        /// <summary>
        /// setting supported
        /// </summary>
        public byte[] supported { get; set; }
    }
}
