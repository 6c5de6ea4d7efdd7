/*
 * Stateless view model that MainWindowViewModel exposes as WelcomeViewModel until Remove.
 */
namespace ZenleRen.YAP.Uninstaller.ViewModels
{
    public class StartViewModel : ViewModelBase
    {
        public StartViewModel()
            : base()
        {
        }
    }
}
