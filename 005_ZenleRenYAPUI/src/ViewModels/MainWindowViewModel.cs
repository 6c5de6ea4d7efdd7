/*
 * Acts as the view model behind the main WPF window of a face sign-in UI: it binds itself as the
 * window's DataContext, registers with the FlowManager singleton, and turns button presses into
 * YAPEvent objects passed to LoginReactor. The flow side drives the UI back through ShowViewModel,
 * ShowWindow and the Show*Window methods, picking one screen view model out of a lazily built
 * fixed list. Every button and panel visibility is computed from whichever view model is current,
 * so each change of CurrentViewModel re-raises all of those properties together. It also cycles
 * through cameras, opens modal legal-text dialogs owned by the main window, and keeps a counter
 * for an overlay.
 */
using ZenleRen.YAP.SDKLibAdapter;
using ZenleRen.YAP.UI.FlowStateMachine;
using ZenleRen.YAP.UI.Support;
using ZenleRen.YAP.UI.Views;
using System;
using System.Windows;
using System.Windows.Input;
using System.ComponentModel.Composition;
using System.Linq;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Threading;
using System.Timers;
using System.Collections.ObjectModel;
using ZenleRen.YAP.UI.Events;

namespace ZenleRen.YAP.UI.ViewModels
{
    /// <summary>
    /// Derives from ViewModelBase and overrides its Is*Visible checks so the window's own answers
    /// come from the screen currently shown.
    /// </summary>
    public class MainWindowViewModel : ViewModelBase
    {
        /// <summary>
        /// Only stored and returned through CurrentFlowState; nothing in this class reads it.
        /// </summary>
        private FlowState mFlowState;

        private RelayCommand _closeCommand;

        private RelayCommand _switchCameraCommand;

        private RelayCommand _signInCommand;

        private RelayCommand _enrollCommand;

        private MainWindowView mWindow;

        private ReadOnlyCollection<ViewModelBase> viewItems;

        private Dictionary<System.Type, ViewModelBase> optionsViewItems;

        private ViewModelBase currentViewModel;

        private ViewModelBase welcomeViewModel;

        /// <summary>
        /// Counts ShowOverlay calls not yet balanced by HideOverlay, so nested callers can each
        /// request the overlay and it stays up until all have released it.
        /// </summary>
        private int _overlayDependencies;

        private string mainFeedback;

        private string buttonCloseContent;

        /// <summary>
        /// Starts as an empty collection in the constructor and is replaced as a whole through
        /// CameraList, never edited in place here.
        /// </summary>
        private ObservableCollection<CameraInformation> cameraList;

        /// <summary>
        /// The camera OnSwitchCamera advances from; it can be a blank CameraInformation that is not
        /// in cameraList, which makes the next switch start at index 0.
        /// </summary>
        private CameraInformation selectedCamera;

        private string selectedCameraString;

        /// <summary>
        /// These dialog fields hold the most recently opened instance of each dialog, so
        /// ShowWindow, OnRequestCancel, OnRequestClose and CenterToScreen can find and close or
        /// center one while it is visible.
        /// </summary>
        private PrivacyNoticeView privacyNoticeWindow;

        private EulaView eulaWindow;

        private TermsOfServiceView termsWindow;

        private PrivacyPolicyView privacyPolicyWindow;

        /// <summary>
        /// The Visibility fields below are written by the matching property setters, but the
        /// getters compute their result from CurrentViewModel instead.
        /// </summary>
        private Visibility isPanelOptionsVisible;

        private Visibility isCloseButtonVisible;

        private Visibility isSignInButtonVisible;

        private bool isSignInButtonEnabled;

        private Visibility isSwitchCameraButtonVisible;
        private Visibility isEnrollButtonVisible;
        private Visibility isFrameContainerVisible;

        /// <summary>
        /// Builds the instance through MEF with the injected window, then makes it the window's
        /// DataContext, the FlowManager's WindowModel and the application's MainWindow, so flow
        /// code reaches the UI through FlowManager.WindowModel.
        /// </summary>
        [ImportingConstructor]
        public MainWindowViewModel(MainWindowView window)
        {
            UILogger.Debug("MainWindowViewModel Constructor");

            FlowManager flowManager = FlowManager.GetInstance();

            isSignInButtonEnabled = true;

            mWindow = window;
            mWindow.DataContext = this;
            flowManager.WindowModel = this;
            Application.Current.MainWindow = window;

            cameraList = new ObservableCollection<CameraInformation>(new List<CameraInformation>());
        }

