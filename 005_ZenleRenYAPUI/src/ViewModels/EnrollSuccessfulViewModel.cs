using System.Windows.Input;
using ZenleRen.YAP.UI.Events;

namespace ZenleRen.YAP.UI.ViewModels
{
    public class EnrollSuccessfulViewModel : ViewModelBase
    {
        public EnrollSuccessfulViewModel()
        {
            TryNowCommand = new RelayCommand(param => FlowManager.InsertEvent(new MoveToMatchingStateYAPEvent()));
            ContinueCommand = new RelayCommand(param => FlowManager.InsertEvent(new MoveToLoggingInYAPEvent()));
        }

        /// <summary>tryNow: try face login right away.</summary>
        public ICommand TryNowCommand { get; }

        /// <summary>continueToWindows: log in with the linked credential.</summary>
        public ICommand ContinueCommand { get; }
    }
}
