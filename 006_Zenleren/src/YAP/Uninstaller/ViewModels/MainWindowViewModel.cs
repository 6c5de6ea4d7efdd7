/*
 * Drives the interactive uninstaller by switching the page view model that the window shows
 * through CurrentViewModel. Remove looks for running browsers and either shows the
 * browser-detection page, whose Close Browsers command kills them, or goes straight to
 * ExecuteUninstallation. That shows the progress page, hides the cancel and title-bar close
 * buttons, and runs UninstallerCommand.Execute on a worker task. SetFinalStep then shows the end
 * page with a success or error message and offers Restart or Close. IsExecutionInProgress is true
 * from the start of the task to its end, and MainWindow uses it to block closing.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using ZenleRen.YAP.UI;
using ZenleRen.YAP.UI.Common.Resources;
using ZenleRen.YAP.Uninstaller.Common.Resources.Converters;
using Zenleren.Yap.Uninstaller;


namespace ZenleRen.YAP.Uninstaller.ViewModels
{
    /// <summary>
    /// MainWindowViewModel  The view model for the GUI
    /// </summary>
    public class MainWindowViewModel : ViewModelBase
    {
        #region Members

        /// <summary>
        /// Each command is created on first read of its property and then reused, so bindings get
        /// the same instance.
        /// </summary>
        private RelayCommand _removeCommand;
        private RelayCommand _cancelCommand;
        private RelayCommand _restartCommand;
        private RelayCommand _closeBrowsersCommand;

        /// <summary>
        /// Built on first read of ViewModelItems. Its order is relied on by index elsewhere: 0 is
        /// browser detection, 1 is progress, 2 is the end page.
        /// </summary>
        private ReadOnlyCollection<ViewModelBase> viewItems;
        private ViewModelBase currentViewModel;
        private ViewModelBase welcomeViewModel;
        private Visibility isRemoveButtonVisible;
        private Visibility isCancelButtonVisible;
        private Visibility isRestartButtonVisible;
        private Visibility isCloseBrowsersButtonVisible;
        private string cancelButtonContent;
        private readonly ResourceManagerBase<string> _resourceManager;
        /// <summary>
        /// Must be set before Remove is used, because ExecuteUninstallation and SetFinalStep call
        /// it directly. App assigns it only for the interactive window.
        /// </summary>
        private CloseButtonHider closeButtonHider;
        /// <summary>
        /// Becomes true only in SetFinalStep after a successful uninstall and is read through
        /// IsRestarting.
        /// </summary>
        private bool isRestarting;
        private UILogger logger;
        private Visibility isHeaderVisible;
        private string restartButtonContent;
        private bool _isExecInProgress;

        #endregion

        #region PInvoke

        /// <summary>
        /// SetForegroundWindow is called by SetForeground below.
        /// </summary>
        [DllImport("user32.dll")]
        internal static extern IntPtr SetForegroundWindow(IntPtr hWnd);

        [DllImport("user32.dll")]
        internal static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);

        #endregion

        #region Life cycle management

        /// <summary>
        /// Remove, Cancel and the header keep the field default Visible, while Restart and Close
        /// Browsers start collapsed. The close-browsers field is set directly, so no change
        /// notification is raised for it here.
        /// </summary>
        public MainWindowViewModel()
        {
            IsExecutionInProgress = false;
            logger = new UILogger();
            WelcomeViewModel = new StartViewModel();
            _resourceManager = UninstallerResourceConverter.CreateResourceManager();
            IsRestartButtonVisible = Visibility.Collapsed;
            this.isCloseBrowsersButtonVisible = Visibility.Collapsed;
            // Captions come from the uninstaller resource manager. After a failed uninstall,
            // SetFinalStep swaps the cancel caption for a Close caption.
            CancelCommandContent = _resourceManager.GetResource("Button_Cancel_Content");
            RestartCommandContent = _resourceManager.GetResource("Button_Restart_Content");
            isRestarting = false;
        }

        #endregion

        #region Properties


        public ViewModelBase WelcomeViewModel
        {
            get
            {
                return this.welcomeViewModel;
            }

            set
            {
                // Skips notification when the reference is unchanged. A change also raises
                // CurrentViewModel, so views bound to either property are re-evaluated when the
                // welcome page is cleared.
                if (value == this.welcomeViewModel)
                {
                    return;
                }

                this.welcomeViewModel = value;
                this.OnPropertyChanged("CurrentViewModel");
                this.OnPropertyChanged("WelcomeViewModel");
            }
        }

        public ViewModelBase CurrentViewModel
        {
            get
            {
                return this.currentViewModel;
            }

            set
            {
                if (value == this.currentViewModel)
                {
                    return;
                }

                this.currentViewModel = value;
                this.OnPropertyChanged("CurrentViewModel");
            }
        }

        public ReadOnlyCollection<ViewModelBase> ViewModelItems
        {
            get
            {
                //
                // Check if working collection is create.
                // If not create all available view models.
                //
                if (this.viewItems == null)
                {
                    // Lazy creation lets GetViewModel and the index lookups work without an
                    // explicit CreateViewModels call.
                    CreateViewModels();
                }

                return this.viewItems;
            }
        }

        public CloseButtonHider CloseButtonHider
        {
            get { return closeButtonHider; }
            set { closeButtonHider = value; }
        }

        public Visibility IsCancelButtonVisible
        {
            get
            {
                return this.isCancelButtonVisible;
            }

            set
            {
                this.isCancelButtonVisible = value;
                this.OnPropertyChanged("IsCancelButtonVisible");
            }
        }

        public Visibility IsRemoveButtonVisible
        {
            get
            {
                return this.isRemoveButtonVisible;
            }

            set
            {
                this.isRemoveButtonVisible = value;
                this.OnPropertyChanged("IsRemoveButtonVisible");
            }
        }

        public Visibility IsRestartButtonVisible
        {
            get
            {
                return this.isRestartButtonVisible;
            }

            set
            {
                this.isRestartButtonVisible = value;
                this.OnPropertyChanged("IsRestartButtonVisible");
            }
        }
        
        public Visibility IsCloseBrowsersButtonVisible
        {
            get
            {
                return this.isCloseBrowsersButtonVisible;
            }

            set
            {
                this.isCloseBrowsersButtonVisible = value;
                this.OnPropertyChanged("IsCloseBrowsersButtonVisible");
            }
        }

        public Visibility IsHeaderVisible
        {
            get
            {
                return this.isHeaderVisible;
            }

            set
            {
                this.isHeaderVisible = value;
                this.OnPropertyChanged("IsHeaderVisible");
            }
        }


        #endregion

        #region Commands

        /// <summary>
        /// Returns the command to Remove(Uninstall) the product
        /// </summary>
        public ICommand RemoveCommand
        {
            get
            {
                if (_removeCommand == null)
                {
                    _removeCommand =
                        new RelayCommand(param => OnRemove());
                }
                return _removeCommand;
            }
        }

        /// <summary>
        /// Returns the command to cancel the operation
        /// </summary>
        public ICommand CancelCommand
        {
            get
            {
                if (_cancelCommand == null)
                {
                    _cancelCommand =
                        new RelayCommand(param => OnCancel());
                }
                return _cancelCommand;
            }
        }

        /// <summary>
        ///  Returns the command to restart the device
        /// </summary>
        public ICommand RestartCommand
        {
            get
            {
                if (_restartCommand == null)
                {
                    _restartCommand =
                        new RelayCommand(param => OnRestart());
                }
                return _restartCommand;
            }
        }
        
        public ICommand CloseBrowsersCommand
        {
            get
            {
                if (_closeBrowsersCommand == null)
                {
                    _closeBrowsersCommand =
                        new RelayCommand(param => OnCloseBrowsers());
                }
                return _closeBrowsersCommand;
            }
        }

        #endregion
        
        public string CancelCommandContent
        {
            get 
                { return cancelButtonContent; }
            set 
                { cancelButtonContent = value;
                    OnPropertyChanged("CancelCommandContent");
                }
        }
        
        public string RestartCommandContent
        {
            get
            { return restartButtonContent; }
            set
            {
                restartButtonContent = value;
                OnPropertyChanged("RestartCommandContent");
            }
        }

        /// <summary>
        /// This method gets a true value when the PC needs to be restarted
        /// </summary>
        public bool IsRestarting
        {
            get { return isRestarting; }
        }

        public bool IsExecutionInProgress
        {
            get { return _isExecInProgress; }
            // Only this class changes it. It turns true when the worker task starts and false when
            // the task ends, on Cancel and on Restart; the task's writes come from a worker
            // thread.
            private set
            {
                _isExecInProgress = value;
                OnPropertyChanged("IsExecutionInProgress");
            }
        }


        // This Method centers the window in the work area of the primary screen.
        private void CenterToScreen(Window window)
        {
            // Same arithmetic as MainWindow.CenterToScreen, applied to the window passed in.
            double workHeight = SystemParameters.WorkArea.Height;
            double windowWidth = SystemParameters.WorkArea.Width;
            window.Top = (workHeight - window.Height) / 2;
            window.Left = (windowWidth - window.Width) / 2;
        }

        /// <summary>
        /// Helper method to create all available view model to work with.
        /// </summary>
        public void CreateViewModels()
        {
            // OnRemove, ExecuteUninstallation and SetFinalStep read this list by position, so the
            // order below must stay. Calling the method again replaces the list with new page
            // instances.
            List<ViewModelBase> lst = new List<ViewModelBase>();
            
            lst.Add(new BrowserDetectionViewModel());
            lst.Add(new ProcessViewModel());            
            lst.Add(new EndViewModel());

            viewItems = new ReadOnlyCollection<ViewModelBase>(lst);
        }

        /// <summary>
        /// Shows the desired view model contained in the global 
        /// view model collection.
        /// </summary>
        /// <returns>The currently displayed view model</returns>
        public T ShowViewModel<T>() where T : ViewModelBase
        {
            // If no page of type T exists, GetViewModel gives null and that null becomes
            // CurrentViewModel.
            T viewModel = this.GetViewModel<T>();
            CurrentViewModel = viewModel;
            return viewModel;
        }

        /// <summary>
        /// Helper method to locate and return a view model which is
        /// already loaded in the collection.
        /// Some views need to access data represented by other view
        /// models. This enables interaction between view without using
        /// a direct reference between the views.
        /// </summary>
        /// <typeparam name="T">Type of requested view model</typeparam>
        /// <returns>The view model currently loaded in the global
        /// view model collection
        /// </returns>
        public T GetViewModel<T>() where T : ViewModelBase
        {
            // Matches by type, so the first page that is T or derives from it wins. With no match,
            // FirstOrDefault yields null and the cast through object keeps it null.
            return (T)(object)ViewModelItems.FirstOrDefault(p => p is T);
        }

        /// <summary>
        /// Called when use selects Remove (Uninstall)
        /// Transitions to next view
        /// </summary>
        internal void OnRemove()
        {
            this.logger.Info("Uninstaller:: OnRemove Start");
            // Clearing the welcome page also raises CurrentViewModel. Remove is hidden rather than
            // collapsed, so it keeps its layout space but cannot be pressed again.
            this.WelcomeViewModel = null;
            this.IsRemoveButtonVisible = Visibility.Hidden;            

            List<Process> browserProcesses = new List<Process>();
            // Counts processes by name whether or not they have a main window title. A browser
            // running only in the background therefore still leads to the browser-detection page,
            // even though KillBrowserProcesses skips processes without a title.
            browserProcesses.AddRange(Process.GetProcessesByName("chrome"));
            browserProcesses.AddRange(Process.GetProcessesByName("firefox"));
            browserProcesses.AddRange(Process.GetProcessesByName("iexplore"));
            browserProcesses.AddRange(Process.GetProcessesByName("iexplorer"));

            if (browserProcesses.Count > 0)
            {
                this.IsCloseBrowsersButtonVisible = Visibility.Visible;
                // Index 0 is the BrowserDetectionViewModel added first in CreateViewModels; the
                // cast fails if that order changes.
                BrowserDetectionViewModel uc = (BrowserDetectionViewModel)ViewModelItems[0];
                uc.CloseBrowsersMessage = _resourceManager.GetResource("Uninstaller_SubTitle");
                CurrentViewModel = uc;
            }
            else
            {
                ExecuteUninstallation();
            }

            this.logger.Info("Uninstaller:: OnRemove End");
        }

        private void ExecuteUninstallation()
        {
            // Index 1 is the progress page.
            this.CurrentViewModel = this.ViewModelItems[1];
            this.IsCancelButtonVisible = Visibility.Hidden;
            CloseButtonHider.Hide();
            // Set before the task starts, so from here on the window refuses to close through its
            // bound flag.
            IsExecutionInProgress = true;
            // The uninstall runs off the UI thread, and SetFinalStep and the flag reset run on
            // this same worker thread. If Execute throws, the task ends before SetFinalStep, and
            // IsExecutionInProgress stays true.
            Task.Run(() =>
            {
                bool isSucceeded = UninstallerCommand.Execute();
                SetFinalStep(isSucceeded);

                IsExecutionInProgress = false;
            });
        }

        internal void OnCloseBrowsers()
        {
            this.logger.Info("Uninstaller:: OnRemove Start");
            this.IsCloseBrowsersButtonVisible = Visibility.Collapsed;

            // Ends the browser windows found by name before the uninstall starts.
            this.KillBrowserProcesses();

            ExecuteUninstallation();
            this.logger.Info("Uninstaller:: OnCloseBrowsers End");
        }

        /// <summary>
        /// This method kills all running browsers
        /// </summary>
        internal void KillBrowserProcesses()
        {
            this.logger.Info("Uninstaller:: KillBrowserProcesses Start");
            Process[] runningProcesses = Process.GetProcesses();
            foreach (Process process in runningProcesses)
            {
                //if the browser has open windows
                if (!string.IsNullOrEmpty(process.MainWindowTitle))
                {
                    // Lower-casing the name lets any letter case of the four browser names match.
                    string processName = process.ProcessName.ToLower();
                    if (processName == "iexplore" ||
                        processName == "iexplorer" ||
                        processName == "chrome" ||
                        processName == "firefox")
                    {
                        // Kill ends the process at once instead of asking it to close.
                        process.Kill();
                    }
                }
            }
            this.logger.Info("Uninstaller:: KillBrowserProcesses End");
        }

        private void SetFinalStep(bool result)
        {
            //
            // Prepare final view
            //
            EndViewModel endViewModel = (EndViewModel)ViewModelItems[2];
            // Runs on the worker task. Index 2 is the EndViewModel from CreateViewModels.
            CurrentViewModel = endViewModel;
            IsHeaderVisible = Visibility.Hidden;
            IsCancelButtonVisible = Visibility.Visible;
            IsRemoveButtonVisible = Visibility.Collapsed;
            IsCloseBrowsersButtonVisible = Visibility.Collapsed;
            
            // On success both message lines are set, Restart is offered, isRestarting becomes true
            // and the restart-pending value is written through RegistryHelper. On failure only the
            // first line is set, Cancel is relabelled Close and isRestarting stays false.
            if (result)
            {
                this.logger.Info("Uninstaller:: SetFinalStep Success");
                endViewModel.UninstallationResultMessage = _resourceManager.GetResource("Uninstaller_RestartMessage_FirstLine");
                endViewModel.UninstallationResultMessageSecondLine = _resourceManager.GetResource("Uninstaller_RestartMessage_SecondLine");
                IsRestartButtonVisible = Visibility.Visible;
                this.isRestarting = true;

                RegistryHelper.GetInstance().SetRestartingPendingValue(true);
                this.logger.Info("Uninstaller::SetRestartingPendingValue: True");
            }
            else
            {
                this.logger.Info("Uninstaller:: SetFinalStep Fails");
                endViewModel.UninstallationResultMessage = _resourceManager.GetResource("Result_Error_Message");
                CancelCommandContent = _resourceManager.GetResource("Button_Close_Content");
            }

            // SetFinalStep runs on the worker task, so showing the title-bar close button is sent
            // to the UI thread with a blocking Invoke.
            Application.Current.Dispatcher.Invoke(() =>
            {
                CloseButtonHider.Show();
            });
        }

        /// <summary>
        /// Set the current App as the foreground window so that the GUI 
        /// is shown on the top of other windows.
        /// </summary>
        private static void SetForeground()
        {
            try
            {
                Process currentProcess = Process.GetCurrentProcess();
                IntPtr hWnd = currentProcess.MainWindowHandle;
                // MainWindowHandle is zero when the process has no main window, and then nothing
                // is done. Any exception from these calls is caught and ignored.
                if (hWnd != IntPtr.Zero)
                {
                    SetForegroundWindow(hWnd);
                }
            }
            catch (Exception)
            {
            }
        }

        #region handlers

        internal void OnCancel()
        {
            // Cleared before Shutdown so the window's Closing handler, which reads the bound flag,
            // does not cancel the close.
            IsExecutionInProgress = false;
            Application.Current.Shutdown();
        }

        internal void OnRestart()
        {
            IsExecutionInProgress = false;
            // Starts the Windows shutdown tool with /r to restart and /t 0 for no delay. No
            // console window appears because the shell is not used. The application itself is not
            // shut down here.
            ProcessStartInfo restartProcessInfo = new ProcessStartInfo("shutdown", "/r /t 0");
            restartProcessInfo.CreateNoWindow = true;
            restartProcessInfo.UseShellExecute = false;
            System.Diagnostics.Process.Start(restartProcessInfo);
        }

        #endregion

    }
}