        public MainWindowView MainWindow
        {
            get
            {
                return mWindow;
            }
        }

        public FlowState CurrentFlowState
        {
            get
            {
                return mFlowState;
            }
            set
            {
                mFlowState = value;
            }
        }

        /// <summary>
        /// The welcome screen is shown in its own slot; ShowViewModel keeps it and CurrentViewModel
        /// mutually exclusive, so at most one of them is non-null after that call.
        /// </summary>
        public ViewModelBase WelcomeViewModel
{
            get
            {
                return welcomeViewModel;
            }

            set
            {
                // Assigning the same instance returns early, so no change notifications are
                // raised.
                if (value == welcomeViewModel)
                {
                    return;
                }

                welcomeViewModel = value;
                // CurrentViewModel is raised too so bindings that look at both slots re-evaluate
                // when the welcome screen comes or goes.
                OnPropertyChanged("CurrentViewModel");
                OnPropertyChanged("WelcomeViewModel");
            }
        }

        public ViewModelBase CurrentViewModel
        {
            get
            {
                return currentViewModel;
            }

            // Every visibility property is derived from the current screen, so all of them are
            // re-raised here; the feedback text is also cleared so a message from the previous
            // screen does not carry over.
            set
            {
                // Reassigning the same screen keeps the existing feedback text, because the early
                // return skips the clear below.
                if (value == currentViewModel)
                {
                    return;
                }

                MainFeedback = string.Empty;
                currentViewModel = value;
                OnPropertyChanged("CurrentViewModel");
                OnPropertyChanged("IsCloseButtonVisible");
                OnPropertyChanged("IsEnrollButtonVisible");
                OnPropertyChanged("IsSignInButtonVisible");
                OnPropertyChanged("IsSwitchCameraButtonVisible");
                OnPropertyChanged("IsPanelOptVisible");
                OnPropertyChanged("FrameContainerVisible");
                OnPropertyChanged("MainFeedback");
                OnPropertyChanged("ButtonCloseContent");
            }
        }

        /// <summary>
        /// Built on first read, so CreateViewModels runs once unless it is called again directly.
        /// </summary>
        public ReadOnlyCollection<ViewModelBase> ViewModelItems
        {
            get
            {
                if (viewItems == null)
                {
                    CreateViewModels();
                }

                return viewItems;
            }
        }

        public string MainFeedback
        {
            get { return mainFeedback; }

            // Always raises the change and repositions the feedback through the window, even when
            // the text is unchanged; this runs when CurrentViewModel clears the text as well.
            set
            {
                mainFeedback = value;
                OnPropertyChanged("MainFeedback");
                MainWindow.MoveFeedback();
            }
        }

        public string ButtonCloseContent
        {
            get { return buttonCloseContent; }

            set
            {
                buttonCloseContent = value;
                OnPropertyChanged("ButtonCloseContent");
            }
        }

        public ObservableCollection<CameraInformation> CameraList
        {
            get
            {
                return cameraList;
            }

            // Takes the first camera flagged IsSelected as the current one and shows its device
            // id; if none is flagged, a blank placeholder is used and SelectedCameraString keeps
            // its old value.
            set
            {
                cameraList = value;
                selectedCamera = cameraList.FirstOrDefault(p => p.IsSelected);
                if (selectedCamera == null)
                {
                    selectedCamera = new CameraInformation();
                }
                else
                {
                    SelectedCameraString = selectedCamera.VideoDeviceId;
                }

                OnPropertyChanged("CameraList");
                // The switch-camera button depends on how many cameras there are, so it is
                // re-raised with the list.
                OnPropertyChanged("IsSwitchCameraButtonVisible");
                OnPropertyChanged("SelectedCameraString");
            }
        }

        public string SelectedCameraString
        {
            get
            {
                return selectedCameraString;
            }

            set
            {
                selectedCameraString = value;
                OnPropertyChanged("SelectedCameraString");
            }
        }

        /// <summary>
        /// The command objects are created on first read and cached, so every binding gets the same
        /// instance.
        /// </summary>
        public ICommand CloseCommand
        {
            get
            {
                if (_closeCommand == null)
                {
                    _closeCommand = new RelayCommand((param) =>
                    {
                        OnRequestCancel();
                    });
                }

                return _closeCommand;
            }
        }

