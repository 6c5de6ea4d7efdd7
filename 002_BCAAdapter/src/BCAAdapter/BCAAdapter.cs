using System;
using System.Linq;
using System.Runtime.Serialization.Json;

namespace BCAAdapter
{
    /// <summary>
    /// Members after NONE count up implicitly: LOW is 1, MEDIUM 2, HIGH 3, matching the
    /// AUTH_REQUIRED_AT_* values of AUTH_STATE.
    /// </summary>
    public enum AUTH_CONFIDENCE_LEVEL
    {
        AUTH_CONFIDENCE_LEVEL_INVALID = -1,	/// < error value    
        AUTH_CONFIDENCE_LEVEL_NONE = 0,		/// < isPrimaryAuthenticated but no secondary authentication    
        AUTH_CONFIDENCE_LEVEL_LOW, 			/// < Low level of confidence (less than 1% false acceptance rate)    
        AUTH_CONFIDENCE_LEVEL_MEDIUM, 		/// < Medium level of confidence (less than 0.1% false acceptance rate)    
        AUTH_CONFIDENCE_LEVEL_HIGH			/// < High level of confidence (default) (less than 0.01% false acceptance rate)    
    };

    /// <summary>
    /// Valid token versions lie in the closed range MIN..MAX, 1 to 31; zero is reserved.
    /// </summary>
    public enum TOKEN_VERSION
    {
        TOKEN_VERSION_RESERVED = 0x00,
        TOKEN_VERSION_MIN = 0x01,	/// < min value of the token    
        TOKEN_VERSION_MAX = 0x1F,	/// < Max value of the token    
    };

    /// <summary>
    /// Policy numbers occupy the low 16 bits; END equals 0x10000, which is also the WiFi policy
    /// group value used in BCA_POLICY_GROUP.
    /// </summary>
    public enum WIFI_CONTEXT_POLICY
    {
        WIFI_CONTEXT_POLICY_NETWORK = 0x1,
        WIFI_CONTEXT_POLICY_LOCATION = 0x2,
        WIFI_CONTEXT_POLICY_END = 0x00010000,	/// < End of Wifi Context Policy    
    };

    //BLUETOOTH CONTEXT POLIOCY    
    public enum BTH_CONTEXT_POLICY
    {
        BTH_CONTEXT_POLICY_DEVICE = 0x1,
        BTH_CONTEXT_POLICY_END = 0x00010000,
        /// < End of Bluetooth Context Policy        
    };

    public enum BLE_CONTEXT_POLICY
    {
        BLE_CONTEXT_POLICY_DEVICE = 0x1,
        BLE_CONTEXT_POLICY_END = 0x00010000,	/// < End of Bluetooth LE Context Policy    
    };

    public enum PERIPHERAL_CONTEXT_POLICY
    {
        PERIPHERAL_CONTEXT_POLICY_DEVICE = 0x1,
        PERIPHERAL_CONTEXT_POLICY_END = 0x00010000,	/// < End of peripheral Context Policy    
    };

    public enum DeviceIdType
    {
        DEVID_TOTP = 1,
        DEVID_SIGNED_CHALLENGE = 2,
        DIT_WITHOUT_CHALLENGE = DEVID_TOTP,
        DIT_WITH_CHALLENGE = DEVID_SIGNED_CHALLENGE,
    };

    public enum PeripheralMediaType
    {
        PERIPHERAL_MEDIA_TYPE_INVALID = -1,
        PERIPHERAL_MEDIA_TYPE_UNKNOWN = 0,
        PERIPHERAL_MEDIA_TYPE_BLUETOOTH = 1,
        PERIPHERAL_MEDIA_TYPE_BLUETOOTH_LE = 2,
        PERIPHERAL_MEDIA_TYPE_NFC = 3,
        PERIPHERAL_MEDIA_TYPE_IR = 4,
    };

    public enum PeripheralDeviceType
    {
        PERIPHERAL_DEVICE_TYPE_INVALID = -1,
        PERIPHERAL_DEVICE_TYPE_UNKNOWN = 0,
        PERIPHERAL_DEVICE_TYPE_PHONE = 1,
        PERIPHERAL_DEVICE_TYPE_WEARABLE = 2,
        PERIPHERAL_DEVICE_TYPE_WATCH = 3
    };

