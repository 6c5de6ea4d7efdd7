/*
 * WPF user control with no logic beyond loading its XAML layout in the constructor.
 */
using System.Windows;
using System.Windows.Controls;
using NLog;

namespace ZenleRen.YAP.UI.Views
{
    public partial class WaitingUserInputView : UserControl
    {
        public WaitingUserInputView()
        {
            InitializeComponent();
        }
    }
}