        public ICommand ShowSigInOptionsCommand
        {
            get
            {
                if (_signInCommand == null)
                {
                    _signInCommand = new RelayCommand((param) =>
                    {
                        OnSignIn();
                    });
                }

                return _signInCommand;
            }
        }

        public ICommand ShowSwitchCameraCommand
        {
            get
            {
                if (_switchCameraCommand == null)
                {
                    _switchCameraCommand = new RelayCommand((param) =>
                    {
                        OnSwitchCamera();
                    });
                }

                return _switchCameraCommand;
            }
        }

        public ICommand ShowEnrollCommand
        {
            get
            {
                if (_enrollCommand == null)
                {
                    _enrollCommand = new RelayCommand((param) =>
                    {
                        OnEnroll();
                    });
                }

                return _enrollCommand;
            }
        }

        /// <summary>
        /// The visibility getters ignore their backing fields and ask the current screen; with no
        /// current screen, every button is collapsed.
        /// </summary>
        public Visibility IsCloseButtonVisible
        {
            get
            {
                if (IsCloseVisible())
                {
                    return Visibility.Visible;
                }

                return Visibility.Collapsed;
            }

            set
            {
                isCloseButtonVisible = value;
                OnPropertyChanged("IsCloseButtonVisible");
            }
        }

        public Visibility IsSignInButtonVisible
        {
            get
            {
                if (IsSignInOptionVisible())
                {
                    return Visibility.Visible;
                }

                return Visibility.Collapsed;
            }

            set
            {
                isSignInButtonVisible = value;
                OnPropertyChanged("IsSignInButtonVisible");
            }
        }

        public bool IsSignInButtonEnabled
        {
            get
            {
                return isSignInButtonEnabled;
            }

            set
            {
                isSignInButtonEnabled = value;
                OnPropertyChanged("IsSignInButtonEnabled");
            }
        }

        public Visibility IsSwitchCameraButtonVisible
        {
            get
            {
                if (IsSwitchCameraVisible())
                {
                    return Visibility.Visible;
                }

                return Visibility.Collapsed;
            }

            set
            {
                isSwitchCameraButtonVisible = value;
                OnPropertyChanged("IsSwitchCameraButtonVisible");
            }
        }

        public Visibility IsEnrollButtonVisible
        {
            get
            {
                if(IsEnrollVisible())
                {
                    return Visibility.Visible;
                }

                return Visibility.Collapsed;
            }

            set
            {
                isEnrollButtonVisible = value;
                OnPropertyChanged("IsEnrollButtonVisible");
            }
        }

        public Visibility IsPanelOptVisible
        {
            get
            {
                if (IsPanelOptionsVisible())
                {
                    return Visibility.Visible;
                }

                return Visibility.Collapsed;
            }

            set
            {
                isPanelOptionsVisible = value;
                OnPropertyChanged("IsPanelOptVisible");
            }
        }

        /// <summary>
        /// The frame container's visibility follows the current screen like the buttons do.
        /// </summary>
        public Visibility FrameContainerVisible
        {
            get
            {
                if (IsFrameContainerVisible())
                {
                    return Visibility.Visible;
                }

                // Hidden rather than Collapsed, so the frame keeps its layout space while
                // invisible and the window does not reflow.
                return Visibility.Hidden;
            }

            set
            {
                isFrameContainerVisible = value;
                OnPropertyChanged("FrameContainerVisible");
            }
        }

        internal void OnLostFocus()
        {
            MainWindow.IsActiveWin = false;
        }

        internal void OnObtainFocus()
        {
            MainWindow.IsActiveWin = true;
        }

        /// <summary>
        /// Marks the window inactive, closes the privacy notice if it is open and marks the window
        /// active again in that case only, then queues a cancel event for the flow to handle.
        /// </summary>
        internal void OnRequestCancel()
        {
            OnLostFocus();
            if (privacyNoticeWindow != null && privacyNoticeWindow.IsVisible)
            {
                privacyNoticeWindow.Close();
                mWindow.IsActiveWin = true;
            }
            InsertEvent(new CancelRequestedYAPEvent());
        }

        internal void OnRequestClose()
        {
            // Runs synchronously on the UI thread, so it can be called from a non-UI thread; the
            // privacy notice is closed before Shutdown.
            Application.Current.Dispatcher.Invoke(delegate
            {
                FlowManager.Log("OnRequestClose - Close logger and MainWindowView");

                if (privacyNoticeWindow != null && privacyNoticeWindow.IsVisible)
                {
                    privacyNoticeWindow.Close();
                    mWindow.IsActiveWin = true;
                }
                
                Application.Current.Shutdown();
            });
        }

