namespace ZenleRen.YAP.Service.Data
{
  
    /// <summary>
    /// Persisted and returned from RP user matric object.
    /// </summary>
    public class UserMatrixInfo
    {
        /// <summary>
        /// User id.
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// UMID
        /// </summary>
        public string UmId { get; set; }

        /// <summary>
        /// User Matrix Attribution properties.
        /// </summary>
        public string AttributionProperties { get; set; }
    }
}
