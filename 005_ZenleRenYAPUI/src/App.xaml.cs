/*
 * Starts the desktop UI: it reads the command line for a culture and a hidden-launch switch,
 * builds the main window and its view model, picks the first screen, then starts the flow manager
 * and a named-pipe IPC server. The static constructor runs before OnStartup, so the culture and
 * LaunchHidden are settled before any window exists. OnStartup decides the order in which the flow
 * manager and the pipe server start, depending on LaunchHidden. OnExit stops the input timer, the
 * server and the close-key disabler. Unhandled dispatcher exceptions are logged and end the
 * application.
 */
using System;
using System.Threading;
using System.Windows;
using System.Windows.Markup;
using ZenleRen.YAP.UI.ViewModels;
using ZenleRen.YAP.UI.Events;
using ZenleRen.YAP.UI.Support;
using ZenleRen.YAP.UI.Views;
using NLog;
using System.Globalization;
using ZenleRen.YAP.UI.IPC;

namespace ZenleRen.YAP.UI
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        static App()
        {
            // The static constructor runs once, before App is first used, so the culture set here
            // applies to every window created later on this thread.
            var logger = LogManager.GetCurrentClassLogger();

            var args = Environment.GetCommandLineArgs();
            for (var index = 0; index < args.Length; index++)
            {
                if (args[index] == "-l")
                {
                    // "-l" always consumes the next argument. If "-l" is the last argument, index
                    // passes the end and the loop stops.
                    index++;
                    if (index < args.Length && args[index] != null)
                    {
                        // A value after "-l" that is not a numeric culture ID is logged and
                        // ignored.
                        int language;
                        if (!int.TryParse(args[index], out language))
                        {
                            logger.Error("OnStartup::Language Not Found " + args[index]);
                            continue;
                        }
                        try
                        {
                            // Throws CultureNotFoundException for numbers that are not a known
                            // culture identifier. The catch logs it, and the thread keeps its
                            // previous culture.
                            var culture = new CultureInfo(language);
                            Thread.CurrentThread.CurrentCulture = culture;
                            Thread.CurrentThread.CurrentUICulture = culture;
                        }
                        catch (CultureNotFoundException e)
                        {
                            logger.Error("OnStartup::Language Not Found " + e.Message);
                        }
                    }
                }
                else if (args[index] == "-h")
                {
                    // "-h" takes no value. It only makes OnStartup take the hidden path.
                    LaunchHidden = true;
                }
            }

            // WPF elements format bound values with their Language property, not the thread
            // culture, so the default is changed here to match the culture chosen above. Because
            // this is a static constructor, the override is registered exactly once.
            FrameworkElement.LanguageProperty.OverrideMetadata(
                typeof(FrameworkElement),
                new FrameworkPropertyMetadata(
                    XmlLanguage.GetLanguage(CultureInfo.CurrentCulture.IetfLanguageTag)));

            logger.Debug("--------------- App Constructor -----------------");
        }
        
        protected override void OnStartup(StartupEventArgs e)
        {
            try
            {
                base.OnStartup(e);
                var logger = LogManager.GetCurrentClassLogger();
                logger.Debug("--------------- Begin OnStartup -----------------");
                this.mainWindow = new MainWindowView();
                this.mainWindowViewModel = new MainWindowViewModel(this.mainWindow);
                logger.Debug("--------------- Prepare Window to Show -----------------");

                // flowManager must be assigned before the next call, which reads its
                // WelcomeScreenDismissed property.
                flowManager = FlowManager.GetInstance();

                ShowWellcomeScreenOrStartWaitingForAnInput();

                if (!LaunchHidden)
                {
                    logger.Debug("--------------- Before Show Window -----------------");
                    mainWindowViewModel.ShowWindow(true);
                    logger.Debug("--------------- After Show Window -----------------");

                    // The SHOW event is queued before flowManager.Start, so it is waiting when the
                    // flow manager begins running. The hidden path queues no such event.
                    var showEvent = new IPCEvent(new IPCMessagePayload()) { Command = IPCCommand.SHOW.ToString() };
                    FlowManager.GetInstance().InsertEvent(showEvent);

                    logger.Debug("--------------- Before Start FlowManager -----------------");
                    flowManager.Start();
                    logger.Debug("--------------- After Start FlowManager -----------------");

                    logger.Debug("--------------- Before Start PipeServerChannel-----------------");
                    // When visible, the flow manager starts before the pipe server. When hidden,
                    // the order is reversed.
                    serverChannel = new PipeServerChannel();
                    server = new IPCServer(serverChannel);
                    server.Start();

                    logger.Debug("--------------- After Start PipeServerChannel-----------------");
                }
                else
                {
                    logger.Debug("--------------- Launch Window Hidden -----------------");
                    logger.Debug("--------------- Before Start PipeServerChannel-----------------");
                    serverChannel = new PipeServerChannel();
                    server = new IPCServer(serverChannel);
                    server.Start();
                    logger.Debug("--------------- After Start PipeServerChannel-----------------");

                    logger.Debug("--------------- Before Start FlowManager -----------------");
                    flowManager.Start();
                    logger.Debug("--------------- After Start FlowManager -----------------");

                }

                // keyDisabler is created when the field is initialised, so it exists here and in
                // OnExit.
                this.keyDisabler.Start();

                logger.Debug("--------------- Start SetupNlogConfiguration -----------------");
                UILogger.SetupNlogConfiguration();
                logger.Debug("--------------- End OnStartup-----------------");
            }
            catch (Exception ex)
            {
                // Any startup failure is only logged. The application keeps running with whatever
                // was set up before the throw.
                var log = new UILogger();
                log.Debug("ERROR: App.xaml.cs Exception: " + ex);
            }
        }

        protected override void OnExit(ExitEventArgs e)
        {
            UILogger logger = new UILogger();
            logger.Debug("OnExit");
            // The input timer is stopped only when lock-screen mode is on.
            if (LastInputInfoHelper.IsShowLockScreen)
            {
                LastInputInfoHelper.StopLastInputInfoTimer();
            }
            base.OnExit(e);
            logger.Debug("OnExit after base OnExit()");

            try
            {
                server.Stop();
                this.keyDisabler.Stop();
            }
            catch(Exception ex)
            {
                logger.Debug("OnExit exception stopping server: " + ex.Message);
            }
            logger.Debug("OnExit after server stop");
        }

        private void App_DispatcherUnhandledException(object sender, System.Windows.Threading.DispatcherUnhandledExceptionEventArgs args)
        {
            var logger = new UILogger();

            logger.Error("App_DispatcherUnhandledException::Exception: " + args.Exception.Message);
            logger.Error("App_DispatcherUnhandledException::StackTrace " + args.Exception.StackTrace);
            if (args.Exception.InnerException != null)
            {
                logger.Error("App_DispatcherUnhandledException::InnerException: " + args.Exception.InnerException.Message);
            }

            // Marking the exception handled keeps WPF from applying its default crash handling.
            // The shutdown that follows still ends the application.
            args.Handled = true;

            Application.Current.Shutdown();
        }

        //You will need to call this function if you want to start waiting for the input that will trigger events.
        private void ShowWellcomeScreenOrStartWaitingForAnInput()
        {
            // The welcome screen appears only when the registry value is true and the flow manager
            // has not already recorded a dismissal. If either condition fails, the welcome screen
            // is marked dismissed.
            var showWelcomeScreenValue = RegistryHelper.GetInstance().GetShowWelcomeScreenValue();
            var flowManagerWelcomeScreenDismissed = flowManager.WelcomeScreenDismissed;

            var showWelcomeScreen = showWelcomeScreenValue && !flowManagerWelcomeScreenDismissed;

            if (showWelcomeScreen)
            {
                //show welcome screen
                mainWindowViewModel.ShowViewModel<WelcomeViewModel>(true);
                flowManager.UserInputDetected = true;
            }
            else
            {
                flowManager.WelcomeScreenDismissed = true;

                if (LastInputInfoHelper.IsShowLockScreen)
                {
                    // In lock-screen mode, the Please Wait screen is shown and user input is
                    // treated as already detected, so no input timer is started.
                    mainWindowViewModel.ShowViewModel<PleaseWaitViewModel>(false);
                    flowManager.UserInputDetected = true;
                }
                else
                {
                    // Otherwise, the last-input timer is started with an argument of 1000, and the
                    // waiting screen is shown without setting UserInputDetected.
                    LastInputInfoHelper.StartLastInputInfoTimer(1000);
                    mainWindowViewModel.ShowViewModel<WaitingUserInputViewModel>(false);
                }
            }
        }

        private ServerChannel serverChannel;
        private IPCServer server;

        private ILoginReactor loginReactor;
        private UILogger uiLogger;

        private CloseKeysDisabler keyDisabler = new CloseKeysDisabler();

        private FlowManager flowManager;

        Views.MainWindowView mainWindow;
        MainWindowViewModel mainWindowViewModel;

        /// <summary>
        /// Static because it is set by the static constructor before any App instance exists.
        /// </summary>
        static bool LaunchHidden = false;
    }
}