        internal void OnSignIn()
        {
            InsertEvent(new OnSignOptionsButtonPressed());
        }

        /// <summary>
        /// Advances to the next camera in the list, wrapping around, then tells FaceLogin which
        /// device to use and updates the shown id.
        /// </summary>
        internal void OnSwitchCamera()
        {
            if (CameraList != null)
            {
                int indexCamera = cameraList.IndexOf(selectedCamera);

                // Wraps to the first camera when the current one is last or not in the list; e.g.
                // with three cameras and index 2 selected, the next is index 0, and with index 0
                // selected the next is index 1.
                if (indexCamera < 0 || indexCamera == cameraList.Count - 1)
                {
                    indexCamera = 0;
                }
                else
                {
                    indexCamera++;
                }

                selectedCamera = cameraList[indexCamera];
                FlowManager.FaceLogin.SetVideoDeviceID(selectedCamera);
                SelectedCameraString = selectedCamera.VideoDeviceId;
            }
        }

        internal void OnEnroll()
        {
            InsertEvent(new MoveToStartEnrollmentStateYAPEvent());
        }

        /// <summary>
        /// The single route from the UI into the flow: each button handler builds an event and
        /// passes it here to be logged and handed to LoginReactor.
        /// </summary>
        public void InsertEvent(YAPEvent evt)
        {
            UILogger.Debug("inserting " + evt.Name);
            LoginReactor.InsertEvent(evt);
        }

        public void Log(string log)
        {
            UILogger.Debug(log);
        }

        /// <summary>
        /// Marshalled through Dispatcher.Invoke so flow code on other threads can show or hide the
        /// window; showing does nothing when the window is already visible.
        /// </summary>
        public void ShowWindow(bool isVisible)
        {
            Application.Current.Dispatcher.Invoke(delegate
            {
                UILogger.Debug("ShowWindow");
                if (isVisible)
                {
                    if (!mWindow.IsVisible)
                    {
                        UILogger.Debug("ShowWindow before OnObtainFocus");

                        // IsActiveWin is set before Show, so it is already true by the time the
                        // window appears.
                        OnObtainFocus();

                        UILogger.Debug("ShowWindow after OnObtainFocus");

                        // Matches Windows NT version 6.1 (Windows 7) only, and there starts
                        // CheckEventWorker on a separate thread so the native call does not block
                        // the dispatcher.
                        if ((Environment.OSVersion.Platform == PlatformID.Win32NT) &&
                            (Environment.OSVersion.Version.Major == 6) && 
                            (Environment.OSVersion.Version.Minor == 1))
                        {
                            CheckEventWorker checkEventWorker = new CheckEventWorker();

                            Thread thr = new Thread(checkEventWorker.DoWork);
                            thr.Start();
                        }

                        UILogger.Debug("ShowWindow before show");

                        mWindow.Show();

                        UILogger.Debug("ShowWindow after show");

                        // Focus and Activate follow Show to bring the newly shown window to the
                        // foreground.
                        mWindow.Focus();

                        mWindow.Activate();

                        UILogger.Debug("ShowWindow after activate");

                        // The LastInputInfoHelper timer only runs while the window is shown and
                        // only when IsShowLockScreen is set; hiding stops it under the same
                        // condition.
                        if (LastInputInfoHelper.IsShowLockScreen)
                        {
                            LastInputInfoHelper.StartLastInputInfoTimer(20000);
                        }
                    }
                    else
                    {
                        UILogger.Debug("ShowWindow The Main Window is already shown");
                        return;
                    }                   
                }
                else
                {
                    // Before hiding, any visible modal dialog owned by the main window is closed,
                    // which also ends the blocking ShowDialog call that opened it; IsActiveWin is
                    // set back to true after each.
                    if (privacyNoticeWindow != null && privacyNoticeWindow.IsVisible)
                    {
                        privacyNoticeWindow.Close();
                        mWindow.IsActiveWin = true;
                        UILogger.Debug("PrivacyNoticeWindow was closed");
                    }
                    if (privacyPolicyWindow != null && privacyPolicyWindow.IsVisible)
                    {
                        privacyPolicyWindow.Close();
                        mWindow.IsActiveWin = true;
                        UILogger.Debug("PrivacyPolicyWindow was closed");
                    }
                    if (eulaWindow != null && eulaWindow.IsVisible)
                    {
                        eulaWindow.Close();
                        mWindow.IsActiveWin = true;
                        UILogger.Debug("EulaWindow was closed");
                    }
                    if (termsWindow != null && termsWindow.IsVisible)
                    {
                        termsWindow.Close();
                        mWindow.IsActiveWin = true;
                        UILogger.Debug("TermsWindow was closed");
                    }
                    mWindow.Hide();

                    if (LastInputInfoHelper.IsShowLockScreen)
                    {
                        LastInputInfoHelper.StopLastInputInfoTimer();
                    }
                }
            });
        }

