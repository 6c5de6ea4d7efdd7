using System.Collections.ObjectModel;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using ZenleRen.YAP.SDKLibAdapter;
using ZenleRen.YAP.UI.Common.Resources;
using ZenleRen.YAP.UI.Events;

namespace ZenleRen.YAP.UI.ViewModels
{
    /// <summary>
    /// Windows password screen shared by the password-needed, change-password and linking states.
    /// </summary>
    public class PasswordNeededViewModel : ViewModelBase
    {
        private EnumPasswordNeededReason passwordNeededReason;
        private ObservableCollection<WindowsUser> usersList = new ObservableCollection<WindowsUser>();
        private WindowsUser selectedUser;
        private string firstLineMessage;
        private string secondLineMessage;
        private string submitCommandContent;
        private string wrongPasswordMessage;
        private bool isInvalidPassword;
        private bool isLoginButtonEnabled = true;
        private ImageSource tilePicture;

        public PasswordNeededViewModel()
        {
            SubmitCommand = new RelayCommand(OnSubmit);
        }

        /// <summary>
        /// Submit (cmdSubmit); the parameter is the password box (or the password text).
        /// </summary>
        public ICommand SubmitCommand { get; }

        public EnumPasswordNeededReason PasswordNeededReason
        {
            get { return passwordNeededReason; }
            set { SetProperty(ref passwordNeededReason, value); }
        }

        public ObservableCollection<WindowsUser> UsersList
        {
            get { return usersList; }
            set { SetProperty(ref usersList, value); }
        }

        public WindowsUser SelectedUser
        {
            get { return selectedUser; }
            set { SetProperty(ref selectedUser, value); }
        }

        public string FirstLineMessage
        {
            get { return firstLineMessage; }
            set { SetProperty(ref firstLineMessage, value); }
        }

        public string SecondLineMessage
        {
            get { return secondLineMessage; }
            set { SetProperty(ref secondLineMessage, value); }
        }

        public string SubmitCommandContent
        {
            get { return submitCommandContent; }
            set { SetProperty(ref submitCommandContent, value); }
        }

        public string WrongPasswordMessage
        {
            get { return wrongPasswordMessage; }
            set { SetProperty(ref wrongPasswordMessage, value); }
        }

        public bool IsInvalidPassword
        {
            get { return isInvalidPassword; }
            set { SetProperty(ref isInvalidPassword, value); }
        }

        public bool IsLoginButtonEnabled
        {
            get { return isLoginButtonEnabled; }
            set { SetProperty(ref isLoginButtonEnabled, value); }
        }

        public ImageSource TilePicture
        {
            get { return tilePicture; }
            set { SetProperty(ref tilePicture, value); }
        }

        /// <summary>
        /// Gives the submit button back the label of the current reason (after "start again").
        /// </summary>
        public void ChangeCmdButtonContent()
        {
            string key;
            switch (PasswordNeededReason)
            {
                case EnumPasswordNeededReason.CHANGE_PASSWORD:
                    key = "Btn_Verify_Content";
                    break;
                case EnumPasswordNeededReason.LINK:
                case EnumPasswordNeededReason.UPDATE_ACCOUNT:
                    key = "Step3_Button_Link";
                    break;
                default:
                    key = "SignInOptions_Login_Btn_Label";
                    break;
            }
            SubmitCommandContent = ResourceManagerFactory.Instance.GetStringResourceManager().GetResource(key);
        }

        public override bool IsEnrollVisible() { return true; }

        private void OnSubmit(object param)
        {
            PasswordBox box = param as PasswordBox;
            string password = box != null ? box.Password : param as string;
            FlowManager.InsertEvent(new SignInOptionsEvent(password, SelectedUser?.Domain, SelectedUser?.UserName));
        }
    }
}
