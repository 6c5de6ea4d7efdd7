/*
 * Stateless view model that MainWindowViewModel makes current while the uninstall runs.
 */
namespace ZenleRen.YAP.Uninstaller.ViewModels
{
    public class ProcessViewModel : ViewModelBase
    {
        public ProcessViewModel()
            : base()
        {
        }
    }
}
