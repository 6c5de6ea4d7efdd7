using System.Windows.Input;
using ZenleRen.YAP.UI.Events;

namespace ZenleRen.YAP.UI.ViewModels
{
    public class CreatingTemplateSuccessViewModel : ViewModelBase
    {
        private string email;

        public CreatingTemplateSuccessViewModel()
        {
            ContinueCommand = new RelayCommand(param => FlowManager.InsertEvent(new MoveToLinkingStateYAPEvent(Email)));
        }

        /// <summary>Bound to emailAddressField.</summary>
        public string Email
        {
            get { return email; }
            set { SetProperty(ref email, value); }
        }

        /// <summary>Goes on to linking the face with a Windows account, carrying Email.</summary>
        public ICommand ContinueCommand { get; }
    }
}
