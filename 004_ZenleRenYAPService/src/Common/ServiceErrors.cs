namespace ZenleRen.YAP.Service.Common
{
    /// <summary>
    /// Codes the service puts into CallbackFeedback.Code with ErrorSource.SERVICE.
    /// </summary>
    public enum ServiceErrors
    {
        ERROR_OK = 0,
        ERROR_INTERNAL,
        ERROR_CREATE_TEMPLATE,
        ERROR_CREATE_TEMPLATE_FOR_HYBRID_ENROLLMENT
    }

    public enum MCBIO_ERRORS
    {
        MCBIO_ERR_GENERIC = 1,
        BCA_FACE_SPOOF_DETECTED,
        REMOTE_BLINK_ACHIEVED,
        HYBRID_MATCH_LOCAL_MATCH_SUCCESSFUL
    }

    public enum ZenleRen_YAP_RequestError
    {
        SERVICE_GENERIC = 1
    }

    /// <summary>
    /// Names stored in place of token data or URL when the BCA did not return them.
    /// </summary>
    public enum BCAProvisioningResultsErrors
    {
        BCA_TOKEN_DATA_IS_NOT_AVAILABLE,
        BCA_TOKEN_URL_IS_NOT_AVAILABLE
    }

    /// <summary>
    /// The enrollment flow recorded in BCAProvisioningResults, by name.
    /// </summary>
    public enum DeviceEnrollmentFlow
    {
        HARDWARE_ENROLLMENT,
        SOFTWARE_ENROLLMENT
    }

    internal enum CSPOperationType
    {
        CSP_REMOTE_INSTRUMENTATION,
        CSP_REMOTE_TELEMETRY_STORE,
        CSP_REMOTE_TELEMETRYERRORS_STORE,
        SENTRY_ERRORLOGGING,
        CSP_REMOTE_TELEMETRY_DATA_REPORT,
        CSP_STOP_PROCESSING_EVENTS
    }
}
