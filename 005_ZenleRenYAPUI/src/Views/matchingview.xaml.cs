using System.Windows.Controls;

namespace ZenleRen.YAP.UI.Views
{
    /// <summary>
    /// Interaction logic for MatchingView.xaml
    /// </summary>
    public partial class MatchingView : UserControl
    {
        /// <summary>
        /// Live matching screen with preview and pose guidance; has no handlers.
        /// </summary>
        public MatchingView()
        {
            InitializeComponent();
        }
    }
}