    public enum PeripheralFunctionType
    {
        /// If we cannot find out what function the device has    
        PERIPHERAL_FUNCTION_TYPE_INVALID = -1,
        PERIPHERAL_FUNCTION_TYPE_UNKNOWN = 0,
        PERIPHERAL_FUNCTION_TYPE_OFFSHELF = 1,
        /*! Secure type of peripheral  */
        PERIPHERAL_FUNCTION_TYPE_SECURE = 2,
    };

    public enum PeripheralRadioState
    {
        PERIPHERAL_RADIO_NOT_AVAILABLE = 0,
        PERIPHERAL_RADIO_AVAILABLE = 1,
    };

    public enum WiFiInterfaceState
    {
        WIFI_INTERFACE_NOT_AVAILABLE = 0,
        WIFI_INTERFACE_AVAILABLE = 1,
    };

    public enum RANGE_THRESHOLD_VALUE
    {
        RANGE_THRESHOLD_VALUE_INVALID = -1
    };

    /// <summary>
    /// Values 1 to 3 line up with AUTH_CONFIDENCE_LEVEL LOW, MEDIUM and HIGH.
    /// </summary>
    public enum AUTH_STATE
    {
        AUTH_STATE_INVALID = -1, 					/// < error or invalid value    
        AUTH_NOT_REQUIRED = 0x0, 					/// < no authentication will be requried and even no lancuhing of PandT.    
        AUTH_REQUIRED_AT_LOW_CONFIDENCE = 0x01,		/// < authentication required for low confidence ( less than 1% false acceptance rate)    
        AUTH_REQUIRED_AT_MEDIUM_CONFIDENCE = 0x02, 	/// < authentication required for medium confidence ( less than 0.1% false acceptance rate)    
        AUTH_REQUIRED_AT_HIGH_CONFIDENCE = 0x03, 	/// < authentication required for high(default) confidence ( less than 0.01% false acceptance rate)    
        AUTH_NOT_ALLOWED = 0x4, 					/// < no authentication allowed.    
        AUTH_STATE_MED_LOW_CONFIDENCE = 0x5,
        AUTH_STATE_MED_HIGH_CONFIDENCE = 0x6,
        AUTH_STATE_HIGH_CONFIDENCE = 0x7,
        AUTHENTICATION_INVALID = AUTH_STATE_INVALID,
    };

    //TRUST VALUES
    public enum SECURITY_LEVEL
    {
        SECURITY_LEVEL_INVALID = -1,	/// error value                                     
        SECURITY_LEVEL_NONE = 0,		/// no lockedness of Intel PTT                        
        SECURITY_LEVEL_LOW = 1,			/// isPrimaryAuthenticated and isSoleFactor            
        SECURITY_LEVEL_MEDIUM = 2,		/// isPrimaryAuthenticated and isnotSoleFactor                      
        SECURITY_LEVEL_HIGH = 3,		/// no isPrimaryAuthenticated or presence re-verification required    
        SECURITY_LEVEL_ABORT = 4,			/// inconsistent context                            
        SECURITY_LEVEL_LIMIT = 5,        /// <max limit               
    };

    public enum TRUST_ON_VALID_POLICY
    {
        TRUST_LEVEL_ON_VALID_POLICY_INVALID = -1,
        TRUST_LEVEL_ON_VALID_POLICY_IGNORE = 0,
        TRUST_LEVEL_ON_VALID_POLICY_LOW = 1,
        /// <summary>
        /// DEFAULT is an alias of LOW, both 1; converting 1 to a name may yield either.
        /// </summary>
        TRUST_LEVEL_ON_VALID_POLICY_DEFAULT = 1,
        TRUST_LEVEL_ON_VALID_POLICY_MEDIUM = 2,
        TRUST_LEVEL_ON_VALID_POLICY_HIGH = 3,
        TRUST_LEVEL_ON_VALID_POLICY_LIMIT = 4,
    };

    public enum TRUST_ON_INVALID_POLICY
    {
        TRUST_LEVEL_ON_INVALID_POLICY_INVALID = -1,
        TRUST_LEVEL_ON_INVALID_POLICY_IGNORE = 0,
        /// <summary>
        /// DEFAULT aliases IGNORE at 0, so an unset value means ignore.
        /// </summary>
        TRUST_LEVEL_ON_INVALID_POLICY_DEFAULT = 0,
        TRUST_LEVEL_ON_INVALID_POLICY_ABORT = 1,
        TRUST_LEVEL_ON_INVALID_POLICY_LIMIT = 2,
    };

