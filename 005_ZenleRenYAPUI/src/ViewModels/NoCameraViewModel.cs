namespace ZenleRen.YAP.UI.ViewModels
{
    public class NoCameraViewModel : ViewModelBase
    {
        public override bool IsSignInOptionVisible() { return true; }
    }
}
