/*
 * Code-behind for a view that shows its logo image once a binding data-transfer event reaches the
 * preview handler.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace ZenleRen.YAP.UI.Views
{
    /// <summary>
    /// Interaction logic for RecognizedView.xaml
    /// </summary>
    public partial class RecognizedView : UserControl
    {
        public RecognizedView()
        {
            InitializeComponent();
        }

        private void ImgPreview_OnSourceUpdated(object sender, DataTransferEventArgs e)
        {
            // Nothing here hides the logo again, so once shown it stays visible for the life of
            // the view.
            imgPreviewLogo.Visibility = Visibility.Visible;
        }
    }
}
