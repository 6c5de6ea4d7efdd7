/*
 * RPC2 repeats ErrorSource and YAPClientType with the RPC names and values, and adds
 * YAPComponentType numbered 1 to 3. Values move between the copies only by cast.
 */
using System.Diagnostics.CodeAnalysis;
using BCAAdapter;

namespace ZenleRen.YAP.Service.RPC2
{
    public enum ErrorSource
    {
        SERVICE = 1,
        BCA,
        CSP,
        SDK
    };

    public enum YAPComponentType
    {
        YAP_DATAVAULT = 1,
        YAP_FACEPROVIDER,
        YAP_WEB_PLUGIN
    };

    public enum YAPClientType
    {
        YAP_DESKTOP_CLIENT = 1,
        YAP_CREDENTIAL_PROVIDER,
        YAP_TRAY_ICON,
        YAP_ENROLLMENT_TOOL,
        YAP_WEBAPP,
        YAP_PASSWORD_FILTER,
        YAP_INSTALLER_CLIENT
    };
}
