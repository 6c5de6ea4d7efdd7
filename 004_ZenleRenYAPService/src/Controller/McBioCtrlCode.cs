namespace ZenleRen.YAP.Service.Controller
{
    /// <summary>
    /// Codes the local match and enroll flows put into CallbackFeedback.Code.
    /// </summary>
    public enum McBioCtrlCode
    {
        SUCCESS = 0,
        CONNECTION_ERROR,
        ENROLLMENT_FAILED,
        INVALID_CALLBACK_RECEIVED,
        INVALID_FACE_TEMPLATE,
        INVALID_TEMPLATE_MATCHED,
        TEMPLATE_DOES_NOT_EXIST,
        BCASERVICE_TO_MATCH_IN_SPOOFING_MODE
    }
}
