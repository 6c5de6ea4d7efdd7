/*
 * Code-behind for a window that shows the privacy notice. The constructor fills a set of named
 * text elements from the privacy-notice resource manager and mirrors the layout for right-to-left
 * UI cultures. Once the window has a native handle, a message hook intercepts WM_SYSCOMMAND and
 * marks move commands as handled, so the window can't be repositioned that way. Closing through
 * the button also sets IsActiveWin on an owning MainWindowView and registers simulated user
 * activity.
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
    /// Interaction logic for PrivacyNoticeView.xaml
    /// </summary>
    public partial class PrivacyNoticeView : Window
    {
        // Used to block moving the window through the system menu
        private const int WM_SYSCOMMAND = 0x112;
        /// <summary>
        /// Compared against the command only after the command's low four bits are masked off.
        /// </summary>
        private const int SC_MOVE = 0xF010;

        private readonly ResourceManagerBase<string> _resourceManager;

        public PrivacyNoticeView()
        {
            InitializeComponent();
            // The hook can't be added here, because the window has no native handle until
            // SourceInitialized fires.
            this.SourceInitialized += new EventHandler(PrivacyNotice_SourceInitialized);

            // The culture of the constructing thread is read once, so a culture change after
            // construction does not flip the layout.
            if (Thread.CurrentThread.CurrentUICulture.TextInfo.IsRightToLeft)
            {
                FlowDirection = FlowDirection.RightToLeft;
            }

            this._resourceManager = ResourceManagerFactory.Instance.GetPrivacyNoticeResourceManager();
            // Must come after InitializeComponent, which creates the named text elements, and
            // after the resource manager is assigned just above; otherwise these assignments would
            // hit null references.
            LoadRichTextBoxTexts();
        }

        /// <summary>
        /// Load the privacy notice texts from the resources into the text elements
        /// </summary>
        private void LoadRichTextBoxTexts()
        {
            // Each element receives the text for one resource key, and the element names follow
            // their keys, such as Section21Body51 for Section21_Body_5_1. Every text element that
            // should come from resources needs its own line here.
            this.PrivacyNoticeBodySection6Body.Text = this._resourceManager.GetResource("PrivacyNotice_Body_Section6_Body");
            this.PrivacyNoticeBodySection13Body2.Text = this._resourceManager.GetResource("PrivacyNotice_Body_Section13_Body_2");
            this.PrivacyNoticeBodySection13Body3.Text = this._resourceManager.GetResource("PrivacyNotice_Body_Section13_Body_3");
            this.PrivacyNoticeBodySection13Body4.Text = this._resourceManager.GetResource("PrivacyNotice_Body_Section13_Body_4");
            this.PrivacyNoticeBodySection14Body1.Text = this._resourceManager.GetResource("PrivacyNotice_Body_Section14_Body_1");
            this.PrivacyNoticeBodySection18Body.Text = this._resourceManager.GetResource("PrivacyNotice_Body_Section18_Body");
            this.PrivacyNoticeBodySection21Body2.Text = this._resourceManager.GetResource("PrivacyNotice_Body_Section21_Body_2");
            this.PrivacyNoticeBodySection21Body3.Text = this._resourceManager.GetResource("PrivacyNotice_Body_Section21_Body_3");
            this.PrivacyNoticeBodySection21Body4.Text = this._resourceManager.GetResource("PrivacyNotice_Body_Section21_Body_4");
            this.PrivacyNoticeBodySection21Body5.Text = this._resourceManager.GetResource("PrivacyNotice_Body_Section21_Body_5");
            this.PrivacyNoticeBodySection21Body51.Text = this._resourceManager.GetResource("PrivacyNotice_Body_Section21_Body_5_1");
            this.PrivacyNoticeBodySection21Body52.Text = this._resourceManager.GetResource("PrivacyNotice_Body_Section21_Body_5_2");
            this.PrivacyNoticeBodySection21Body6.Text = this._resourceManager.GetResource("PrivacyNotice_Body_Section21_Body_6");
            this.PrivacyNoticeBodySection21Body61.Text = this._resourceManager.GetResource("PrivacyNotice_Body_Section21_Body_6_1");
            this.PrivacyNoticeBodySection21Body7.Text = this._resourceManager.GetResource("PrivacyNotice_Body_Section21_Body_7");
            this.PrivacyNoticeBodySection21Body71.Text = this._resourceManager.GetResource("PrivacyNotice_Body_Section21_Body_7_1");
            this.PrivacyNoticeBodySection21Body72.Text = this._resourceManager.GetResource("PrivacyNotice_Body_Section21_Body_7_2");
            this.PrivacyNoticeBodySection21Body73.Text = this._resourceManager.GetResource("PrivacyNotice_Body_Section21_Body_7_3");
            this.PrivacyNoticeBodySection2Body2BoldAfter.Text = this._resourceManager.GetResource("PrivacyNotice_Body_Section2_Body_2_Bold_After");
        }

        private void cmdPrivacyNoticeCloseButton_Click(object sender, RoutedEventArgs e)
        {
            // Close the PrivacyNotice View window.
            this.Close();

            // Without an owner, the button only closes this window and sends no input. With an
            // owner, that owner must be a MainWindowView, because the cast below is a direct one.
            if (Owner != null)
            {
                MainWindowView mainWindowView = (MainWindowView)this.Owner;
                mainWindowView.IsActiveWin = true;

                // When focus moves to a hyperlink the window automatically hides.
                // We need to reset the LastInputTime property by simulating the user activity.
                LastInputInfoHelper.SendInput(true);
            }
        }

        private void PrivacyNotice_SourceInitialized(object sender, EventArgs e)
        {
            // WindowInteropHelper.Handle is valid here because SourceInitialized is raised after
            // the native window is created.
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
                        // The low four bits of wParam are used by the system, so they are cleared
                        // before comparing. For example, 0xF012 becomes 0xF010 and counts as a
                        // move.
                        int command = wParam.ToInt32() & 0xfff0;

                        if (command == SC_MOVE)
                        {
                            // Marking the message handled keeps it from the default window
                            // procedure, so the move never starts. Every other message passes
                            // through untouched.
                            handled = true;
                        }

                        break;
                    }

            }
            // Zero is the usual result for a processed WM_SYSCOMMAND; for messages left unhandled,
            // WPF does not use this value.
            return IntPtr.Zero;
        }
    }
}
