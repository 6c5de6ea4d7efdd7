namespace ZenleRen.YAP.Service.Common.SignPacket
{
    public enum DeviceType
    {
        PC,
        Phone
    }

    /// <summary>
    /// Windows is 6, the platform id the device-id requests send for this machine.
    /// </summary>
    public enum DevicePlatformType
    {
        Android,
        Windows = 6
    }

    public enum DeviceState
    {
    }
}
