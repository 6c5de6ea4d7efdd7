/*
 * Holds the close-browsers message text for a view. Setting it raises PropertyChanged every time,
 * so bound controls refresh even when the same text is assigned again.
 */
using ZenleRen.YAP.Uninstaller.ViewModels;

namespace ZenleRen.YAP.Uninstaller.ViewModels
{
    public class BrowserDetectionViewModel : ViewModelBase
    {
        private string closeBrowsersMessage;

        public BrowserDetectionViewModel()
        {

        }

        public string CloseBrowsersMessage
        {
            get
            {
                return this.closeBrowsersMessage;
            }
            set
            {
                this.closeBrowsersMessage = value;
                OnPropertyChanged("CloseBrowsersMessage");
            }
        }
    }
}
