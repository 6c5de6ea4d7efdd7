/*
 * Keeps the uninstaller window centred in the primary screen's work area whenever its size or the
 * display settings change. It gives its three buttons a shared width once they are first measured.
 * It refuses to close while IsOperationProgress is true, and App binds that property to the view
 * model's IsExecutionInProgress.
 */
using System;
using System.Windows;
using Microsoft.Win32;
using System.Windows.Controls;
using System.ComponentModel;


namespace Zenleren.Yap.Uninstaller
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// False by default, so the window can close until an uninstall sets it.
        /// </summary>
        public static readonly DependencyProperty IsOperationProgressProperty = DependencyProperty.Register("IsOperationProgress", typeof(bool), typeof(MainWindow), new PropertyMetadata(default(bool)));
        private bool areButtonsResized;

        public bool IsOperationProgress
        {
            get { return (bool)this.GetValue(IsOperationProgressProperty); }
            set { this.SetValue(IsOperationProgressProperty, value); }
        }

        
        public MainWindow()
        {
            InitializeComponent();
            // Recentres after a resolution or monitor change even when the window's own size has
            // not changed.
            SystemEvents.DisplaySettingsChanged += new EventHandler(SystemEvents_DisplaySettingsChanged);
            this.areButtonsResized = false;
        }
        
        private void SystemEvents_DisplaySettingsChanged(object sender, System.EventArgs e)
        {
            this.CenterToScreen();
        }

        /// <summary>
        ///  Centers the window in the work area of the primary screen
        /// </summary>
        private void CenterToScreen()
        {
            // The work area excludes the taskbar. For a 1040 high area and a 400 high window, Top
            // is (1040 - 400) / 2 = 320.
            double screenHeight = SystemParameters.WorkArea.Height;

            double screenWidth = SystemParameters.WorkArea.Width;


            //center the window
            this.Top = (screenHeight - this.Height) / 2;
            this.Left = (screenWidth - this.Width) / 2;
        }

        private void MainWindow_OnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            this.CenterToScreen();
        }

        private void FrameworkElement_OnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Runs once: after the first pass sets all widths, later size changes are ignored.
            if (!this.areButtonsResized)
            {
                // ActualWidth stays 0 until layout measures the button, so sizing waits until
                // then.
                if (this.cmdRemove.ActualWidth > 0)
                {
                    // The wider of Remove and Cancel, plus 20, is given to all three buttons. With
                    // Remove at 80 and Cancel at 60, each becomes 100. Restart's own width is not
                    // compared.
                    if (this.cmdRemove.ActualWidth > this.cmdCancel.ActualWidth)
                    {
                        this.cmdCancel.Width = this.cmdRemove.ActualWidth;
                        this.cmdRestart.Width = this.cmdRemove.ActualWidth;
                        this.cmdRemove.Width = this.cmdRemove.ActualWidth;
                        this.cmdRemove.Width = this.cmdRemove.Width + 20;
                        this.cmdCancel.Width = this.cmdCancel.Width + 20;
                        this.cmdRestart.Width = this.cmdRestart.Width + 20;
                    }
                    else
                    {
                        this.cmdRemove.Width = this.cmdCancel.ActualWidth;
                        this.cmdRestart.Width = this.cmdCancel.ActualWidth;
                        this.cmdCancel.Width = this.cmdCancel.ActualWidth;
                        this.cmdRemove.Width = this.cmdRemove.Width + 20;
                        this.cmdCancel.Width = this.cmdCancel.Width + 20;
                        this.cmdRestart.Width = this.cmdRestart.Width + 20;
                    }
                    this.areButtonsResized = true;
                }
            }
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            e.Cancel = this.IsOperationProgress;
        }
    }
}
