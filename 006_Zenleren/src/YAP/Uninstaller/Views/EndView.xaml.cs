using System.Windows.Controls;
using System.Windows;

namespace ZenleRen.YAP.Uninstaller.Views
{
    /// <summary>
    /// Interaction logic for EndView.xaml
    /// </summary>
    public partial class EndView : UserControl
    {
        /// <summary>
        /// The view displays the result lines bound from EndViewModel.
        /// </summary>
        public EndView()
        {
            InitializeComponent();
        }
        
    }
}
