/*
 * WPF user control code-behind that loads its XAML layout and relays a routed event to a static
 * helper.
 */
using System.Windows;
using System.Windows.Controls;
using ZenleRen.YAP.UI.Support;
using NLog;

namespace ZenleRen.YAP.UI.Views
{
    public partial class NotRecognizedView : UserControl
    {
        public NotRecognizedView()
        {
            InitializeComponent();
        }

        private void SendInput(object sender, RoutedEventArgs e)
        {
            // Sender and event data are ignored; every call passes true and 0.
            LastInputInfoHelper.SendInput(true, 0);
        }
    }
}
