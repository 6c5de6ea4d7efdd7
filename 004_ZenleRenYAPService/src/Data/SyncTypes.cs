namespace ZenleRen.YAP.Service.Data
{
    public enum SyncTypes
    {
        OAuthTransId,
        DeviceId
    }

    /// <summary>
    /// None is value 0, so it is the default for an unset variable.
    /// </summary>
    public enum SubKeyTypes
    {
        None,
        EbizProvisionId
    }

    public enum DeviceTypes
    {
        PC
    }

    public enum DevicePlatform
    {
        Windows
    }
}
