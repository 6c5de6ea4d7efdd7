/*
 * Code-behind for a topmost WPF window that turns Windows power, display and USB events into flow
 * events and keeps its own layout in place. Once the window handle exists, a message hook blocks
 * system-menu moves. The hook posts PowerEvents for suspend, resume and connected-standby display
 * changes, and camera-refresh notifications for USB arrivals and removals. Two power-request
 * handle fields are zero while nothing is held and are zeroed again on release. Load,
 * display-settings and size changes re-run button sizing, move the feedback element clear of the
 * login button in portrait, and recenter through the view model.
 */
using ZenleRen.YAP.UI.Common;
using ZenleRen.YAP.UI.Events;
using ZenleRen.YAP.UI.Support;
using ZenleRen.YAP.UI.ViewModels;
using Microsoft.Win32;
using NLog;
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;

namespace ZenleRen.YAP.UI.Views
{
    public partial class MainWindowView : Window
    {
        #region Attributes

        /// <summary>
        /// Win32 window-message and WM_POWERBROADCAST event codes that WndProc switches on, named
        /// as in the Windows headers.
        /// </summary>
        private const int WM_SYSCOMMAND = 0x0112;
        private const int SC_MOVE = 0xF010;
        private const int WM_POWERBROADCAST = 0x0218;
        private const int WM_DEVICECHANGE = 0x0219;
        private const int PBT_APMQUERYSUSPEND = 0x0000;
        private const int PBT_APMQUERYSTANDBY = 0x0001;
        private const int PBT_APMQUERYSUSPENDFAILED = 0x0002;
        private const int PBT_APMQUERYSTANDBYFAILED = 0x0003;
        private const int PBT_APMSUSPEND = 0x0004;
        private const int PBT_APMSTANDBY = 0x0005;
        private const int PBT_APMRESUMECRITICAL = 0x0006;
        private const int PBT_APMRESUMESUSPEND = 0x0007;
        private const int PBT_APMRESUMESTANDBY = 0x0008;
        private const int PBT_APMBATTERYLOW = 0x0009;
        private const int PBT_APMRESUMEAUTOMATIC = 0x0012;
        private const int PBT_POWERSETTINGCHANGE = 0x8013;
        /// <summary>
        /// Values of the console display-state setting read from a PBT_POWERSETTINGCHANGE payload.
        /// </summary>
        private const uint DISPLAY_STATE_OFF = 0;
        private const uint DISPLAY_STATE_ON = 1;
        /// <summary>
        /// Version and flag written into each POWER_REQUEST_CONTEXT, so the request carries a plain
        /// reason string.
        /// </summary>
        private const uint POWER_REQUEST_CONTEXT_VERSION = 0;
        private const uint POWER_REQUEST_CONTEXT_SIMPLE_STRING = 1;
        /// <summary>
        /// Handle returned when registering for display-state notifications; it is set only on
        /// machines that report AoAc capability.
        /// </summary>
        private IntPtr hPowerSrc;
        /// <summary>
        /// Power request held after the display turns back on; IntPtr.Zero means none is held,
        /// which the display on and off branches both check.
        /// </summary>
        internal IntPtr _PowerRequest;
        /// <summary>
        /// Separate request used by EnableConstantDisplayAndPower, so it never disturbs the
        /// display-state request above; zero means none is held.
        /// </summary>
        internal IntPtr _PowerRequestOnSuspend;
        static Logger logger;
        private bool isActiveWin = true;
        /// <summary>
        /// One-shot guard so AdjustSizeButtons widens the buttons only once, after they first have
        /// a real width.
        /// </summary>
        private bool areButtonsResized;
        
        #endregion
                
        #region Constructor
        public MainWindowView()
        {
            try
            {
                // The static logger is assigned here, so any handler that logs needs at least one
                // instance to have been constructed.
                logger = LogManager.GetCurrentClassLogger();
                logger.Debug("MainWindowView Constructor");
                InitializeComponent();
                logger.Debug("MainWindowView Constructor after InitializeComponent");

                // The message hook and power registration need an HWND, which exists only from
                // SourceInitialized on, so they are set up there and not here.
                this.SourceInitialized += Window_SourceInitialized;
                this.Loaded += YAPUIMainWnd_Loaded;
                this.Topmost = true;
                
                // This static system event is also fired for display changes while the window is
                // hidden, and it re-runs the layout and centering.
                Microsoft.Win32.SystemEvents.DisplaySettingsChanged += SystemEvents_DisplaySettingsChanged;
                
                areButtonsResized = false;
                logger.Debug("MainWindowView Constructor end");
            }
            catch (Exception e)
            {
                string innerException = e.InnerException != null ? e.InnerException.Message : string.Empty;
                // Failures are logged with the inner exception's message and then rethrown, so
                // construction still fails for the caller.
                logger.Error("MainWindowView Constructor. Error Details: " + e.Message + "\\nStack Trace: " + e.StackTrace + "\\nInner Exception: " + innerException);
                throw;
            }
           
            areButtonsResized = false;
            
        }
        #endregion

