using System.Windows.Controls;

namespace ZenleRen.YAP.UI.Views
{
    /// <summary>
    /// Interaction logic for NoCameraView.xaml
    /// </summary>
    public partial class NoCameraView : UserControl
    {
        /// <summary>
        /// Notice shown when no camera is available; has no handlers.
        /// </summary>
        public NoCameraView()
        {
            InitializeComponent();
        }
    }
}
