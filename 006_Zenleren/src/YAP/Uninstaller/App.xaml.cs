/*
 * Starts the uninstaller as a single instance and picks one of two paths. Without /silent it shows
 * MainWindow bound to a MainWindowViewModel, whose commands drive the rest. With /silent it kills
 * browser windows, runs UninstallerCommand.Execute on the startup thread and exits with a code.
 * Any exception during startup is logged and ends the process with code 42.
 */
namespace Zenleren.Yap.Uninstaller
{
    using System;
    using System.Threading;
    using System.Windows;
    using ZenleRen.YAP.UI;
    using ZenleRen.YAP.Uninstaller.ViewModels;

    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        private MainWindowViewModel mainWindowViewModel;
        private Mutex myMutex;
        private bool isSilentMode;
        
        protected override void OnStartup(StartupEventArgs e)
        {
            UILogger logger = new UILogger();
            try
            {
                bool firstRun;
                // Asks for initial ownership of a named system-wide mutex. firstRun is false when
                // another process already holds that name, so a second launch exits at once.
                myMutex = new Mutex(true, "ZenleRen.TrueKey.Uninstaller", out firstRun);
                if (!firstRun)
                {
                    //kill own instance if one is already running
                    Current.Shutdown();
                    return;
                }
                isSilentMode = false;
                // The first argument is the executable path. An argument equal to /silent in any
                // letter case turns on silent mode.
                foreach (string arg in Environment.GetCommandLineArgs())
                {
                    if (arg.Equals("/silent", StringComparison.InvariantCultureIgnoreCase))
                    {
                        isSilentMode = true;
                    }
                }
                base.OnStartup(e);

                var window = new MainWindow();
                // Binds IsOperationProgress to the DataContext's IsExecutionInProgress so
                // Window_Closing can refuse to close during an uninstall. In silent mode no
                // DataContext is set, so the binding has no source.
                window.SetBinding(global::Zenleren.Yap.Uninstaller.MainWindow.IsOperationProgressProperty, new System.Windows.Data.Binding("IsExecutionInProgress"));

                CloseButtonHider closeHider = new CloseButtonHider(window);

                this.mainWindowViewModel = new MainWindowViewModel();
                if (!isSilentMode)
                {
                    logger.Info("Uninstaller::OnStartup. Silent mode = false");
                    window.DataContext = this.mainWindowViewModel;
                    this.mainWindowViewModel.CloseButtonHider = closeHider;
                    window.Show();
                }
                else
                {
                    logger.Info("Uninstaller::OnStartup. Silent mode = true");
                    window.ShowInTaskbar = false;
                    this.mainWindowViewModel.KillBrowserProcesses();
                    bool success = UninstallerCommand.Execute();
                    if (success)
                    {
                        RegistryHelper.GetInstance().SetRestartingPendingValue(true);
                    }
                    //we set the exit code in case of failure
                    if (success)
                    {
                        RegistryHelper.GetInstance().SetRestartingPendingValue(true);
                    }
                    // Exit code is 1 after a successful uninstall and 42 after a failed one,
                    // matching the 42 used by the exception handler below.
                    int exitCode = success ? 1 : 42;
                    Current.Shutdown(exitCode);
                }
            }
            catch (Exception ex)
            {
                logger.Error("Uninstaller::OnStartup. Error details: " + ex.Message);
                Current.Shutdown(42);
            }
        }

        protected override void OnExit(ExitEventArgs e)
        {
            UILogger logger = new UILogger();
            logger.Debug("Uninstaller::OnExit");
            base.OnExit(e);
            logger.Info("OnExit after base OnExit()");
        }
    }
}
