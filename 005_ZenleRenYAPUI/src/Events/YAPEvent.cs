/*
 * Defines the events that drive the UI flow state machine; FlowState.HandleEvent takes a YAPEvent
 * and returns the next state. Every event sets Name to a fixed label in its constructor. Some
 * events also carry data handed over at construction: a camera frame, an SDK error, match or
 * enrollment feedback, credentials, a power mode, a users container, or an IPC command with its
 * payload. Most payloads are exposed read-only, but several events keep settable properties.
 */
using System;
using System.Collections.Generic;
using ZenleRen.YAP.SDKLibAdapter;
using ZenleRen.YAP.UI.IPC;

namespace ZenleRen.YAP.UI.Events
{
  /// <summary>
  ///   Base for all YAP Events 
  /// </summary>
  public abstract class YAPEvent
  {
    /// <summary>
    /// Anyone can set this, but each subclass constructor assigns it a fixed label; the PowerEvent
    /// label also includes the mode it was built from.
    /// </summary>
    public string Name { get; set; }
  }
}

namespace ZenleRen.YAP.UI.Events
{
  /// <summary>
  /// Carries no data: the type alone identifies the requested transition, as with the other MoveTo
  /// events that follow.
  /// </summary>
  public class MoveToWaitingServiceStateYAPEvent : YAPEvent
  {
    public MoveToWaitingServiceStateYAPEvent()
    {
      Name = "Move to WaitingServiceState Event";
    }
  }

  public class MoveToGettingUsersStateYAPEvent : YAPEvent
  {
    public MoveToGettingUsersStateYAPEvent()
    {
      Name = "Move to GettingUsersState Event";
    }
  }

  public class MoveToDeselectedStateYAPEvent : YAPEvent
  {
    public MoveToDeselectedStateYAPEvent()
    {
      Name = "Move to DeselectedState Event";
    }
  }

  public class MoveToNoCameraStateYAPEvent : YAPEvent
  {
    public MoveToNoCameraStateYAPEvent()
    {
      Name = "Move to no camera state Event";
    }
  }

  public class MoveToLoadCameraStateYAPEvent : YAPEvent
  {
    public MoveToLoadCameraStateYAPEvent()
    {
      Name = "Move to load camera state Event";
    }
  }

  public class MoveToMatchingStateYAPEvent : YAPEvent
  {
    public MoveToMatchingStateYAPEvent()
    {
      Name = "Move to MatchingState Event";
    }
  }

  public class MovetoChangePasswordStateYAPEvent : YAPEvent
  {
    public MovetoChangePasswordStateYAPEvent()
    {
        Name = "Move To ChangePassword State Event";
    }
  }

  public class MoveToPasswordNeededStateYAPEvent : YAPEvent
  {
    public MoveToPasswordNeededStateYAPEvent()
    {
      Name = "Move To PasswordNeeded State Event";
    }
  }

  public class MoveToStartEnrollmentStateYAPEvent : YAPEvent
  {
    public MoveToStartEnrollmentStateYAPEvent()
    {
      Name = "Move To Start EnrollmentState Event";
    }
  }

  /// <summary>
  /// The only transition event with a payload: the email address given to the constructor, kept in
  /// a settable property.
  /// </summary>
  public class MoveToLinkingStateYAPEvent : YAPEvent
  {
      public string Email
      {
          get;
          set;
      }

      public MoveToLinkingStateYAPEvent(string email)
      {
          Email = email;
          Name = "Move to LinkingState Event";
      }
  }

  public class MoveToLoggingInYAPEvent : YAPEvent
  {
    public MoveToLoggingInYAPEvent()
    {
      Name = "Move To LoggingIn State Event";
    }
  }
}

namespace ZenleRen.YAP.UI.Events
{
  /// <summary>
  /// Retry and cancel carry no data, so a handler can tell them apart only by type.
  /// </summary>
  public class RetryYAPEvent : YAPEvent
  {
    public RetryYAPEvent()
    {
      Name = "Retry Event";
    }
  }

