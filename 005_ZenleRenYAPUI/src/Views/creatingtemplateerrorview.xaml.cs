/*
 * Code-behind for a user control: the constructor builds its XAML-defined content, and SendInput
 * forwards a fixed call to LastInputInfoHelper.
 */
using System.Windows;
using System.Windows.Controls;
using ZenleRen.YAP.UI.Support;

namespace ZenleRen.YAP.UI.Views
{
    /// <summary>
    /// Interaction logic for CreatingTemplateErrorView.xaml
    /// </summary>
    public partial class CreatingTemplateErrorView : UserControl
    {
        public CreatingTemplateErrorView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Ignores the sender and event arguments, so every invocation makes the identical call.
        /// </summary>
        private void SendInput(object sender, RoutedEventArgs e)
        {
            LastInputInfoHelper.SendInput<object>(dispatch: true, data: 0);
        }
    }
}
