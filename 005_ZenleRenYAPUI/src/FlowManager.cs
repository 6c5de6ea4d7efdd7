/*
 * Drives the UI state machine as one shared instance. SDK callbacks and the states push events
 * into a login reactor queue. A 10 ms dispatcher timer pulls at most one event per tick and hands
 * it to the current state, whose HandleEvent returns the next state. Assigning that state passes
 * it to the main window view model and calls its SetUpUI. WindowModel must be set before Start,
 * and SetupFaceLoginCallbacks is what connects the SDK callbacks to the queue. The instance also
 * keeps the fetched user list, the SDK init result and status, and stopwatches that time the
 * enrollment and matching phases.
 */
using ZenleRen.YAP.SDKLibAdapter;
using ZenleRen.YAP.UI.Events;
using ZenleRen.YAP.UI.FlowStateMachine;
using ZenleRen.YAP.UI.ViewModels;
using NLog;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using ZenleRen.YAP.Security;
using ZenleRen.YAP.UI.Common.Security;



namespace ZenleRen.YAP.UI
{
    /// <summary>
    /// Manages main YAP.UI state machine
    /// </summary>
    public class FlowManager
    {
        /// <summary>
        /// Backing field for the current state. It is written only through the FlowState property,
        /// so the view model and SetUpUI stay in step with it; the tick handler reads it directly.
        /// </summary>
        private FlowStateMachine.FlowState mFlowState;

        public FlowStateMachine.FlowState FlowState
        {
            get { return mFlowState; }
            // Runs on every assignment, including when HandleEvent returns the same state, so
            // SetUpUI is called again after each handled event. Before WindowModel is set, the
            // state is stored but neither the view model nor SetUpUI sees it.
            set
            {
                mFlowState = value;
                if (mWindowModel != null)
                {
                    mWindowModel.CurrentFlowState = value;
                    mFlowState.SetUpUI();
                }
            }
        }

        private ILoginReactor mReactor;
        /// <summary>
        /// Holds the event taken on the latest tick; each tick overwrites it rather than keeping
        /// one per event.
        /// </summary>
        private YAPEvent mEvent;
        private MainWindowViewModel mWindowModel;
        private DispatcherTimer FlowProcessTimer;
        private List<WindowsUser> enrolledUsersList;
        /// <summary>
        /// Enrolled users only, rebuilt whenever UsersList receives a non-null container. It is
        /// created empty on first read, so callers never get null.
        /// </summary>
        public List<WindowsUser> EnrolledUsersList
        {
            get { 
                if(enrolledUsersList == null) enrolledUsersList = new List<WindowsUser>(); 
                return enrolledUsersList; 
            }
        }

        private WindowsUsersContainer usersList;
        public WindowsUsersContainer UsersList
        {
            set
            {
                // A null value is ignored and keeps the previous container and enrolled list. For
                // a container of three users where one has IsEnrolled true, EnrolledUsersList
                // becomes that single user.
                if (value != null)
                {
                    usersList = value;                    
                    enrolledUsersList = usersList.WindowsUsers.Where(p => p.IsEnrolled == true).ToList(); 
                }
            }
            get
            {
                return usersList;
            }
        }

        private FaceLogin faceLogin = null;
        public FaceLogin FaceLogin
        {
            get
            {
                // Created lazily on first access and reused afterwards, so handlers bound through
                // it stay attached to the same instance.
                if(faceLogin == null)
                    faceLogin = new FaceLogin();
                return faceLogin;
            }
        }
        
        /// <summary>
        /// Result of the latest SDK Init call, written from the background init task in
        /// InitializingSDKState.
        /// </summary>
        private YAPServiceAPIErrorCode initSDKStatusResult;
        public YAPServiceAPIErrorCode InitSDKStatusResult
        {
            get
            {
                return initSDKStatusResult;
            }
            set
            {
                initSDKStatusResult = value;
            }
        }

        private InitStatus initSDKStatus;
        public InitStatus InitSDKStatus
        {
            get
            {
                // Created on first read if unset, so IsReadyForLocalOperations and ExecuteIsAlive
                // never work on a null status.
                if (initSDKStatus == null)
                {
                    initSDKStatus = new InitStatus();
                }

                return initSDKStatus;
            }
            set
            {
                initSDKStatus = value;
            }
        }