  public class CancelRequestedYAPEvent : YAPEvent
  {
    public CancelRequestedYAPEvent()
    {
      Name = "CancelRequested Event";
    }

  }
}
namespace ZenleRen.YAP.UI.Events
{
  /// <summary>
  /// Holds the Frame passed at construction in a readonly field, so the reference cannot be
  /// replaced after the event is built.
  /// </summary>
  public class ReceivedFrameYAPEvent : YAPEvent
  {
    private readonly Frame frame;

    public ReceivedFrameYAPEvent(Frame frame)
    {
      this.frame = frame;
      Name = "ReceivedFrame Event";
    }

    public Frame Frame
    {
      get { return frame; }
    }
  }

  /// <summary>
  /// Failure counterpart to ReceivedFrameYAPEvent; it holds only the ERROR value given to the
  /// constructor.
  /// </summary>
  public class ReceivedFrameErrorYAPEvent : YAPEvent
  {
    private readonly ERROR error;

    public ReceivedFrameErrorYAPEvent(ERROR error)
    {
      this.error = error;
      Name = "ReceivedFrameError Event";
    }

    public ERROR Error
    {
      get { return error; }
    }
  }

  /// <summary>
  /// Wraps the LocalMatchFeedback object in a readonly field; MatchErrorYAPEvent carries the error
  /// case instead.
  /// </summary>
  public class MatchYAPEvent : YAPEvent
  {
    private readonly LocalMatchFeedback feedback;

    public MatchYAPEvent(LocalMatchFeedback feedback)
    {
      this.feedback = feedback;
      Name = "Match Event";
    }

    public LocalMatchFeedback Feedback
    {
      get { return feedback; }
    }
  }

  public class MatchErrorYAPEvent : YAPEvent
  {
    private readonly ERROR error;

    public MatchErrorYAPEvent(ERROR error)
    {
      this.error = error;
      Name = "MatchError Event";
    }

    public ERROR Error
    {
      get { return error; }
    }
  }
}
namespace ZenleRen.YAP.UI.Events
{
  /// <summary>
  /// Timeout events carry no data beyond their type and Name.
  /// </summary>
  public class T0_TimeOutEvent : YAPEvent
  {
    public T0_TimeOutEvent()
    {
      Name = "T0_TimeOut Event";
    }
  }
  public class T2_TimeOutEvent : YAPEvent
  {
    public T2_TimeOutEvent()
    {
      Name = "T2_TimeOut Event";
    }
  }
}
namespace ZenleRen.YAP.UI.Events
{
  public class StartCreateTemplateEvent : YAPEvent
  {
    public StartCreateTemplateEvent()
    {
      Name = "StartCreateTemplate Event";
    }
  }

  /// <summary>
  /// Holds EnrollmentFeedback read-only, whereas EnrollSuccessfulEvent stores the same feedback
  /// type in a settable auto-property.
  /// </summary>
  public class CreateTemplateYAPEvent : YAPEvent
  {
    private readonly EnrollmentFeedback feedback;

    public CreateTemplateYAPEvent(EnrollmentFeedback feedback)
    {
      this.feedback = feedback;
      Name = "Create Template Event";
    }

    public EnrollmentFeedback Feedback
    {
      get { return feedback; }
    }
  }
  public class CreateTemplateErrorYAPEvent : YAPEvent
  {
    private readonly ERROR error;

    public CreateTemplateErrorYAPEvent(ERROR error)
    {
      this.error = error;
      Name = "Create Template Error Event";
    }

    public ERROR Error
    {
      get { return error; }
    }
  }

  public class EnrollSuccessfulEvent : YAPEvent
  {
    public EnrollSuccessfulEvent(EnrollmentFeedback feedback)
    {
      Name = "EnrollSuccessful Event";
      Feedback = feedback;
    }

