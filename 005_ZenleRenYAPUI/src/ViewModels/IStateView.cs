/*
 * Visibility queries that a view state answers for the close, camera-switch, sign-in option,
 * enroll, options-panel and frame-container areas.
 */
namespace ZenleRen.YAP.UI.ViewModels
{
    public interface IStateView
    {
        bool IsCloseVisible();

        bool IsSwitchCameraVisible();

        bool IsSignInOptionVisible();

        bool IsEnrollVisible();

        bool IsPanelOptionsVisible();
        
        bool IsFrameContainerVisible();
    }
}
