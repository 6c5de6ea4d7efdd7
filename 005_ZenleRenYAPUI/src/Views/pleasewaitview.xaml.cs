using System.Windows.Controls;

namespace ZenleRen.YAP.UI.Views
{
    /// <summary>
    /// Interaction logic for PleaseWaitView.xaml
    /// </summary>
    public partial class PleaseWaitView : UserControl
    {
        /// <summary>
        /// Waiting screen with progress image; has no handlers.
        /// </summary>
        public PleaseWaitView()
        {
            InitializeComponent();
        }
    }
}
