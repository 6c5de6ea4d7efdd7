/*
 * Marks a device as invalid (-1), software (0) or hardware (1).
 */
namespace BCAAdapter
{
    public enum DeviceType
    {
        INVALID_TYPE = -1,
        SW_TYPE = 0,
        HW_TYPE = 1,
        /// <summary>
        /// These aliases share values, so DEVICE_TYPE_AUTO equals HW_TYPE (1) and compares equal to
        /// it.
        /// </summary>
        DEVICE_TYPE_SOFTWARE = SW_TYPE,
        DEVICE_TYPE_AUTO = HW_TYPE
    };

    
}
