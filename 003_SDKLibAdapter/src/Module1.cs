/*
 * Translates an EventFields value into its field-name string through one switch, returning
 * "[unknown]" for any value that has no case.
 */
using ZenleRen.YAP.SDKLibAdapter;

internal partial class Module1
{
    internal static string GetEventFieldName(EventFields v)
    {
        switch (v)
        {
            // The literals mix styles, such as "event_state", "appType" and "Source", and each is
            // returned exactly as written.
            case EventFields.Category:
                return "category";
            case EventFields.EventState:
                return "event_state";
            case EventFields.ErrorReason:
                return "error_reason";
            case EventFields.AppType:
                return "appType";
            case EventFields.PolicyLevel:
                return "policyLevel";
            case EventFields.Source:
                return "Source";
            case EventFields.TrustDevice:
                return "trustDevice";
            case EventFields.WindowsUser:
                return "wUser";
        }
        // Any value without a case ends up here, including integers cast to EventFields that match
        // none of the cases.
        return "[unknown]";
    }
}