    //EXPIRATION POLICY
    public enum AUTH_EXPIRATION_POLICY
    {
        AUTH_EXPIRATION_POLICY_TIME = 0x1,
        AUTH_EXPIRATION_POLICY_END = 0x00010000,	/// < End of Expiration Policy    
    };

    //POLICY STUFF
    public enum BCA_POLICY_ACTION_REQUIRED
    {
        BCA_POLICY_ACTION_REQUIRED_NONE = 0
    }

    public enum PolicyEngineErrorType
    {
        POLICY_ENGINE_ERROR_TYPE_INVALID = -1,
        POLICY_ENGINE_ERROR_TYPE_GENERIC = 1,
        POLICY_ENGINE_ERROR_TYPE_NONE = 0
    };

    /// <summary>
    /// Values are distinct bits and may be combined; DEFAULT (0) means no flag is set.
    /// </summary>
    [Flags]
    public enum BCAInitFlags
    {
        BCAFLAGS_DEFAULT = 0,
        BCAFLAGS_USED_IN_APP_CONTEXT = 1,
        BCAFLAGS_HOST_MANAGES_POWEREVENT = 2,
        BCAFLAGS_RUN_IN_HOST_CONTEXT_NO_RPC = 4,
        BCAFLAGS_RUN_IN_HOST_CONTEXT_WITH_RPC = 8,
    };

    /// <summary>
    /// Field order and names are part of the data shape; proximity is documented as 0 to 3.
    /// </summary>
    public class PeripheralDeviceStatus
    {
        /// Pairing ( Binding ) state of the peripheral device with the central    
        public bool isPaired;

        /// < device is connected and available (true) or is not (false)    
        public bool isConnected;

        /// < Indicates it comes into peer range (true) or goes out of peer range (false)    
        public bool isInRange;

        /// < Indicates peripheral device that should be used in association with an explicit authentication.    
        public bool isUserPresence;

        /// < if device re-pairing should be forced, this field will be true for a paired device. This indicates    
        /// that user needs to re-pair the peripheral device as the peripheral is in associated with a paired state    
        /// with other central context.    
        public bool isRePaired;

        /// < Proximity accuracy as defined in pabe_factor.h. Central device should update this value when it detects    
        /// proximity change and give the calculated proximity of its social circle peripheral devices to the BCA.    
        /// More condition for central to update for updating this value will be defined later.    
        public ProximityAccuracy proximity_accuracy;

        /// < Proximity as defined in pabe_factor.h ( 0 - 3 ).    
        public int proximity;
    };
    /// <summary>
    /// Kept in step with PROXIMITY_ACCURACY; LIMIT marks one past the last valid value.
    /// </summary>
    public enum ProximityAccuracy
    {
        PROXIMITY_NO_ACCURACY = 0, /// No Accuracy meaning level estimation    
        PROXIMITY_ACCURACY_RSSI = 1, /// Measurement is B&T RSSI level without any conversion to absolute number   
        PROXIMITY_ACCURACY_METER = 2,/// Measurement is in terms of proximity in meters - can be used with numeric units to tell the exact distance of  
        PROXIMITY_ACCURACY_FEET = 3, /// Measurement is in terms of proximity in feet - can be used with numeric units to tell the exact distance of the device from the peer   
        PROXIMITY_ACCURACY_LIMIT = 4, /// < limit value    
    };

    public enum WifiAuthenticationAlgorithm
    {
        Unknown=0,
        Open=1,
        WEP = 2,
        WPA = 3,
        PSK = 4,
        WPA2 = 5,
        WPA2PSK = 6,
    }