    /// <summary>
    /// Unlike the readonly feedback in CreateTemplateYAPEvent, this can be replaced after
    /// construction.
    /// </summary>
    public EnrollmentFeedback Feedback { get; set; }
  }
 
  public class EnrollErrorEvent : YAPEvent
  {
    private readonly ERROR error;

    public EnrollErrorEvent(ERROR error)
    {
      this.error = error;
      Name = "Enroll Error Event";
    }

    public ERROR Error
    {
      get { return error; }
    }
  }
}
namespace ZenleRen.YAP.UI.Events
{
  /// <summary>
  /// Keeps the entered password as a plain string in a public settable property.
  /// </summary>
  public class NewPasswordEnteredEvent : YAPEvent
  {
    public NewPasswordEnteredEvent(String password)
    {
      Name = "NewPasswordEntered Event";
      Password = password;
    }

    public string Password { get; set; }
  }
}
namespace ZenleRen.YAP.UI.Events
{
  /// <summary>
  /// Bundles the password, domain and username, assigned in the constructor's parameter order; all
  /// three stay publicly settable.
  /// </summary>
  public class SignInOptionsEvent : YAPEvent
  {
    public String Password { get; set; }
    public String Domain { get; set; }
    public String Username { get; set; }    

    public SignInOptionsEvent(String password, String domain, String username)
    {
      Name = "SignInOptionsEvent Event";
      Password = password;
      Domain = domain;
      Username = username;
    }
  }
}
namespace ZenleRen.YAP.UI.Events
{
  public class PowerEvent : YAPEvent
  {
    /// <summary>
    /// CSTANDBY can be reached only through the constructor that takes an EventType. The PowerModes
    /// constructor maps just Suspend and Resume and sends everything else to STATUSCHANGE.
    /// </summary>
    public enum EventType
    {
      SUSPEND,
      RESUME,
      CSTANDBY,
      STATUSCHANGE
    };
    
    /// <summary>
    /// This field is public and writable, so the mode tested by IsSuspendPowerEvent and
    /// IsConnectedStandByEvent can change after construction.
    /// </summary>
    public PowerEvent.EventType pwrMode;

    /// <summary>
    /// Suspend and Resume are mapped to their own values; any other PowerModes value is mapped
    /// to STATUSCHANGE.
    /// </summary>
    public PowerEvent(Microsoft.Win32.PowerModes _pwrMode)
    {
      if (Microsoft.Win32.PowerModes.Suspend == _pwrMode)
      {
        pwrMode = EventType.SUSPEND;
      }
      else if (Microsoft.Win32.PowerModes.Resume == _pwrMode)
      { 
        pwrMode = EventType.RESUME;
      }
      else
      {
        pwrMode = EventType.STATUSCHANGE;
      }
      // The label uses the original PowerModes value: PowerModes.StatusChange gives "Power Event:
      // StatusChange" while pwrMode holds STATUSCHANGE.
      Name = "Power Event: " + _pwrMode;
    }

    //Covers standbly mode also suspend / resume
    public PowerEvent(PowerEvent.EventType _pwrMode)
    {
      pwrMode = _pwrMode;
      Name = "Power Event: " + _pwrMode;
    }

    /// <summary>
    /// True only for SUSPEND; FlowState checks this together with IsConnectedStandByEvent to decide
    /// whether to enter sleep.
    /// </summary>
    internal bool IsSuspendPowerEvent()
    {
      return pwrMode == EventType.SUSPEND;
    }

    public bool IsConnectedStandByEvent()
    {
      return pwrMode == EventType.CSTANDBY;
    }
  }
}
namespace ZenleRen.YAP.UI.Events
{
  public class GetUsersResponseEvent : YAPEvent
  {
    /// <summary>
    /// Set only by the constructor; no setter exposes it.
    /// </summary>
    private WindowsUsersContainer usersContainer;

    public WindowsUsersContainer UsersContainer
    {
      get { return usersContainer; }
    }

