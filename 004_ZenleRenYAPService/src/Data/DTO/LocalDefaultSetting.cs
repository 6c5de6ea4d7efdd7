namespace ZenleRen.YAP.Service.Data.DTO
{
    /// <summary>
    /// Local default setting data mapper
    /// </summary>
    public class LocalDefaultSetting
    {
        /// <summary>
        /// setting identifier
        /// </summary>
        public string id { get; set; }
        /// <summary>
        /// setting value
        /// </summary>
        public byte[] value { get; set; }
        /// <summary>
        /// setting available values
        /// </summary>
        public byte[] available_values { get; set; }
    }
}
