namespace BCAAdapter
{
    /// <summary>
    /// NONE at zero is the invalid factor; identifiers 1 to 12 are fixed numbers and must not be
    /// renumbered.
    /// </summary>
    public enum FACTOR_ID_UAS
    {
        FACTOR_ID_UAS_NONE = 0,         /// < Invalid Value    
        FACTOR_ID_UAS_PIN = 1,          /// < Pin    
        FACTOR_ID_UAS_PASSWORD = 2,     /// < Password    
        FACTOR_ID_UAS_FINGERPRINT = 3,  /// < Fingerprint    
        FACTOR_ID_UAS_FACE = 4,         /// < Face    
        FACTOR_ID_UAS_VOICE = 5,        /// < Voice    
        FACTOR_ID_UAS_IRIS = 6,         /// < Iris    
        FACTOR_ID_UAS_ECG = 7,          /// < ECG    
        FACTOR_ID_UAS_GAIT = 8,         /// < Gait    

        FACTOR_ID_UAS_GESTURE = 9,      /// < Gesture    
        FACTOR_ID_UAS_PROXIMITY = 10,   /// < Proximity    
        FACTOR_ID_UAS_ON_PERSON = 11,   /// < On Person    
        FACTOR_ID_UAS_DEVICE_UNLOCK = 12,   //< < Device lock    
        FACTOR_ID_EMAIL_BASED = 13,

    } ;

    /// <summary>
    /// Values are not in declaration order: Gray is 2, Color 0 and Animation 1; persisted or
    /// exchanged values depend on these numbers and not on position.
    /// </summary>
    public enum FacePreviewType
    {
        Gray = 2, 	/// < IMAGE FRAME TYPE - GRayscale    
        /// < IMAGE FRAME TYPE - Color (Not applicable for Intel(R) RealSense(TM) Depth Sensing Technology Cameras)      
        Color = 0,
        /// < IMAGE FRAME TYPE - Animation - A special application also constructs a color preview frame with the IR frame.    
        Animation = 1,
        NORMAL_PREVIEW = Color,
    }
    
    /// <summary>
    /// Type definition for image encodings
    /// </summary>
    public enum FaceImageEncoding
    {
        /// Raw pixels, treat data as a raw image      
        Raw = 0,             
        /// JPEG format, treat data as a JPEG stream       
        Jpeg = 1,
        ENCODING_BMP = Raw,
        ENCODING_JPG = Jpeg,
    }

    /// <summary>
    /// MAX aliases HIGH at 1, so HIGH is the upper bound.
    /// </summary>
    public enum FaceConfidence
    {
        FACE_CONFIDENCE_DEFAULT = 0,
        FACE_CONFIDENCE_HIGH = 1,
        FACE_CONFIDENCE_MAX = 1,
        FC_DEFAULT = FACE_CONFIDENCE_DEFAULT,
        HIGH = FACE_CONFIDENCE_HIGH,
        HIGH_CONFIDENCE = FACE_CONFIDENCE_HIGH,
        CONFIDENCE_LOW = -1,
    }

    public enum FacePolicyType
    {
        FACE_POLICY_MATCH = 1,
        FACE_POLICY_LEARN = 2,
    }

    /// <summary>
    /// GOOD is zero; every nonzero value names the reason a capture fell short.
    /// </summary>
    public enum FaceQuality
    {
        FACE_QUALITY_GOOD = 0,
        FACE_QUALITY_NOT_FOUND = 1,
        FACE_QUALITY_DISTANT = 2,
        FACE_QUALITY_LOW_LIGHT = 3,
        FACE_QUALITY_NOT_FRONTAL = 4,
        FACE_QUALITY_LOW_SNR = 5,
        FACE_QUALITY_EYES_OBSCURED = 6,
        FACE_QUALITY_UNKNOWN = 7,
        FACE_QUALITY_FAKE_FACE = 8,
        FACE_QUALITY_MULTIPLE_FACES = 9,
        FACE_QUALITY_BLURRY = FACE_QUALITY_LOW_SNR,
        FACE_QUALITY_LOW_FACE_LIGHT = FACE_QUALITY_LOW_LIGHT,
        FACE_Q_TOO_SMALL = FACE_QUALITY_DISTANT,
        FACE_Q_LOW_VARIANCE = FACE_QUALITY_LOW_SNR,
        FACE_Q_BAD_POSE = FACE_QUALITY_NOT_FRONTAL,
        FACE_Q_BAD_QUALITY = FACE_QUALITY_NOT_FOUND,
        FACE_Q_BAD_LIGHT = FACE_QUALITY_LOW_LIGHT
    }

    public enum FaceLivenessType
    {
        None = 0,     
        Blink = 1,          
        Blink_Strict = 2,
        Passive = 3,
        Pose = 4,
    }

    public enum FaceIndicatorColor
    {
        None = 0,
        Green = 1,
        Blue = 2,
        Yellow = 3,
        Red = 4,
        Orange = 5,
        GRAY = 6,
        GREEN = Green,
        BLUE = Blue,
        Grey = GRAY,
        e_Green = Green
    }

    /// <summary>
    /// Determine the guide to assist the client to position the face
    /// </summary>
    public enum FacePositioningGuide
    {
        /// No positioning guide
        None,
        /// Highlight a face location in the image
        Highlight,
        /// Zoom in depending on the location of the face
        Zoom
    }
}
