using System.Windows.Controls;


namespace ZenleRen.YAP.Uninstaller.Views
{
    /// <summary>
    /// Interaction logic for BrowserDetection.xaml
    /// </summary>
    public partial class BrowserDetection : UserControl
    {
        /// <summary>
        /// The view only displays CloseBrowsersMessage from its BrowserDetectionViewModel.
        /// </summary>
        public BrowserDetection()
        {
            InitializeComponent();
        }
    }
}