        /// <summary>
        /// The optional flag sets IsActiveWin on the main window before the dialog opens;
        /// ShowDialog blocks until the dialog is closed, and the field keeps the instance so
        /// ShowWindow and CenterToScreen can reach it.
        /// </summary>
        public void ShowPrivacyWindow(bool isActiveMainWindow = true)
        {
            mWindow.IsActiveWin = isActiveMainWindow;
            privacyPolicyWindow = new PrivacyPolicyView();
            privacyPolicyWindow.Owner = mWindow;
            privacyPolicyWindow.ShowDialog();
        }

        /// <summary>
        /// Unlike the other dialogs, this one leaves IsActiveWin unchanged when it opens.
        /// </summary>
        public void ShowPrivacyNoticeWindow()
        {
            privacyNoticeWindow = new PrivacyNoticeView();
            privacyNoticeWindow.Owner = mWindow;
            privacyNoticeWindow.ShowDialog();
        }

        public void ShowTermsOfServiceWindow(bool isActiveMainWindow = true)
        {
            mWindow.IsActiveWin = isActiveMainWindow;
            termsWindow = new TermsOfServiceView();
            termsWindow.Owner = mWindow;
            termsWindow.ShowDialog();
        }

        public void ShowEulaWindow(bool isActiveMainWindow = true)
        {
            mWindow.IsActiveWin = isActiveMainWindow;
            eulaWindow = new EulaView();
            eulaWindow.Owner = mWindow;
            eulaWindow.ShowDialog();
        }

        /// <summary>
        /// The privacy policy, EULA and terms checks form one else-if chain, so at most one of them
        /// is centered, tested in that order; the privacy notice is checked separately and can be
        /// centered as well.
        /// </summary>
        public void CenterToScreen()
        {
            if (privacyPolicyWindow != null && privacyPolicyWindow.IsVisible)
            {
                CenterToScreen(privacyPolicyWindow);
            }
            else if (eulaWindow != null && eulaWindow.IsVisible)
            {
                CenterToScreen(eulaWindow);
            }
            else if (termsWindow != null && termsWindow.IsVisible)
            {
                CenterToScreen(termsWindow);
            }

            if (privacyNoticeWindow != null && privacyNoticeWindow.IsVisible)
            {
                CenterToScreen(privacyNoticeWindow);
            }
        }

        /// <summary>
        /// Centers the window in the desktop work-area size; e.g. a work area of 1920 by 1040 and
        /// an 800 by 600 window give Top = (1040 - 600) / 2 = 220 and Left = (1920 - 800) / 2 =
        /// 560.
        /// </summary>
        private void CenterToScreen(Window window)
        {
            double screenHeight, screenWidth; 
            Rect desktopWorkingArea = SystemParameters.WorkArea;

            screenHeight = desktopWorkingArea.Height;
            screenWidth = SystemParameters.WorkArea.Width;
            window.Top = (screenHeight - window.Height) / 2;
            window.Left = (screenWidth - window.Width) / 2;

        }
        /// <summary>
        /// Builds one instance of each screen; GetViewModel returns the first entry assignable to
        /// the requested type, so the order here decides which instance wins when one screen type
        /// derives from another.
        /// </summary>
        public void CreateViewModels()
        {
            List<ViewModelBase> viewItemsList = new List<ViewModelBase>();
            viewItemsList.Add(new AvatarViewModel());
            viewItemsList.Add(new MatchingViewModel());
            viewItemsList.Add(new NotRecognizedViewModel());
            viewItemsList.Add(new RecognizedViewModel());
            viewItemsList.Add(new PleaseWaitViewModel());
            viewItemsList.Add(new NoCameraViewModel());
            viewItemsList.Add(new CreatingTemplateViewModel());
            viewItemsList.Add(new CreatingTemplateErrorViewModel());
            viewItemsList.Add(new CreatingTemplateSuccessViewModel());
            viewItemsList.Add(new EnrollSuccessfulViewModel());
            viewItemsList.Add(new PasswordNeededViewModel());
            viewItemsList.Add(new WelcomeViewModel());
            viewItemsList.Add(new WaitingUserInputViewModel());

            // Replaces any earlier list, so a repeated call swaps in fresh screen instances and
            // drops the old ones.
            this.viewItems = new ReadOnlyCollection<ViewModelBase>(viewItemsList);
            this.optionsViewItems = new Dictionary<Type, ViewModelBase>();
        }

