using System.Windows.Input;
using ZenleRen.YAP.UI.Events;

namespace ZenleRen.YAP.UI.ViewModels
{
    public class CreatingTemplateErrorViewModel : ViewModelBase
    {
        private string enrollingFeedback;

        public CreatingTemplateErrorViewModel()
        {
            RetryCommand = new RelayCommand(param => FlowManager.InsertEvent(new StartCreateTemplateEvent()));
        }

        public string EnrollingFeedback
        {
            get { return enrollingFeedback; }
            set { SetProperty(ref enrollingFeedback, value); }
        }

        /// <summary>Retry button (cmdStart): creates the template again.</summary>
        public ICommand RetryCommand { get; }

        public override bool IsSignInOptionVisible() { return true; }
    }
}