    /// <summary>
    /// Requests 0x1 to 0xe are sequential; 0xf is reserved.
    /// </summary>
    public enum USER_INTERACTION_REQUEST_TYPE
    {
        USER_INTERACTION_REQ_INVALID = -1,	/// < invalid    
        USER_INTERACTION_REQ_NONE = 0,		/// < no interaction    
        USER_INTERACTION_REQ_FOLLOW_UI = 0x1,		/// < follow ui    
        USER_INTERACTION_REQ_PRESS_OK_BUTTON = 0x2, 	/// < press OK button    
        USER_INTERACTION_REQ_TYPE_PIN = 0x3, 		/// < Type a pin (device with physical pad).     
        USER_INTERACTION_REQ_SWIPE_FINGER = 0x4, 	/// < Swipe a finger on sensor.    
        USER_INTERACTION_REQ_TOUCH_FINGER = 0x5,		/// < Put a finger on sensor.    
        USER_INTERACTION_REQ_TOUCH_FOR_ECG = 0x6, 	/// < Hold touch part of device while ecg is measured     
        USER_INTERACTION_REQ_SPEAK = 0x7, 			/// < Speak    
        USER_INTERACTION_REQ_PROXIMITY = 0x8, 		/// < Device should be near to the user.    
        USER_INTERACTION_REQ_BUMP = 0x9, 			/// < Bump device to confirm operation    
        USER_INTERACTION_REQ_SHAKE = 0xa, 			/// < Shake device to confirm operation    
        USER_INTERACTION_REQ_CONFIRM_LED_PATTERN = 0xb,	/// < User interaction is complete through LED Pattern    
        USER_INTERACTION_REQ_CONFIRM_LED_BLINK = 0xc, 	/// < User interaction is complete through LED Blink    
        USER_INTERACTION_REQ_CONFIRM_VIBRATION = 0xd,	/// < User interaction is complete through device vribaton    
        USER_INTERACTION_REQ_CONFIRM_PIN = 0xe,			/// < Type a PIN to confirm.    
        USER_INTERACTION_REQ_RFU = 0xf,

        /// <summary>
        /// Sits far above the sequential 0x0..0xf range, so range checks on the low values do not
        /// cover it.
        /// </summary>
        USER_INTERACTION_REQ_CONFIRM_SAS = 0x8000, 	/// < SAS based user verification    
    };

    public enum PERIPHERAL_UPDATE_TYPE
    {
        PERIPHERAL_UPDATE_TYPE_INVALID = -1,
        PERIPHERAL_UPDATE_TYPE_NONE = 0,
        /// < Used for updating peripheral connectivity     
        PERIPHERAL_UPDATE_TYPE_USER_INTERACTION_REQ = 1
    };

    /// Issuer Type    
    public enum TOKEN_ISSUER_TYPE
    {
        TOKEN_ISSUER_TYPE_ANY = 0, 		/// < Any issuer type                
        TOKEN_ISSUER_TYPE_PERIPHERAL,	/// < PAT is external to the central device.    
        TOKEN_ISSUER_TYPE_CENTRAL,		/// < PAT is used internal to the central device.    
    };

    /// <summary>
    /// Each group sits in the upper 16 bits; WiFi borrows WIFI_CONTEXT_POLICY_END, giving
    /// 0x00010000, and later groups step by 0x10000.
    /// </summary>
    public enum BCA_POLICY_GROUP
    {
        /// Wifi context    
        BCA_POLICY_GROUP_WIFI_CONTEXT = (int)WIFI_CONTEXT_POLICY.WIFI_CONTEXT_POLICY_END,
        /// Bluetooth context    
        BCA_POLICY_GROUP_BTH_CONTEXT = 0x00020000,
        /// Bluetooth LE context    
        BCA_POLICY_GROUP_BLE_CONTEXT = 0x00030000,
        /// Authentication validity expiraion    
        BCA_POLICY_GROUP_AUTH_EXPIRATION = 0x00040000,
        /// <summary>
        /// Unlike the other groups this one has the low bit set, so OR-ing it with
        /// PERIPHERAL_CONTEXT_POLICY_DEVICE (0x1) leaves it unchanged at 0x00050001.
        /// </summary>
        BCA_POLICY_GROUP_PERIPHERAL_CONTEXT = 0x00050001,
        /// <summary>
        /// END is zero, so it cannot be told apart from an unset group value.
        /// </summary>
        BCA_POLICY_GROUP_END = 0x00000000,	/// Ending    
    };

