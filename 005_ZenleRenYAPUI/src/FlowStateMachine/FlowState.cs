/*
 * Base class for the UI flow states: each state turns a YAPEvent into the next FlowState and sets
 * up its own view. It reaches shared data through FlowManager, whose WindowModel serves as the
 * view model. It also provides handlers that concrete states can reuse for cancel, power, IPC,
 * welcome-screen, user-input and camera-refresh events. A handler returns this to stay in the
 * current state, or a newly built state to move on.
 */
using System;
using ZenleRen.YAP.UI.Common.Resources;
using ZenleRen.YAP.UI.Events;
using ZenleRen.YAP.UI.IPC;
using ZenleRen.YAP.UI.ViewModels;
using ZenleRen.YAP.SDKLibAdapter;
namespace ZenleRen.YAP.UI.FlowStateMachine
{
  public abstract class FlowState
  {
    /// <summary>
    /// Chooses which cancel metric HandleCancelRequested sends and whether it moves to
    /// DeselectedState.
    /// </summary>
    public enum CancelRequestedSource {
      ENROLL,
      DEVICE_LOGIN,
      NOCAMERAS,
      OS_PASSWORD_LOGIN
    }

    protected readonly ResourceManagerBase<string> StringResourceManager;
    public string Name { get; set; }

    protected FlowManager FlowManager { get; set; }
    protected MainWindowViewModel ViewModel
    {
      get { return FlowManager.WindowModel; }
    }

    /// <summary>
    /// Base FlowState
    /// </summary>
    /// <param name="flowManager">the flow manager that is running this state</param>
    protected FlowState(FlowManager flowManager)
    {
      // Checked first because ViewModel and every handler go through FlowManager.
      if (flowManager == null) throw new ArgumentNullException("flowManager");

      FlowManager = flowManager;
      StringResourceManager = ResourceManagerFactory.Instance.GetStringResourceManager();
    }

    /// <summary>
    /// handles an event
    /// </summary>
    /// <param name="yeb">YAP event</param>
    /// <returns>The next state to go to</returns>
    public abstract FlowState HandleEvent(YAPEvent yeb);

    /// <summary>
    /// sets up the UI that this state requires. 
    /// Operations are indempotent, so any amount of duplicate calls on a single state will cause no harm.
    /// </summary>
    public abstract void SetUpUI();

    /// <summary>
    /// Deselects, resets the match retry counter, sends one telemetry metric, then hides the
    /// window. NOCAMERAS and OS_PASSWORD_LOGIN send the same OS-password metric, but only NOCAMERAS
    /// stays in this state.
    /// </summary>
    protected FlowState HandleCancelRequested(CancelRequestedSource source = CancelRequestedSource.DEVICE_LOGIN)
    {
      SendDeselectToCP();
      MatchingState.ResetMatchRetryCounter();
      // Starts at success so that a thrown exception or the default case is logged only once, not
      // again as an error code.
      YAPServiceAPIErrorCode e = YAPServiceAPIErrorCode.YAP_SUCCESS;
      try
      {
        switch(source) {
          case CancelRequestedSource.ENROLL :
            e = TelemetryHelper.SendEnrollCanceledMetric();
            break;
          case CancelRequestedSource.DEVICE_LOGIN :
            e = TelemetryHelper.SendDeviceLoginCanceledMetric(TelemetryHelper.FactorType.FACIAL_RECOGNITION);
            break;
          case CancelRequestedSource.NOCAMERAS :
            e = TelemetryHelper.SendDeviceLoginCanceledMetric(TelemetryHelper.FactorType.OS_PASSWORD_LOGIN);
            break;
          case CancelRequestedSource.OS_PASSWORD_LOGIN :
            e = TelemetryHelper.SendDeviceLoginCanceledMetric(TelemetryHelper.FactorType.OS_PASSWORD_LOGIN);
            break;
          default:
            FlowManager.Log("ERROR FlowState: default in swith reached in HandleCancelRequested");
            break;
        }
      }
      catch (Exception e1)
      {        
        FlowManager.Log("ERROR sending telemetry: " + e1.Message);
      }
      if (e != YAPServiceAPIErrorCode.YAP_SUCCESS)
      {
        FlowManager.Log("ERROR sending telemetry: " + e);
      }
      // The window is hidden whether or not telemetry succeeded.
      ViewModel.ShowWindow(false);

      // if there are cameras and the cancel button is clicked - deselect
      if (source != CancelRequestedSource.NOCAMERAS)
      {
        return new DeselectedState(FlowManager);
      }
      // there are no cameras - cancel does nothing 
      else
      {
        return this;
      }
    }

