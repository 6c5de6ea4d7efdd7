namespace ZenleRen.YAP.UI.ViewModels
{
    public class PleaseWaitViewModel : ViewModelBase
    {
    }
}