        /// <summary>
        /// UserInputDetected is set by DeselectedState, and both flags are read there to decide
        /// when it may leave.
        /// </summary>
        public bool UserInputDetected { get; set; }
        public bool WelcomeScreenDismissed { get; set; }

        
        public MainWindowViewModel WindowModel
        {
            get { return mWindowModel; }
            set { mWindowModel = value; }
        }

        #region Constructor / Singleton
        //Singleton
        private static FlowManager mInstance = new FlowManager(); 
        /// <summary>
        /// Private, so the static field initializer builds the only instance. It fetches the shared
        /// reactor that every callback and state writes into.
        /// </summary>
        private FlowManager()
        {
            Logger logger = LogManager.GetCurrentClassLogger();
            logger.Debug("FlowManager constructor");
            mReactor = ConcurrentQueueLoginReactor.GetInstance();
            logger.Debug("FlowManager constructor finished");
        }
        #endregion

        #region State machine
        public void Start() 
        {
            // WindowModel is required because Log and the tick handler dereference it.
            if (mWindowModel == null)
            {
                throw new NullReferenceException("MainWindowViewModel is null.");
            }
          
            var m = new WrapperToUnmanagedVaultDLL(mWindowModel.UILogger.ToSecurityLogger());
            var path = RegistryHelper.GetInstance().GetInstallationPath();
            Log("UI START path:" + path);
            // If the certificate check fails for either library file in the installation path,
            // Start logs and returns before creating a state or the timer, so no queued event is
            // ever processed.
            if (!m.VerifyCert(path + "\\Zenleren.TrueKey.SDKLib.dll") || !m.VerifyCert(path + "\\Zenleren.TrueKey.SDKLibAdapter.dll"))
            {
                Log("YAPUI Start failed. Missing Dependencies");
                return;
            }

            //initial state
            FlowState = new InitializingSDKState(this);
            //Timer that takes event from the reactor
            FlowProcessTimer = new DispatcherTimer();
            // A DispatcherTimer ticks on the dispatcher of the thread that created it, so states
            // handle events on the thread that called Start.
            FlowProcessTimer.Tick += new EventHandler(FlowProcessTimer_Tick);
            // At most one event is consumed per tick, so a burst of 5 queued events takes at least
            // 5 ticks, about 50 ms.
            FlowProcessTimer.Interval = new TimeSpan(0, 0, 0, 0, 10); //10 miliseconds
            FlowProcessTimer.Start();

        }        

        /// <summary>
        /// Main loop of the UI taking action events off of the reactor and handling them in the state machine.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// 
        private void FlowProcessTimer_Tick(object sender, EventArgs e)
        {          
            

            // Returns false when the queue is empty, and the tick then does nothing.
            if (mReactor.GetEvent(out mEvent))
            {
                // IPC events are logged by their command instead of their name.
                if (mEvent is IPCEvent)
                {
                    IPCEvent ipcEvent = (IPCEvent)mEvent;
                    
                    mWindowModel.Log("[" + mFlowState.Name + "] - " + ipcEvent.Command);
                }
                else
                {
                    mWindowModel.Log("[" + mFlowState.Name + "] - " + mEvent.Name);
                }
                try
                {
                    // If HandleEvent throws, the assignment is skipped and the current state stays
                    // in place. The exception is only logged, so the timer keeps running.
                    FlowState = mFlowState.HandleEvent(mEvent);
                }
                catch (Exception ex)
                {
                    string error = "FlowProcessTimer_Tick - EXCEPTION " + ex.Message + " StackTrace: " + ex.StackTrace;
                    Log(error);
                }
            }
        }
        #endregion


        #region FaceLogin Callbacks for CORE comunications
        public void GetWindowsUsers(WindowsUsersContainer usersContainer)
        {
            // Null containers are dropped, so a state waiting for GetUsersResponseEvent only ever
            // receives a non-null container.
            if (usersContainer != null)
            {
                mReactor.InsertEvent(new GetUsersResponseEvent(usersContainer));
            }            
        }

