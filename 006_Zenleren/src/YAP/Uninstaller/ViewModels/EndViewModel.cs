/*
 * Holds the two lines of text on the final uninstall page. MainWindowViewModel.SetFinalStep fills
 * them with a restart message on success or an error message on failure, and each setter raises
 * PropertyChanged so the bound view updates.
 */
namespace ZenleRen.YAP.Uninstaller.ViewModels
{
    public class EndViewModel : ViewModelBase
    {
        private string uninstallationResultMessage;
        private string uninstallationResultMessageSecondLine;
        

        public EndViewModel()
            : base()
        {
            
        }

        public string UninstallationResultMessage
        {
            get
            {
                return this.uninstallationResultMessage;
            }

            set
            {
                this.uninstallationResultMessage = value;
                this.OnPropertyChanged("UninstallationResultMessage");
            }
        }

        /// <summary>
        /// Only set on success, so after a failed uninstall it keeps its earlier value.
        /// </summary>
        public string UninstallationResultMessageSecondLine
        {
            get
            {
                return this.uninstallationResultMessageSecondLine;
            }

            set
            {
                this.uninstallationResultMessageSecondLine = value;
                this.OnPropertyChanged("UninstallationResultMessageSecondLine");
            }
        }
    }
}