        #region Event Handlers(Loaded, PowerResume, SystemEvents_DisplaySettingChanged, SizeChanged, IsActiveChanged)

        void YAPUIMainWnd_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                logger.Debug("YAPUIMainWnd_Loaded");

                // Disable WPF handling of Tablet Windows 7 feature.
                InkInputHelper.DisableWPFTabletSupport();

                OperatingSystem osVersion = Environment.OSVersion;
                if (osVersion.Platform == PlatformID.Win32NT)
                {
                    // Version 6.2 and 6.3 are Windows 8 and 8.1; only there is the touch-keyboard
                    // focus tracking switched on.
                    if ((osVersion.Version.Major == 6 && osVersion.Version.Minor == 2) ||
                        (osVersion.Version.Major == 6 && osVersion.Version.Minor == 3))
                    {
                        // Creates the COM input-panel configuration object by its CLSID;
                        // EnableFocusTracking lets the touch keyboard follow focus in text fields.
                        InputPanelConfigurationLib.InputPanelConfiguration inputPanelConfig = (InputPanelConfigurationLib.InputPanelConfiguration)Activator.CreateInstance(Marshal.GetTypeFromCLSID(new Guid("2853ADD3-F096-4C63-A78F-7FA3EA837FB7")));
                        inputPanelConfig.EnableFocusTracking();
                    }
                }

                // First layout pass, run once the controls have real sizes.
                MoveFeedback();
               

