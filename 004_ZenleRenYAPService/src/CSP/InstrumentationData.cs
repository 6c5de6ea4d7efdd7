namespace ZenleRen.YAP.Service.CSP
{
    /// <summary>
    /// This class corresponds to the data format understood by CSP. 
    /// TimeReceived will be filled by CSP server, hence we are not setting it here. 
    /// </summary>
    public class InstrumentationData
    {
        /// <summary>
        /// All timing values are ints, in the same unit as Duration.
        /// </summary>
        public int AverageTime { get; set; }
        public int CallCount { get; set; }
        public string Component { get; set; }
        public int Duration { get; set; }
        public int MaxTime { get; set; }
        public string MethodName { get; set; }
        public int MinTime { get; set; }
        public int Percent50Time { get; set; }
        public int Percent80Time { get; set; }
        public int Percent95Time { get; set; }
    }
}
