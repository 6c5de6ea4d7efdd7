/*
 * Reasons the UI can ask for a password, fixed to the integer values 0 through 6.
 */
namespace ZenleRen.YAP.UI.ViewModels
{
    public enum EnumPasswordNeededReason
    {
        SPOOFING = 0,
        RETRIES_LIMIT = 1,
        SIGN_IN = 2,
        CHANGE_PASSWORD = 3,
        LINK = 4,
        UPDATE_ACCOUNT = 5,
        REQUEST = 6
    }
}
