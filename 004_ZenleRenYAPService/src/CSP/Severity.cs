namespace ZenleRen.YAP.Service.CSP
{
    /// <summary>
    /// Same values as RPC.LogDataSeverity, which is cast to it.
    /// </summary>
    public enum Severity
    {
        Exception = 0,
        Error,
        Warning,
        Information,
        Verbose
    }
}
