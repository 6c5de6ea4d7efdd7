/*
 * Window code-behind that shows end-user license text from a dedicated resource manager and cannot
 * be moved by the user. The constructor subscribes to SourceInitialized, mirrors the layout for
 * right-to-left UI cultures and fills the text blocks. Once the native handle exists, a message
 * hook swallows system move commands. Closing the window sets IsActiveWin on the owning main
 * window and calls LastInputInfoHelper.SendInput.
 */
using System;
using System.Windows;
using System.Windows.Interop;
using System.Threading;

using ZenleRen.YAP.UI.Common.Resources;
using ZenleRen.YAP.UI.Support;
using ZenleRen.YAP.UI.ViewModels;
using System.Windows.Controls.Primitives;

namespace ZenleRen.YAP.UI.Views
{
    public partial class EulaView : Window
    {
        private readonly ResourceManagerBase<string> _resourceManager;
        private const int WM_SYSCOMMAND = 0x0112;
        private const int SC_MOVE = 0xF010;
        public EulaView()
        {
            InitializeComponent();
            // The native window handle exists only from SourceInitialized on, so the hook is
            // installed there and not in the constructor.
            SourceInitialized += new EventHandler(PrivacyNotice_SourceInitialized);

            // Flow direction follows the thread's current UI culture, read once at construction;
            // later culture changes do not flip an open window.
            if (Thread.CurrentThread.CurrentUICulture.TextInfo.IsRightToLeft)
                System.Windows.FrameworkElement.SetFlowDirection(this, System.Windows.FlowDirection.RightToLeft);

            _resourceManager = ResourceManagerFactory.Instance.GetEulaResourceManager();
            LoadRichTextBoxTexts();
        }

        private void LoadRichTextBoxTexts()
        {
            EulaBodyStart.Text = _resourceManager.GetResource("Eula_Body_Start");
            EulaBodySection5Content.Text = _resourceManager.GetResource("Eula_Body_Section_5_Content");
            EulaBodySection7Content.Text = _resourceManager.GetResource("Eula_Body_Section_7_Content");
            EulaBodySection13Content.Text = _resourceManager.GetResource("Eula_Body_Section_13_Content");
            EulaBodySection19Content.Text = _resourceManager.GetResource("Eula_Body_Section_19_Content");
            EulaBodySection19Content1.Text = _resourceManager.GetResource("Eula_Body_Section_19_Content_1");
        }

        private void cmdEulaCloseButton_Click(object sender, RoutedEventArgs e)
        {
            Close();

            // Owner must be a MainWindowView; the cast throws for any other owner type, after the
            // window has already closed.
            var windowModel = (MainWindowView)Owner;
            windowModel.IsActiveWin = true;

            LastInputInfoHelper.SendInput(true);
        }

        private void PrivacyNotice_SourceInitialized(object sender, EventArgs e)
        {
            var windowInteropHelper = new WindowInteropHelper(this);
            var source = HwndSource.FromHwnd(windowInteropHelper.Handle);
            // Add a WndProc message hook.
            source.AddHook(WndProc);
        }

        private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            // 0x0112 == WM_SYSCOMMAND, 'System Command' message - http://msdn.microsoft.com/en-us/library/windows/desktop/ms646360(v=vs.85).aspx
            // 0xF010 == SC_MOVE - http://msdn.microsoft.com/en-us/library/windows/desktop/ms646360(v=vs.85).aspx
            if (msg == WM_SYSCOMMAND)
            {
                // The low four bits of wParam are masked off so every variant of the move command
                // compares equal to SC_MOVE; for example, 0xF012 & 0xfff0 gives 0xF010.
                int command = wParam.ToInt32() & 0xfff0;
                if (command == SC_MOVE)
                {
                    // Marking the message handled stops default processing, so the system move
                    // command does nothing. Every other message passes through with a zero result.
                    handled = true;
                }
            }

            return IntPtr.Zero;
        }

    }
}