        /// <summary>
        /// Callback for the GetWindowsUsers response error.
        /// </summary>
        /// <param name="error"></param>
        public void GetWindowsUsersError(ERROR error)
        {
            // Only logs and queues no event, so the current state receives nothing for this
            // failure.
            Log("GetWindowsUsersError !!!!");
        }

        /// <summary>
        /// Callback for when a new frame has arrived.
        /// </summary>
        /// <param name="frame"></param>
        public void OnReceivedFrame(Frame frame)
        {
            // Each callback in this region turns its SDK payload into a queued event. The state
            // machine handles that event later on a timer tick, not inside the callback.
            mReactor.InsertEvent(new ReceivedFrameYAPEvent(frame));
        }

        /// <summary>
        /// Callback for the ReceivedFrameError.
        /// </summary>
        /// <param name="error"></param>
        public void OnReceivedFrameError(ERROR error)
        {
            Log("OnReceivedFrameError");
            mReactor.InsertEvent(new ReceivedFrameErrorYAPEvent(error));
        }

        /// <summary>
        /// Callback for the Match.
        /// </summary>
        /// <param name="feedback"></param>
        public void OnMatch(LocalMatchFeedback feedback)
        {
            Log("OnMatch");
            mReactor.InsertEvent(new MatchYAPEvent(feedback));
        }

        /// <summary>
        /// Callback for the MatchError.
        /// </summary>
        /// <param name="error"></param>
        public void OnMatchError(ERROR error)
        {
            Log("OnMatchError " + error.description);
            mReactor.InsertEvent(new MatchErrorYAPEvent(error));
        }

        /// <summary>
        /// Callback for the CreateTemplate.
        /// </summary>
        /// <param name="feedback"></param>
        public void OnCreateTemplate(EnrollmentFeedback feedback)
        {
            Log("OnCreateTemplate");
            mReactor.InsertEvent(new CreateTemplateYAPEvent(feedback));
        }

        /// <summary>
        /// Callback for the CreateTemplateError.
        /// </summary>
        /// <param name="error"></param>
        public void OnCreateTemplateError(ERROR error)
        {            
            Log("OnCreateTemplateError " + error.description);
            mReactor.InsertEvent(new CreateTemplateErrorYAPEvent(error));
        }

        /// <summary>
        /// Callback for the Enroll.
        /// </summary>
        /// <param name="feedback"></param>
        public void OnEnroll(EnrollmentFeedback feedback)
        {
            Log("OnEnroll");
            mReactor.InsertEvent(new EnrollSuccessfulEvent(feedback));
        }

        /// <summary>
        /// Callback for the EnrollError.
        /// </summary>
        /// <param name="error"></param>
        public void OnEnrollError(ERROR error)
        {
            Log("OnEnrollError");
            mReactor.InsertEvent(new EnrollErrorEvent(error));
        }

        #endregion

        #region Logging
        internal void Log(string message)
        {
            // Dereferences WindowModel, so any call before it is set throws.
            mWindowModel.UILogger.Debug(message);
        }
        #endregion


        #region Events
        internal void InsertEvent(YAPEvent yapEvent)
        {
            Log("insert " + yapEvent.Name);
            // Queues the event behind any events already waiting.
            mReactor.InsertEvent(yapEvent);
        }

        internal void CleanAndInsertEvent(YAPEvent yapEvent)
        {
            Log("Delete and insert " + yapEvent.Name);
            mReactor.CleanAndInsertEvent(yapEvent);
        }

        /// <summary>
        /// Inserts the yapEvent in FlowManager after the specified time passes
        /// </summary>
        /// <param name="evt">the event to insert in the queue</param>
        /// <param name="delay">time in miliseconds</param>
        internal void InsertDelayedEvent(YAPEvent evt, int delay)
        {
            var timer = new DispatcherTimer();
            // One-shot timer: the first tick stops it and then queues the event, so the event is
            // inserted exactly once. With a delay of 1000 the event is queued about one second
            // later. The timer binds to the calling thread's dispatcher, which is why
            // InitializingSDKState marshals to the UI dispatcher before calling this.
            timer.Tick += (s, e) =>
            {
                timer.Stop();
                InsertEvent(evt);
            };
            timer.Interval = new TimeSpan(0, 0, 0, 0, delay);
            timer.Start();
        }
        internal void SetCameraToPreview(CameraInformation cameraInfo)
        {
            faceLogin.SetVideoDeviceID(cameraInfo);
        }

