using System.Windows.Input;
using ZenleRen.YAP.UI.Events;

namespace ZenleRen.YAP.UI.ViewModels
{
    public class NotRecognizedViewModel : ViewModelBase
    {
        public NotRecognizedViewModel()
        {
            RetryCommand = new RelayCommand(param => FlowManager.InsertEvent(new RetryYAPEvent()));
        }

        /// <summary>"Try again" (CmdTryButton): back to matching.</summary>
        public ICommand RetryCommand { get; }

        public override bool IsSignInOptionVisible() { return true; }

        public override bool IsEnrollVisible() { return true; }
    }
}