    /// <summary>
    /// Opens a new pipe channel and client on every call. Send failures are only logged, so
    /// cancelling still goes ahead.
    /// </summary>
    protected void SendDeselectToCP()
    {
      FlowManager.Log("FlowState - send a DESELECT command to CP");

      try
      {
        ClientChannel channel = new PipeClientChannel();
        IPCClient client = new IPCClient(channel);
        IPCMessagePayload message = new IPCMessagePayload();
        message.Command = IPCCommand.DESELECT.ToString();
        client.Send(message);
      }
      catch (Exception ex)
      {
        FlowManager.Log(ex.Message);
      }

      return;
    }

    /// <summary>
    /// Hides the please-wait view and records the dismissal on FlowManager; it never changes state.
    /// </summary>
    protected FlowState HandleWelcomeScreenDismissedOnInitializingStates()
    {
      ViewModel.ShowViewModel<PleaseWaitViewModel>(false);
      FlowManager.WelcomeScreenDismissed = true;
      return this;
    }

    protected FlowState HandlePowerEventOnNotPreviewStates(PowerEvent evt)
    {
      return HandlePowerEvent(evt, isAStateWithPreview: false);
    }

    protected FlowState HandlePowerEventOnStatesWithPreview(PowerEvent evt)
    {
      return HandlePowerEvent(evt, isAStateWithPreview: true);
    }

    /// <summary>
    /// Suspend or connected standby moves to SleepState, and preview states stop biometric data
    /// first. Resume and status-change events leave the state unchanged.
    /// </summary>
    private FlowState HandlePowerEvent(PowerEvent evt, bool isAStateWithPreview)
    {
      FlowState nextState = this;
      if (evt.IsSuspendPowerEvent() || evt.IsConnectedStandByEvent())
      {
        if (isAStateWithPreview)
        {
          FlowManager.FaceLogin.StopBiometricData();
        }
        nextState = new SleepState(FlowManager);
      }
      return nextState;
    }

    protected FlowState HandleUserInputDetectedOnInitializingStates()
    {
      ViewModel.ShowViewModel<PleaseWaitViewModel>(false);
      FlowManager.UserInputDetected = true;
      return this;
    }

    /// <summary>
    /// CLOSE asks the view model to close and HIDE hides the window; other commands are ignored.
    /// </summary>
    protected FlowState HandleIPCEventOnNotPreviewStates(IPCEvent ipcEvt)
    {
      if (ipcEvt.IsCloseCommand())
      {
        ViewModel.OnRequestClose();
      }
      else if (ipcEvt.IsHideCommand())
      {
        ViewModel.ShowWindow(false);
      }

      return this;
    }

    /// <summary>
    /// A CHANGEPASSWORD command runs HandleLogonFailureCommand. On CLOSE, the face-login callbacks
    /// are removed before the close request. The state never changes here.
    /// </summary>
    protected FlowState HandleIPCEventOnInitializingStates(IPCEvent ipcEvt)
    {
      if (ipcEvt.IsLogonFailureCommand())
      {
          HandleLogonFailureCommand();
      }
      else if (ipcEvt.IsCloseCommand())
      {
        FlowManager.RemoveFaceLoginCallbacks();
        ViewModel.OnRequestClose();
      }
      return this;
    }

    /// <summary>
    /// Reloads the cameras and moves to NoCameraState only when the view model's list ends up
    /// empty.
    /// </summary>
    protected FlowState HandleCamerasRefresh()
    {
      FlowState nextState = this;
      FlowManager.LoadCameras();
      if (ViewModel.CameraList.Count == 0)
      {
        nextState = new NoCameraState(FlowManager);
      }
      return nextState;
    }

    /// <summary>
    /// Clears the initializing overlays through both flag handlers, then reads the domain, username
    /// and user id from the memory-mapped file. It stores them as FlowManager.LastCredential and
    /// then shows the window.
    /// </summary>
    protected FlowState HandleLogonFailureCommand()
    {      
      string domain;
      string username;
      int userId;
      HandleWelcomeScreenDismissedOnInitializingStates();
      HandleUserInputDetectedOnInitializingStates();
      MemoryMappedFileHelper mmf = new MemoryMappedFileHelper();
      mmf.Read(out domain, out username, out userId);
      var credential = new Credential
      {
        Domain = domain,
        UserName = username,
        UserId = userId
      };
      FlowManager.LastCredential = credential;
      
      ViewModel.ShowWindow(true);

      return this;
    }
  }
}
