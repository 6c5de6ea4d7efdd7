/*
 * Code-behind for a user control whose constructor builds its XAML-defined content; its two
 * routed-event handlers each make the same LastInputInfoHelper.SendInput call.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using ZenleRen.YAP.UI.Support;

namespace ZenleRen.YAP.UI.Views
{
    /// <summary>
    ///     Interaction logic for EnrollSuccessfulView.xaml
    /// </summary>
    public partial class EnrollSuccessfulView : UserControl
    {
        public EnrollSuccessfulView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Passes dispatch true with data 0 and an object type argument, ignoring the sender and
        /// event arguments.
        /// </summary>
        private void SendInput(object sender, RoutedEventArgs e)
        {
            LastInputInfoHelper.SendInput<Object>(dispatch: true, data: 0);
        }

        /// <summary>
        /// Repeats SendInput's call exactly.
        /// </summary>
        private void EnrollSuccessfulView_OnLoaded(object sender, RoutedEventArgs e)
        {
            LastInputInfoHelper.SendInput<Object>(dispatch: true, data: 0);
        }
    }
}
