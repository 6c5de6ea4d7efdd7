namespace BCAAdapter
{
    /// <summary>
    /// Values are plain sequential integers after NONE, so PUBLIC is 1, HOME 2, ENTERPRISE 3 and
    /// GUEST 4; inserting a member shifts every later value.
    /// </summary>
    public enum LOCATION_GROUP
    {
        LOCATION_GROUP_INVALID = -1,

        /// no context if we are not connected to wifi                
        LOCATION_GROUP_NONE = 0,

        /// The AP is a small router which does not support many features
        LOCATION_GROUP_PUBLIC,

        /// the Ap is a medium sized router sports many features such as WEP/WPA
        LOCATION_GROUP_HOME,

        /// Enterprise class
        LOCATION_GROUP_ENTERPRISE,

        /// Wifi Network Guest Type
        LOCATION_GROUP_GUEST,
    }

    /// <summary>
    /// Mirrors ProximityAccuracy member for member; keep both enums' values identical so casts
    /// between them stay meaningful.
    /// </summary>
    public enum PROXIMITY_ACCURACY
    {
        PROXIMITY_NO_ACCURACY = 0,      /// No Accuracy meaning level estimation        
        PROXIMITY_ACCURACY_RSSI = 1,    /// Measurement is B&T RSSI level without any conversion to absolute number    
        PROXIMITY_ACCURACY_METER = 2,
        /// Measurement is in terms of proximity in meters - can be used with numeric units to tell the exact distance of 
        /// the device from the peer    
        PROXIMITY_ACCURACY_FEET = 3,
        /// Measurement is in terms of proximity in feet - can be used with numeric units to tell the exact distance of the 
        /// device from the peer    
        PROXIMITY_ACCURACY_LIMIT = 4,	/// < limit value    
    };
}