        #endregion

        #region Helpers

        /// <summary>
        /// Gets the current user name if there is only one user on the OS
        /// </summary>
        /// <param name="userName"></param>
        /// <returns></returns>
        internal bool ThereIsOnlyOneUser(out string userName)
        {
            // Counts enrolled users, not all users. It returns true with that user's name only
            // when exactly one user is enrolled; with zero, or with two or more, it returns false
            // and an empty name.
            bool result = false;
            userName = "";
            if (EnrolledUsersList.Count == 1)
            {
                userName = EnrolledUsersList[0].UserName;
                result = true;
            }

            
            return result;
        }



        /// <summary>
        /// Binds the FaceLogin callback to the Main state machines callbacks
        /// </summary>
        internal void SetupFaceLoginCallbacks()
        {
            //Bind Callbacks.
            FaceLogin.OnGetWindowsUsers -= GetWindowsUsers;
            // Each handler is removed before it is added, so calling this again after a retried
            // init leaves exactly one subscription per event instead of duplicates.
            FaceLogin.OnGetWindowsUsers += GetWindowsUsers;

            FaceLogin.OnGetWindowsUsersError -= GetWindowsUsersError;
            FaceLogin.OnGetWindowsUsersError += GetWindowsUsersError;

            FaceLogin.OnReceivedFrame -= OnReceivedFrame;
            FaceLogin.OnReceivedFrame += OnReceivedFrame;

            FaceLogin.OnReceivedFrameError -= OnReceivedFrameError;
            FaceLogin.OnReceivedFrameError += OnReceivedFrameError;

            FaceLogin.OnLocalMatch -= OnMatch;
            FaceLogin.OnLocalMatch += OnMatch;

            FaceLogin.OnLocalMatchError -= OnMatchError;
            FaceLogin.OnLocalMatchError += OnMatchError;

            FaceLogin.OnLocalCreateTemplate -= OnCreateTemplate;
            FaceLogin.OnLocalCreateTemplate += OnCreateTemplate;

            FaceLogin.OnLocalCreateTemplateError -= OnCreateTemplateError;
            FaceLogin.OnLocalCreateTemplateError += OnCreateTemplateError;

            FaceLogin.OnLocalEnroll -= OnEnroll;
            FaceLogin.OnLocalEnroll += OnEnroll;

            FaceLogin.OnLocalEnrollError -= OnEnrollError;
            FaceLogin.OnLocalEnrollError += OnEnrollError;
        }

        /// <summary>
        /// Removes the FaceLogin CALLBACKS
        /// </summary>
        internal void RemoveFaceLoginCallbacks()
        {
            //Remove Callbacks.
            FlowProcessTimer.Stop();
            // Stopping the flow timer above means queued events are no longer processed, and Start
            // must already have created that timer. Unlike setup, this only removes handlers.
            FaceLogin.OnGetWindowsUsers -= GetWindowsUsers;

            FaceLogin.OnGetWindowsUsersError -= GetWindowsUsersError;

            FaceLogin.OnReceivedFrame -= OnReceivedFrame;

            FaceLogin.OnReceivedFrameError -= OnReceivedFrameError;

            FaceLogin.OnLocalMatch -= OnMatch;

            FaceLogin.OnLocalMatchError -= OnMatchError;

            FaceLogin.OnLocalCreateTemplate -= OnCreateTemplate;

            FaceLogin.OnLocalCreateTemplateError -= OnCreateTemplateError;

            FaceLogin.OnLocalEnroll -= OnEnroll;

            FaceLogin.OnLocalEnrollError -= OnEnrollError;


            
        }
        #endregion


        public static FlowManager GetInstance()
        {
            // Returns the instance built by the static initializer.
            return mInstance;
        }

        #region EnrollmentTimer
        /// <summary>
        /// Enrollment is timed in two phases on one stopwatch: StartEnrollmentTimer, then
        /// ChangeTimerToCreatingTemplateTimer, then StopCreatingTemplateTimer.
        /// </summary>
        private Stopwatch enrollTimer;
        private TimeSpan enrollmentTimeBeforStartCreatingTemeplate;
        private TimeSpan enrollmentTimeCreatingTemplate;
        internal void StartEnrollmentTimer()
        {
            enrollTimer = new Stopwatch();
            enrollTimer.Start();
        }