                logger.Debug("YAPUIMainWnd_Loaded End");
            }
            catch (Exception ex)
            {
                string innerException = ex.InnerException != null ? ex.InnerException.Message : string.Empty;
                logger.Error("MainWindowView Loaded. Error Details: " + ex.Message + "\\nStack Trace: " + ex.StackTrace + "\\nInner Exception: " + innerException);
                throw;
            }

        }

        void Window_SourceInitialized(object sender, System.EventArgs e)
        {
            logger.Debug("Window_SourceInitialized");

            // Power mode changes come in through both this managed event and WM_POWERBROADCAST in
            // WndProc, so one suspend or resume can be posted from both paths.
            Microsoft.Win32.SystemEvents.PowerModeChanged += SystemEvents_PowerModeChanged;

            // Suspend/resume signal registering

            // check if the computer have CAPPABILITIES
            PowerState.SYSTEM_POWER_CAPABILITIES power;
            WindowInteropHelper wiHelper = new WindowInteropHelper(this);
            // Display-state notifications are registered only when the power capabilities report
            // AoAc (connected standby), since that is where PBT_POWERSETTINGCHANGE display events
            // drive the RESUME and CSTANDBY flow below.
            if (PowerState.GetPwrCapabilities(out power))
            {
                if (power.AoAc)
                {
                    hPowerSrc = PowerState.RegisterPowerSettingNotification(wiHelper.Handle, ref PowerState.GUID_CONSOLE_DISPLAY_STATE, 0);
                }
            }

            System.Windows.Interop.HwndSource source = System.Windows.Interop.HwndSource.FromHwnd(wiHelper.Handle);
            // Every message for this window now passes through WndProc before WPF handles it.
            source.AddHook(WndProc);

            // Register to receive Usb notification
            UsbNotification.RegisterUsbDeviceNotification(source.Handle);

            logger.Debug("Window_SourceInitialized End");
        }

        /// <summary>
        /// Always returns zero. It sets handled only to block the move command, so all other
        /// messages, power and device ones included, still reach default processing after being
        /// observed.
        /// </summary>
        private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            switch (msg)
            {
                case WM_SYSCOMMAND:
                    // The low four bits of a WM_SYSCOMMAND wParam are used by the system, so they
                    // are masked off before comparing to SC_MOVE.
                    int command = wParam.ToInt32() & 0xfff0;
                    if (command == SC_MOVE)
                    {
                        // Marking the move command handled stops it from reaching the window, so
                        // the user cannot drag or move it from the system menu.
                        handled = true;
                    }
                    break;

                case WM_POWERBROADCAST:
                    {
                        FlowManager flowManager = FlowManager.GetInstance();
                        logger.Debug("WM_POWERBROADCAST: wParam: " + wParam.ToString());
                        switch (wParam.ToInt32())
                        {
                            // These power events are received but need no flow action.
                            case PBT_APMQUERYSTANDBY:
                                break;
                            case PBT_APMQUERYSUSPENDFAILED:
                                break;
                            case PBT_APMQUERYSTANDBYFAILED:
                                break;
                            case PBT_APMSTANDBY:
                                break;
                            case PBT_APMRESUMESTANDBY:
                                break;
                            case PBT_APMBATTERYLOW:
                                break;
                            case PBT_APMQUERYSUSPEND:
                                logger.Debug("WM_POWERBROADCAST: QUERYSUSPEND");
                                break;
                            // Each resume-type broadcast here posts its own RESUME event, so one
                            // wake-up can queue several of them.
                            case PBT_APMRESUMECRITICAL: // delayed by System
                                logger.Debug("WM_POWERBROADCAST: PBT_APMRESUMECRITICAL");
                                HandleResume();
                                break;
                            case PBT_APMRESUMEAUTOMATIC: //always send when a resume occurs (after critical)
                                logger.Debug("WM_POWERBROADCAST: PBT_APMRESUMEAUTOMATIC");
                                HandleResume();
                                break;
                            case PBT_APMRESUMESUSPEND:
                                logger.Debug("WM_POWERBROADCAST: RESUME");
                                HandleResume();
                                break;
                            case PBT_APMSUSPEND:
                                logger.Debug("WM_POWERBROADCAST: SUSPEND");
                                // Suspend clears any pending flow events before queuing SUSPEND,
                                // while resume only appends.
                                flowManager.CleanAndInsertEvent(new PowerEvent(PowerEvent.EventType.SUSPEND));
                                break;
                            case PBT_POWERSETTINGCHANGE:
                                {
                                    logger.Debug("RECEIVING PBT_POWERSETTINGCHANGE...");
                                    try
                                    {
                                        // The broadcast payload is a POWERBROADCAST_SETTING header
                                        // followed by DataLength bytes of setting data.
                                        PowerState.POWERBROADCAST_SETTING PBSetting = (PowerState.POWERBROADCAST_SETTING)Marshal.PtrToStructure(lParam, typeof(PowerState.POWERBROADCAST_SETTING));
                                        //Calculate the address of the new parameter block
                                        IntPtr newOffset = (IntPtr)((lParam.ToInt64() + Marshal.SizeOf(PBSetting)));
                                        logger.Debug("POWERSETTING " + PBSetting.PowerSetting);
                                        logger.Debug("DataLength " + PBSetting.DataLength);

                                        // Only the console display-state setting is acted on; any
                                        // other setting GUID is only logged.
                                        if (PBSetting.PowerSetting == PowerState.GUID_CONSOLE_DISPLAY_STATE)
                                        {
                                            // The display state must be exactly a 4-byte integer
                                            // before it is read as a uint; any other length is
                                            // ignored.
                                            if ((ulong)PBSetting.DataLength == (ulong)Marshal.SizeOf(typeof(Int32)))
                                            {
                                                // Reads the status from lParam plus the marshaled
                                                // size of the header struct, the address computed
                                                // just above.
                                                uint status = (uint)(Marshal.PtrToStructure(newOffset, typeof(uint)));
                                                logger.Debug("STATUS: " + status);


                                                switch (status)
                                                { 
                                                    case DISPLAY_STATE_ON:
                                                        {
                                                            logger.Debug("Resuming from CONNECTED STAND BY...");
                                                            // The request is created only when none is held, so
                                                            // a repeated display-on while one is held creates
                                                            // nothing and queues no second RESUME.
                                                            if (_PowerRequest == IntPtr.Zero)
                                                            {
                                                                logger.Debug("Setting PowerRequests...");
                                                                PowerState.POWER_REQUEST_CONTEXT powerrequestcontext = new PowerState.POWER_REQUEST_CONTEXT();
                                                                powerrequestcontext.Version = POWER_REQUEST_CONTEXT_VERSION;
                                                                powerrequestcontext.Flags = POWER_REQUEST_CONTEXT_SIMPLE_STRING;
                                                                powerrequestcontext.SimpleReasonString = "BCA needs some extra time";
                                                                _PowerRequest = PowerState.PowerCreateRequest(ref powerrequestcontext);
                                                                if (_PowerRequest != IntPtr.Zero)
                                                                {
                                                                    logger.Debug("PowerCreateRequest Successful...");
                                                                    // Asks the system to keep executing with the reason
                                                                    // string above. If creation returned zero, this step
                                                                    // is skipped, but RESUME is still queued below.
                                                                    bool bResult = PowerState.PowerSetRequest(_PowerRequest, PowerState.PowerRequestType.PowerRequestExecutionRequired);
                                                                    logger.Debug("PowerSetRequest Result: " + bResult);
                                                                }
                                                                // Unlike the other branches, this one posts through
                                                                // the view model's FlowManager, so DataContext must
                                                                // be a ViewModelBase here.
                                                                ViewModelBase mainWindowViewModel = this.DataContext as ViewModelBase;
                                                                mainWindowViewModel.FlowManager.InsertEvent(new PowerEvent(PowerEvent.EventType.RESUME));
                                                            }
                                                        }
                                                        break;

                                                    case DISPLAY_STATE_OFF:
                                                        {
                                                            logger.Debug("Going to Connected Stand By...");
                                                            // Acts only if a request is held, so it pairs with
                                                            // display-on. For example, on then off then on
                                                            // creates, releases, then creates again.
                                                            if (_PowerRequest != IntPtr.Zero)
                                                            {
                                                                logger.Debug("Clearing PowerRequests ON STAND BY...");
                                                                ViewModelBase mainWindowViewModel = this.DataContext as ViewModelBase;
                                                                // Pending flow events are cleared before CSTANDBY,
                                                                // the same way suspend is handled.
                                                                mainWindowViewModel.FlowManager.CleanAndInsertEvent(new PowerEvent(PowerEvent.EventType.CSTANDBY));
                                                                PowerState.PowerClearRequest(_PowerRequest, PowerState.PowerRequestType.PowerRequestExecutionRequired);
                                                                PowerState.CloseHandle(_PowerRequest);
                                                                // Zeroing the field lets the next display-on create
                                                                // a fresh request.
                                                                _PowerRequest = IntPtr.Zero;
                                                            }

                                                        }
                                                        break;
                                                }
                                            }
                                        }

                                        
                                    }
                                    catch (Exception ex)
                                    {
                                        // Any failure while parsing or acting on the setting is
                                        // logged and swallowed, so the hook still returns
                                        // normally.
                                        logger.Debug("UI: Dammed! Exception received:" + ex.ToString());
                                    }
                                }
                                break;
                        }
                    }
                    break;
                case WM_DEVICECHANGE:
                    try
                    {
                        logger.Debug("UI: UsbNotification.WmDevicechange:");
                        switch ((int)wParam)
                        {
                            case UsbNotification.DbtDevicearrival:
                                logger.Debug("UI: UsbNotification.WmDevicechange: DbtDevicearrival");
                                // The header's device type is read first because it decides which
                                // larger structure lParam actually points to.
                                UsbNotification.DEV_BROADCAST_HDR devType = (UsbNotification.DEV_BROADCAST_HDR)Marshal.PtrToStructure(lParam, typeof(UsbNotification.DEV_BROADCAST_HDR));

                                if ((ulong)devType.dbch_devicetype == UsbNotification.DbtDevtypDeviceinterface)
                                {
                                    // The same pointer is re-read as the device-interface
                                    // structure only once the type says it is one.
                                    UsbNotification.DEV_BROADCAST_INTERFACE devInterface = (UsbNotification.DEV_BROADCAST_INTERFACE)Marshal.PtrToStructure(lParam, typeof(UsbNotification.DEV_BROADCAST_INTERFACE));

                                    // Any arrival in the USB device interface class triggers a
                                    // camera refresh, whether or not the device is a camera.
                                    if (devInterface.ClassGuid == UsbNotification.GuidDevinterfaceUSBDevice)
                                    {
                                        logger.Debug("WmDevicechange:: Refreshing Cameras...");
                                        FlowManager.GetInstance().InsertEvent(new OnVideoDeviceChangeNotification());
                                    }
                                }

                                break;
                            // Removal follows the same steps as arrival, so unplugging also
                            // refreshes the camera list.
                            case UsbNotification.DbtDeviceremovecomplete:
                                logger.Debug("UI: UsbNotification.WmDevicechange: DbtDeviceremovecomplete");
                                UsbNotification.DEV_BROADCAST_HDR dbchdr = (UsbNotification.DEV_BROADCAST_HDR)Marshal.PtrToStructure(lParam, typeof(UsbNotification.DEV_BROADCAST_HDR));

                                if ((ulong)dbchdr.dbch_devicetype == UsbNotification.DbtDevtypDeviceinterface)
                                {
                                    logger.Debug("UI: UsbNotification.WmDevicechange: UsbNotification.DbtDevtypDeviceinterface");
                                    UsbNotification.DEV_BROADCAST_INTERFACE devInterface = (UsbNotification.DEV_BROADCAST_INTERFACE)Marshal.PtrToStructure(lParam, typeof(UsbNotification.DEV_BROADCAST_INTERFACE));

                                    if (devInterface.ClassGuid == UsbNotification.GuidDevinterfaceUSBDevice)
                                    {
                                        logger.Debug("WmDevicechange:: Refreshing Cameras...");
                                        FlowManager.GetInstance().InsertEvent(new OnVideoDeviceChangeNotification());
                                    }
                                }
                                break;
                            default:
                                break;
                        }
                    }
                    catch (Exception e) 
                    {
                        // Device parsing errors are logged and dropped so that message processing
                        // continues.
                        logger.Error("UsbNotification.WmDevicechange Exception received:" + e.Message);
                    }
                    break;
            }
            return IntPtr.Zero;
        }

        /// <summary>
        /// Posts through the FlowManager singleton and appends, keeping any events already queued.
        /// </summary>
        static void HandleResume()
        {
            FlowManager flowManager = FlowManager.GetInstance();
            flowManager.InsertEvent(new PowerEvent(PowerEvent.EventType.RESUME));
        }

        /// <summary>
        /// True acquires one request that keeps both execution and the system required; a second
        /// true while it is held does nothing. False clears both request types, closes the handle
        /// and resets the field to zero.
        /// </summary>
        void EnableConstantDisplayAndPower(bool enableConstantDisplayAndPower)
        {
            if (enableConstantDisplayAndPower)
            {
                if (_PowerRequestOnSuspend == IntPtr.Zero)
                {
                    FlowManager flowManager = FlowManager.GetInstance();
                    logger.Debug("EnablingConstantDisplayAndPower...");
                    PowerState.POWER_REQUEST_CONTEXT powerrequestcontext = new PowerState.POWER_REQUEST_CONTEXT();
                    powerrequestcontext.Version = POWER_REQUEST_CONTEXT_VERSION;
                    powerrequestcontext.Flags = POWER_REQUEST_CONTEXT_SIMPLE_STRING;
                    powerrequestcontext.SimpleReasonString = "Continuous measurement";
                    _PowerRequestOnSuspend = PowerState.PowerCreateRequest(ref powerrequestcontext);
                    PowerState.PowerSetRequest(_PowerRequestOnSuspend, PowerState.PowerRequestType.PowerRequestExecutionRequired);
                    PowerState.PowerSetRequest(_PowerRequestOnSuspend, PowerState.PowerRequestType.PowerRequestSystemRequired);
                }
            }
            else
            {
                PowerState.PowerClearRequest(_PowerRequestOnSuspend, PowerState.PowerRequestType.PowerRequestExecutionRequired);
                PowerState.PowerClearRequest(_PowerRequestOnSuspend, PowerState.PowerRequestType.PowerRequestSystemRequired);
                PowerState.CloseHandle(_PowerRequestOnSuspend);
                _PowerRequestOnSuspend = IntPtr.Zero;
            }
        }


        void SystemEvents_PowerModeChanged(object sender, Microsoft.Win32.PowerModeChangedEventArgs _e)
        {
            
            FlowManager flowManager = FlowManager.GetInstance();
            logger.Debug("SystemEvents_PowerModeChanged");
            // Only Suspend and Resume are acted on; StatusChange and other modes are logged and
            // ignored.
            if (_e.Mode == PowerModes.Suspend)
            {
                logger.Debug("SystemEvents_PowerModeChanged: SUSPEND");
                // The PowerModes value is passed straight into PowerEvent, unlike the
                // WM_POWERBROADCAST path, which uses PowerEvent.EventType.
                flowManager.CleanAndInsertEvent(new PowerEvent(_e.Mode));
            }
            else if (_e.Mode == PowerModes.Resume)
            {
                logger.Debug("SystemEvents_PowerModeChanged: RESUME");
                HandleResume();
            }
        }

        private void SystemEvents_DisplaySettingsChanged(object sender, EventArgs e)
        {
            // Resolution or orientation changes can flip between landscape and portrait, so the
            // feedback placement and centering are redone.
            this.MoveFeedback();
            this.CenterToScreen();
        }
      
        private void MainWindowView_OnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            this.MoveFeedback();
            this.CenterToScreen();
        }

        private void cmdCamera_Click(object sender, RoutedEventArgs e) {
         }

        /// <summary>
        /// Gets or sets the Is Active property.
        /// </summary>
        public bool IsActiveWin
        {
            get
            {
                return isActiveWin;
            }
            set
            {
                if (isActiveWin != value)
                {
                    isActiveWin = value;
                }
            }
        }

        #endregion

        public void AdjustSizeButtons()
        {
            // Runs only before the first resize and only once cmdLogin has been laid out; before
            // layout, ActualWidth is zero and the call does nothing.
            if (areButtonsResized == false && cmdLogin.ActualWidth > 0)
            {
                // Get Actual width for cmdLogin
                if (cmdLogin.ActualWidth > cmdEnroll.ActualWidth)
                {
                    cmdEnroll.Width = cmdLogin.ActualWidth;
                    cmdLogin.Width = cmdLogin.ActualWidth;

                    // resize extra 10 pixels on each side...
                    cmdEnroll.Width = cmdEnroll.Width + (10 * 2);
                    cmdLogin.Width = cmdLogin.Width + (10 * 2);
                }
                else
                {
                    cmdLogin.Width = cmdEnroll.ActualWidth;
                    cmdEnroll.Width = cmdEnroll.ActualWidth;

                    // resize extra 10 pixels on each side...
                    cmdEnroll.Width = cmdEnroll.Width + (10 * 2);
                    cmdLogin.Width = cmdLogin.Width + (10 * 2);
                }
                // Set only after a real resize, so later text or size changes leave the widths
                // fixed.
                areButtonsResized = true;
            }
        }
        public void MoveFeedback()
        {
            // Button widths are settled first, because the overlap check below reads
            // cmdLogin.ActualWidth.
            AdjustSizeButtons();
            // In landscape, the feedback keeps its default position; only portrait needs the
            // overlap shift.
            if (SystemParameters.PrimaryScreenWidth > SystemParameters.PrimaryScreenHeight)
            {
                MainFeedback.Margin = new Thickness(0, 0, 0, 0);
            }
            else
            {
                // With both buttons shown, the feedback may collide with the login button;
                // otherwise its margin is reset.
                if (cmdEnroll.IsVisible && cmdLogin.IsVisible)
                {
                    // MainFeedback: Move if it is necessary
                    Point origin = MainFeedback.TransformToAncestor(this).Transform(new Point(0, 0));
                    Point pointBtnApriDa = cmdLogin.TransformToAncestor(this).Transform(new Point(0, 0));

                    // Shifts when the feedback's centre reaches past half a login-button width
                    // before the button's left edge. If the test fails in portrait, the previous
                    // margin is left as it was.
                    if (origin.X + MainFeedback.ActualWidth / 2 >= pointBtnApriDa.X - cmdLogin.ActualWidth / 2)
                    {
                        // For example, feedback at X 100 with width 300 has its centre at 250, and
                        // login at X 200 with width 120. Since 250 ≥ 140, the movement is 50 and
                        // the left margin becomes −170.
                        double movementX = origin.X + MainFeedback.ActualWidth / 2 - pointBtnApriDa.X;
                        Thickness thickness = new Thickness(-(cmdLogin.ActualWidth + movementX), 0, 0, 0);
                        MainFeedback.Margin = thickness;
                    }
                }
                else
                {
                    MainFeedback.Margin = new Thickness(0, 0, 0, 0);
                }
            }
        }

        public void CenterToScreen()
        {
            // Requires DataContext to be a MainWindowViewModel; any other type makes the cast
            // throw.
            MainWindowViewModel ViewModel = (MainWindowViewModel)this.DataContext;
            ViewModel.CenterToScreen();
        }

        private void cmdLogin_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // The login button's width feeds both the one-time sizing and the overlap check, so
            // placement is recomputed when it changes.
            this.MoveFeedback();
        }
        
        private void SendInput(object sender, RoutedEventArgs e)
        {
            // Forwards the routed event to LastInputInfoHelper.SendInput with the arguments true
            // and 0.
            LastInputInfoHelper.SendInput(true, 0);
        }
    }
}
