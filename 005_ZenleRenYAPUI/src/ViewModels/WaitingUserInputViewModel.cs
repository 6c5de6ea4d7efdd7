namespace ZenleRen.YAP.UI.ViewModels
{
    /// <summary>
    /// Screen shown until LastInputInfoHelper reports user input.
    /// </summary>
    public class WaitingUserInputViewModel : ViewModelBase
    {
    }
}