        internal void ChangeTimerToCreatingTemplateTimer()
        {
            // Needs StartEnrollmentTimer first, since enrollTimer is only created there. Restart
            // zeroes and resumes the stopwatch, so 4 s before this call and 2 s after it give 4 s
            // and 2 s in the two properties, not 4 s and 6 s.
            enrollTimer.Stop();
            enrollmentTimeBeforStartCreatingTemeplate = enrollTimer.Elapsed;
            enrollTimer.Restart();
            
        }

        internal void StopCreatingTemplateTimer()
        {
            // If enrollment timing was never started, the stored template time keeps its previous
            // value.
            if (enrollTimer != null)
            {
                enrollTimer.Stop();
                enrollmentTimeCreatingTemplate = enrollTimer.Elapsed;
            }
        }

        internal TimeSpan EnrollmentTimeBeforStartCreatingTemeplate
        {
            get
            {
                return enrollmentTimeBeforStartCreatingTemeplate;
            }
        }

        internal TimeSpan EnrollmentTimeCreatingTemplate
        {
            get
            {
                return enrollmentTimeCreatingTemplate;
            }
        }
        #endregion

        private Stopwatch matchingTimer;
        private TimeSpan matchingTime;
        internal void ResetMatchingTimer()
        {
            // Replaces the stopwatch and zeroes the stored time, so MatchingTime reads zero until
            // the next stop.
            matchingTimer = new Stopwatch();
            matchingTime = new TimeSpan();
        }
        internal void StartMatchingTimer()
        {
            ResetMatchingTimer();
            matchingTimer.Start();
        }
        internal void StopMatchingTimers()
        {
            // Stops and records both matching stopwatches. Each one is skipped while it is null,
            // so calling this before any start leaves the stored times unchanged.
            if (matchingTimer != null)
            {
                matchingTimer.Stop();
                matchingTime = matchingTimer.Elapsed;
            }
            if (matchingTimerGoodFrame != null)
            {
                matchingTimerGoodFrame.Stop();
                matchingTimeGoodFrame = matchingTimerGoodFrame.Elapsed;
            }
        }
        internal TimeSpan MatchingTime
        {
            get
            {
                return matchingTime;
            }
        }


        private Stopwatch matchingTimerGoodFrame;
        private TimeSpan matchingTimeGoodFrame;
        internal void ResetMatchingTimerGoodFrame()
        {
            matchingTimerGoodFrame = new Stopwatch();
            matchingTimeGoodFrame = new TimeSpan();
        }
        internal void StartMatchingTimerGoodFrame()
        {
            // Good-frame timing is separate from overall matching timing. It restarts from zero on
            // each call and is recorded only by StopMatchingTimers.
            ResetMatchingTimerGoodFrame();
            matchingTimerGoodFrame.Start();
        }
        
        internal TimeSpan MatchingTimeGoodFrame
        {
            get
            {
                return matchingTimeGoodFrame;
            }
        }

        /// <summary>
        /// Read by DeselectedState, which moves to ChangePasswordState while this is set and then
        /// clears it.
        /// </summary>
        public Credential LastCredential { get; set; }
        
        internal bool ExecuteIsAlive()
        {
            var ret = FaceLogin.IsAlive(InitSDKStatus);
            // True only for SUCCESS; any other code, including NOT_INITIALIZED, counts as not
            // alive.
            return ret == YAPServiceAPIErrorCode.SUCCESS;
        }

        public bool IsReadyForLocalOperations()
        {
            return InitSDKStatus.IsReadyForLocalOperations;
        }

        internal void LoadCameras()
        {
            Log("FlowManager::LoadCameras");
            CameraInformationContainer info = FaceLogin.GetVideoDeviceIDs();
            // Copies the SDK camera list into a new observable collection so the view model can
            // bind to it.
            ObservableCollection<CameraInformation> prueba = new ObservableCollection<CameraInformation>(info.cameras);
            mWindowModel.CameraList = prueba;
        }
    }
}
