using System.Windows.Input;
using ZenleRen.YAP.UI.Events;

namespace ZenleRen.YAP.UI.ViewModels
{
    public class WelcomeViewModel : ViewModelBase
    {
        public WelcomeViewModel()
        {
            ContinueCommand = new RelayCommand(param => FlowManager.InsertEvent(new WelcomeScreenDismissedEvent()));
        }

        /// <summary>Dismisses the welcome screen.</summary>
        public ICommand ContinueCommand { get; }
    }
}
