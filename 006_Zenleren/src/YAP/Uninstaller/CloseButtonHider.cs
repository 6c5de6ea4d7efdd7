using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;

namespace Zenleren.Yap.Uninstaller
{
    /// <summary>
    /// Hides and shows the window's close button by clearing and setting its system menu style.
    /// </summary>
    public class CloseButtonHider
    {
        private const int GWL_STYLE = -16;
        private const int WS_SYSMENU = 0x80000;
        private readonly Window window;

        [DllImport("user32.dll")]
        private static extern int GetWindowLong(IntPtr hWnd, int nIndex);

        [DllImport("user32.dll")]
        private static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);

        public CloseButtonHider(Window window)
        {
            this.window = window;
        }

        public void Hide()
        {
            SetSystemMenu(false);
        }

        public void Show()
        {
            SetSystemMenu(true);
        }

        private void SetSystemMenu(bool visible)
        {
            // The handle is taken here: the window has none until it is shown.
            IntPtr hWnd = new WindowInteropHelper(window).Handle;
            SetWindowLong(hWnd, GWL_STYLE, GetWindowLong(hWnd, GWL_STYLE).Set(WS_SYSMENU, visible));
        }
    }
}