    /// POLICY TYPES    
    public enum BCA_POLICY_TYPE_ENUM : uint
    {
        /// <summary>
        /// All bits set selects every policy type; POLICY_INVALID is zero.
        /// </summary>
        POLICY_ALL = 0xffffffff,
        POLICY_INVALID = 0x00000000, 	/// < invalid policy type    
        /// < WiFi network Context     
        POLICY_WIFI_CONTEXT_NETWORK = (uint)BCA_POLICY_GROUP.BCA_POLICY_GROUP_WIFI_CONTEXT | (uint)WIFI_CONTEXT_POLICY.WIFI_CONTEXT_POLICY_NETWORK,	
        ///< WiFi Location context      
        POLICY_WIFI_CONTEXT_LOCATION = (uint)BCA_POLICY_GROUP.BCA_POLICY_GROUP_WIFI_CONTEXT | (uint) WIFI_CONTEXT_POLICY.WIFI_CONTEXT_POLICY_LOCATION,
        /// < Bluetooth Device Context     
        POLICY_BTH_CONTEXT_DEVICE = (uint)BCA_POLICY_GROUP.BCA_POLICY_GROUP_BTH_CONTEXT | (uint) BTH_CONTEXT_POLICY.BTH_CONTEXT_POLICY_DEVICE,
        ///< Bluetooth LE Device Context     
        POLICY_BLE_CONTEXT_DEVICE = (uint)BCA_POLICY_GROUP.BCA_POLICY_GROUP_BLE_CONTEXT | (uint) BLE_CONTEXT_POLICY.BLE_CONTEXT_POLICY_DEVICE,				
        ///< Validity Period Policy    
        POLICY_AUTH_EXPIRATION_TIME = (uint)BCA_POLICY_GROUP.BCA_POLICY_GROUP_AUTH_EXPIRATION | (uint) AUTH_EXPIRATION_POLICY.AUTH_EXPIRATION_POLICY_TIME,
        /// < PERIPHERAL Device Context    
        POLICY_PERIPHERAL_CONTEXT_DEVICE = (uint)BCA_POLICY_GROUP.BCA_POLICY_GROUP_PERIPHERAL_CONTEXT | (uint) PERIPHERAL_CONTEXT_POLICY.PERIPHERAL_CONTEXT_POLICY_DEVICE,	   
        BCA_POLICY_PERIPHERAL_CONTEXT_DEVICE = POLICY_PERIPHERAL_CONTEXT_DEVICE,
    };

    public enum BCA_POLICY_EXPIRY_TIME
    {
        BCA_POLICY_EXPIRY_TIME_NONE = 0
    }

    /// <summary>
    /// Bit flags that combine; ACTION_REQUIRED is the top bit 0x80000000, which is why the
    /// underlying type is uint.
    /// </summary>
    public enum BCA_POLICY_STATE : uint
    {
        BCA_POLICY_STATE_NONE = 0x00000000,
        /// No policy state                                                            
        BCA_POLICY_STATE_NOT_VERIFIED = 0x00000001,
        /// The Peripheral is not verified through more modalities                    
        BCA_POLICY_STATE_EXPIRED = 0x00000002,
        /// Peripheral validity expired                                                
        BCA_POLICY_STATE_DEVICE_UNPAIRED = 0x00000004,
        /// The peer is not paired                                                    
        BCA_POLICY_STATE_DEVICE_OUTRANGE = 0x00000008,
        /// The device is not within the espected range of the user                    
        BCA_POLICY_STATE_VERIFIED_WITH_LOW_CONFIDENCE = 0x0000010,
        /// The Peripheral is verified with low confidence                            
        BCA_POLICY_STATE_VERIFIED_WITH_MED_CONFIDENCE = 0x00000020,
        /// The Peripheral is verified with medium confidence                            
        BCA_POLICY_STATE_VERIFIED_WITH_HIGH_CONFIDENCE = 0x00000040,
        /// High confidence of the device                                                            
        BCA_POLICY_STATE_DEVICE_LIKELY_WITH_PERSON = 0x00000080,
        /// The device is likely with the user                    
        BCA_POLICY_STATE_DEVICE_NOT_REGISTERED = 0x00000100,
        /// The device is not registered                                                
        BCA_POLICY_STATE_SATISFIED = 0x00000200,
        BCA_POLICY_STATE_ACTION_REQUIRED = 0x80000000,
        /// Action required This flag should be applied along with other policy state.     
    };
}
