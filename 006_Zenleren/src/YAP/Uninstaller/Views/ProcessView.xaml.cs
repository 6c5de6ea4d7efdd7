using System.Windows.Controls;

namespace ZenleRen.YAP.Uninstaller.Views
{
    /// <summary>
    /// Interaction logic for ProcessView.xaml
    /// </summary>
    public partial class ProcessView : UserControl
    {
        /// <summary>
        /// The progress page has no code-behind logic.
        /// </summary>
        public ProcessView()
        {
            InitializeComponent();
        }
    }
}
