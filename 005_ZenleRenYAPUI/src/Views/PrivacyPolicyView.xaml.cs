/*
 * Shows a privacy-policy window whose first paragraph is built from a resource string containing
 * one "<a>...</a>" marker, with the enclosed text turned into a clickable link. Clicking the link
 * asks the owner window's view model to open the privacy notice. The close button closes the
 * window and reactivates the owner. A window-procedure hook, installed once the native handle
 * exists, swallows system move commands so the window cannot be moved. Layout flips to
 * right-to-left when the UI culture reads that way.
 */
using System;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Interop;
using System.Windows.Media.Animation;
using ZenleRen.YAP.UI.Common.Resources;
using ZenleRen.YAP.UI.Support;
using ZenleRen.YAP.UI.ViewModels;
using System.Threading;

namespace ZenleRen.YAP.UI.Views
{
    public partial class PrivacyPolicyView : System.Windows.Window
    {
        const int WM_SYSCOMMAND = 0x0112;
        const int SC_MOVE = 0xF010;

        private static readonly UILogger logger = new UILogger();
        private readonly ResourceManagerBase<string> _resourceManager;

        public PrivacyPolicyView()
        {
            InitializeComponent();
            this.SourceInitialized += new EventHandler(PrivacyPolicyIntro_SourceInitialized);

            if (Thread.CurrentThread.CurrentUICulture.TextInfo.IsRightToLeft)
            {
                System.Windows.FrameworkElement.SetFlowDirection(this, System.Windows.FlowDirection.RightToLeft); 
            }
            // The resource manager must be set before the two calls below, because both read
            // strings through it.
            _resourceManager = ResourceManagerFactory.Instance.GetPrivacyPolicyResourceManager();
            RenderingTextLink();
            LoadRichTextBoxTexts();
        }

        /// <summary>
        ///  This function shows the available text in the respectives fields
        /// </summary>
        /// <see cref="_resourceManager"/>
        private void LoadRichTextBoxTexts()
        {
            PrivacyPolicyIntroBodySection6Body.Text = _resourceManager.GetResource("PrivacyPolicyIntro_Body_Section6_Body");
        }

        private void RenderingTextLink()
        {
            try
            {
                string privacyPolicy = _resourceManager.GetResource("PrivacyPolicyIntro_Body_Section1_Body_1");

                // The text is split around the markers. For example, "Read <a>policy</a> now"
                // gives index 5 and index2 14, producing "Read ", then Substring(8, 6) = "policy",
                // then Substring(18, 4) = " now".
                int index = privacyPolicy.IndexOf("<a>");
                string strfirst = privacyPolicy.Substring(0, index);

                int index2 = privacyPolicy.IndexOf("</a>");
                // If either marker is missing, IndexOf returns -1 and a Substring call throws. The
                // catch logs the error before txtBlockLink is touched.
                string strsecond = privacyPolicy.Substring(index + 3, index2 - index - 3);

                string strthird = privacyPolicy.Substring(index2 + 4, privacyPolicy.Length - index2 - 4);

                // HyperLink
                Run run1 = new Run(strfirst);
                Run run2 = new Run(strsecond);
                Run run3 = new Run(strthird);

                Hyperlink textLink = new Hyperlink(run2);
                textLink.Style = this.FindResource("Link") as Style;
                textLink.Click += new RoutedEventHandler(lnkPrivacyPolicy_Click);
                textLink.FontSize = 12;

                txtBlockLink.Inlines.Clear();
                txtBlockLink.Inlines.Add(run1);
                txtBlockLink.Inlines.Add(textLink);
                txtBlockLink.Inlines.Add(run3);
                
            }
            catch (Exception ex)
            {
                logger.Error("PrivacyPolicyView::Load RenderingTextLink. Details " + ex.Message);
            };
        }

        private void lnkPrivacyPolicy_Click(object sender, RoutedEventArgs e)
        {
            // Owner is assumed to be the main window. Its view model opens the notice, and
            // LastInputInfoHelper.SendInput is called whether or not a view model was found.
            var win = (MainWindowView)this.Owner;

            if (win != null)
            {
                MainWindowViewModel vm = win.DataContext as MainWindowViewModel;
                if (vm != null)
                {
                    vm.ShowPrivacyNoticeWindow();
                }

            }

            LastInputInfoHelper.SendInput(true, 0);
        }

        private void cmdPrivacyPolicyCloseButton_Click(object sender, RoutedEventArgs e)
        {
            Close();
            MainWindowView a = (MainWindowView)this.Owner;
            // Closing the window does not reactivate the owner by itself, so IsActiveWin is set
            // here.
            a.IsActiveWin = true;
            LastInputInfoHelper.SendInput(true, 0);

        }

        private void PrivacyPolicyIntro_SourceInitialized(object sender, EventArgs e)
        {
            // The native handle exists only after SourceInitialized fires, so the hook cannot be
            // added in the constructor.
            IntPtr hwnd = new WindowInteropHelper(this).Handle;
            HwndSource.FromHwnd(hwnd).AddHook(new HwndSourceHook(WndProc));
        }

        private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            switch (msg)
            {
                case WM_SYSCOMMAND:
                    // The low four bits of an SC_* value are used internally by Windows, so they
                    // are masked off before comparing with SC_MOVE.
                    int command = wParam.ToInt32() & 0xfff0;
                    if (command == SC_MOVE)
                    {
                        // Marking the move command handled stops Windows from starting the move.
                        // Every other message passes through with a zero return value.
                        handled = true;
                    }
                    break;
                default: break;
            }
            return IntPtr.Zero;
        }
    }
}