    public GetUsersResponseEvent(WindowsUsersContainer container)
    {
      usersContainer = container;
      Name = "GetUsersContainer Event";
    }
  }
}
namespace ZenleRen.YAP.UI.Events
{
  /// <summary>
  /// Copies the command string and the payload dictionary reference out of the IPC message, so the
  /// event and the message share that dictionary.
  /// </summary>
  public class IPCEvent : YAPEvent
  {
    private string mCommand;
    private Dictionary<string, string> mPayload;

    public string Command
    {
      get { return mCommand; }
      set { mCommand = value; }
    }

    public Dictionary<string, string> Payload
    {
      get { return mPayload; }
      set { mPayload = value; }
    }

    public IPCEvent(IPCMessagePayload message)
    {
      Name = "IPC Event";
      mCommand = message.Command;
      mPayload = message.Payload;
    }

    /// <summary>
    /// Each Is*Command test compares Command with an IPCCommand member name using string.Equals.
    /// The comparison is case-sensitive and throws NullReferenceException when Command is null.
    /// </summary>
    public bool IsShowCommand()
    {
      return Command.Equals(IPCCommand.SHOW.ToString());
    }

    public bool IsCloseCommand()
    {
      return Command.Equals(IPCCommand.CLOSE.ToString());
    }
    /// <summary>
    /// Matches the CHANGEPASSWORD command; FlowState responds by running HandleLogonFailureCommand.
    /// </summary>
    public bool IsLogonFailureCommand()
    {
      return Command.Equals(IPCCommand.CHANGEPASSWORD.ToString());
    }

    public bool IsHideCommand()
    {
      return Command.Equals(IPCCommand.HIDE.ToString());
    }

  }
}
namespace ZenleRen.YAP.UI.Events
{
  public class CloseOKViewEvent : YAPEvent
  {
    public CloseOKViewEvent()
    {
      Name = "CloseOKView Event";
    }
  }

  public class SendLOGONEvent : YAPEvent
  {
    public SendLOGONEvent()
    {
      Name = "SendLOGON Event";
    }
  }
}
namespace ZenleRen.YAP.UI.Events
{
  public class WaitingForServiceAliveEvent : YAPEvent
  {
    public WaitingForServiceAliveEvent()
    {
      Name = "WaitingForSerServiceAlive Event";
    }
  }
}
namespace ZenleRen.YAP.UI.Events
{
  public class InitSDKEvent : YAPEvent
  {
    public InitSDKEvent()
    {
      Name = "InitSDK Event";
    }
  }
}

namespace ZenleRen.YAP.UI.Events
{
  /// <summary>
  /// Declared without an access modifier, so this type and WelcomeScreenDismissedEvent are internal
  /// to the assembly.
  /// </summary>
  class UserInputDetectedYAPEvent : YAPEvent
  {
    public UserInputDetectedYAPEvent()
    {
      Name = "UserInputDetected YAPEvent";
    }
  }
}
namespace ZenleRen.YAP.UI.Events
{
  class WelcomeScreenDismissedEvent : YAPEvent
  {
    public WelcomeScreenDismissedEvent()
    {
      Name = "WelcomeScreenDismissed Event";
    }
  }
}
namespace ZenleRen.YAP.UI.Events
{
  public class OnSignOptionsButtonPressed : YAPEvent
  {
    public OnSignOptionsButtonPressed()
    {
      Name = "OnSignOptionsButtonPressed Event";
    }
  }
}
namespace ZenleRen.YAP.UI.Events
{
  /// <summary>
  /// Carries no device details. FlowState.HandleCamerasRefresh shows one way to respond: reloading
  /// the camera list through FlowManager.
  /// </summary>
  public class OnVideoDeviceChangeNotification : YAPEvent
  {
    public OnVideoDeviceChangeNotification()
    {
      Name = "OnVideoDeviceChangeNotification Event";
    }
  }
}