        /// <summary>
        /// Finds the screen and puts it either in the welcome slot or the current slot, clearing
        /// the other; the current-slot assignment clears MainFeedback unless that screen was
        /// already current.
        /// </summary>
        public T ShowViewModel<T>(bool isWelcomeScreen = false) where T : ViewModelBase
        {
            T viewModel = GetViewModel<T>();
            if (isWelcomeScreen)
            {
                WelcomeViewModel = viewModel;
                // Clearing CurrentViewModel makes every computed button visibility collapse while
                // the welcome screen is up.
                CurrentViewModel = null;
            }
            else
            {
                CurrentViewModel = viewModel;
                WelcomeViewModel = null;

            }
            return viewModel;
        }

        /// <summary>
        /// Matches with "is T", so a subclass instance also satisfies a request for its base type;
        /// returns null if no entry matches, which ShowViewModel then stores as the screen.
        /// </summary>
        public T GetViewModel<T>() where T : ViewModelBase
        {
            return (T)ViewModelItems.FirstOrDefault(p => p is T);
        }

        /// <summary>
        /// These overrides forward to the current screen and return false when there is none.
        /// </summary>
        public override bool IsCloseVisible()
        {
            bool result = false;

            if (CurrentViewModel != null)
            {
                result = CurrentViewModel.IsCloseVisible();
            }

            return result;
        }

        public override bool IsSwitchCameraVisible()
        {
            bool result = false;

            // Also requires more than one camera; e.g. with a single camera the button stays
            // hidden even if the screen allows switching.
            if (CurrentViewModel != null && cameraList != null && cameraList.Count > 1)
            {
                result = CurrentViewModel.IsSwitchCameraVisible();
            }

            return result;
        }

        public override bool IsSignInOptionVisible()
        {
            bool result = false;

            if (CurrentViewModel != null)
            {
                result = CurrentViewModel.IsSignInOptionVisible();
            }

            return result;
        }

        public override bool IsEnrollVisible()
        {
            bool result = false;

            if (CurrentViewModel != null)
            {
                result = CurrentViewModel.IsEnrollVisible();
            }

            return result;
        }
        public override bool IsPanelOptionsVisible()
        {
            bool result = false;

            if (CurrentViewModel != null)
            {
                result = CurrentViewModel.IsPanelOptionsVisible();
            }

            return result;
        }

        public override bool IsFrameContainerVisible()
        {
            bool result = false;

            if (CurrentViewModel != null)
            {
                result = CurrentViewModel.IsFrameContainerVisible();
            }

            return result;
        }

        /// <summary>
        /// True while the counter is above zero.
        /// </summary>
        public bool IsOverlayVisible
        {
            get
            {
                return _overlayDependencies > 0;
            }
        }

        public void ShowOverlay()
        {
            _overlayDependencies++;
            OnPropertyChanged("IsOverlayVisible");
        }

        public void HideOverlay()
        {
            // Raises the change after each decrement; the overlay disappears only once the count
            // reaches zero.
            _overlayDependencies--;
            OnPropertyChanged("IsOverlayVisible");
        }
    }

    /// <summary>
    /// Calls the native CheckEvent export of EventLibrary.dll through P/Invoke; ShowWindow runs it
    /// on its own thread.
    /// </summary>
    public class CheckEventWorker
    {
        [DllImport("EventLibrary.dll")]
        public static extern int CheckEvent();

        /// <summary>
        /// Blocks its thread until CheckEvent returns, then logs the integer result through a fresh
        /// UILogger instance.
        /// </summary>
        public void DoWork()
        {
            int result = CheckEvent();
            UILogger UILogger = new UILogger();
            UILogger.Debug("CheckEventWorker: Result: " + result);
        }
    }
}
