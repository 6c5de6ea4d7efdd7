/*
 * Code-behind for a window that shows the terms of service. It mirrors its layout for
 * right-to-left UI cultures and, once it has a native handle, swallows move commands arriving
 * through WM_SYSCOMMAND. Two close handlers both close the window and set IsActiveWin on the
 * owner, which they cast to MainWindowView. Only cmdPrivacyPolicyCloseButton_Click also registers
 * simulated user activity.
 */
using ZenleRen.YAP.UI.Common.Resources;
using ZenleRen.YAP.UI.Support;
using System;
using System.Windows;
using System.Windows.Interop;
using ZenleRen.YAP.UI;
using System.Windows.Controls;
using ZenleRen.YAP.UI.ViewModels;
using System.Threading;
using System.Globalization;

namespace ZenleRen.YAP.UI.Views
{
    /// <summary>
    /// Interaction logic for TermsOfServiceView.xaml
    /// </summary>
    public partial class TermsOfServiceView : Window
    {
        // Used to block moving the window through the system menu
        private const int WM_SYSCOMMAND = 0x112;
        private const int SC_MOVE = 0xF010;

        public TermsOfServiceView()
        {
            InitializeComponent();
            // Subscribed in the constructor because the native handle the hook needs exists only
            // once SourceInitialized fires.
            this.SourceInitialized += new EventHandler(PrivacyNotice_SourceInitialized);

            if (Thread.CurrentThread.CurrentUICulture.TextInfo.IsRightToLeft)
            {
                FlowDirection = FlowDirection.RightToLeft;
            }
        }

        private void cmdPrivacyNoticeCloseButton_Click(object sender, RoutedEventArgs e)
        {
            // Close the TermsOfService View window.
            this.Close();
            // There is no Owner check here, so this window must be shown with a MainWindowView as
            // its owner for either close handler to work.
            MainWindowView mainWindowView = (MainWindowView)this.Owner;
            mainWindowView.IsActiveWin = true;
        }

        private void cmdPrivacyPolicyCloseButton_Click(object sender, RoutedEventArgs e)
        {
            // Close the TermsOfService View window.
            this.Close();
            // Same closing steps as the handler above, followed by simulated input.
            MainWindowView mainWindowView = (MainWindowView)this.Owner;
            mainWindowView.IsActiveWin = true;

            // When focus moves to a hyperlink the window automatically hides.
            // We need to reset the LastInputTime property by simulating the user activity.
            LastInputInfoHelper.SendInput(true);
        }

        private void PrivacyNotice_SourceInitialized(object sender, EventArgs e)
        {
            WindowInteropHelper windowInteropHelper = new WindowInteropHelper(this);
            HwndSource hwndSource = HwndSource.FromHwnd(windowInteropHelper.Handle);
            hwndSource.AddHook(WndProc);
        }

        private IntPtr WndProc(
            IntPtr hwnd,
            int msg,
            IntPtr wParam,
            IntPtr lParam,
            ref bool handled)
        {
            switch (msg)
            {
                case WM_SYSCOMMAND:
                    {
                        // Same masking as in the privacy notice window: the low four bits are
                        // cleared, SC_MOVE is marked handled, and everything else is passed on.
                        int command = wParam.ToInt32() & 0xfff0;

                        if (command == SC_MOVE)
                        {
                            handled = true;
                        }

                        break;
                    }

            }
            return IntPtr.Zero;
        }
    }
}
