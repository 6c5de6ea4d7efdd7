/*
 * Requests the Windows user list from the SDK on entry and waits for the GetUsersResponseEvent
 * that the FlowManager callback queues. On that response it stores the container on FlowManager,
 * which rebuilds the enrolled list. It then hands every user, enrolled or not, to the password
 * view model and moves to LoadingCamerasState. Other events go to the shared handlers, which
 * return whatever state they choose.
 */
using System;
using System.Collections.ObjectModel;
using ZenleRen.YAP.UI.Events;
using ZenleRen.YAP.UI.ViewModels;
using NLog;

namespace ZenleRen.YAP.UI.FlowStateMachine
{
    /// <summary>
    /// States that encapsulates getting users
    /// </summary>
    internal class GettingUsersState : FlowState
    {
        public GettingUsersState(FlowManager flowManager) : base(flowManager)
        {
            // If the SDK reports an error instead, the error callback only logs, and this state
            // keeps waiting.
            Name = "GettingUsers State";
            //Enter the workflow
            flowManager.FaceLogin.GetWindowsUsers();
        }

        public override FlowState HandleEvent(YAPEvent yeb)
        {
            FlowState toReturn = this;
            if (yeb == null)
            {
                throw new ArgumentNullException("yeb");
            }

            if (yeb is GetUsersResponseEvent)
            {
                var response = yeb as GetUsersResponseEvent;
                // Going through the UsersList setter rebuilds EnrolledUsersList. The callback has
                // already dropped null containers, so WindowsUsers is read from the new container.
                FlowManager.UsersList = response.UsersContainer;

                var usersList = new ObservableCollection<SDKLibAdapter.WindowsUser>(FlowManager.UsersList.WindowsUsers);
                ViewModel.GetViewModel<PasswordNeededViewModel>().UsersList = usersList;

                toReturn = new LoadingCamerasState(FlowManager); 
            }
            else if (yeb is IPCEvent)
            {
                toReturn = HandleIPCEventOnInitializingStates(yeb as IPCEvent);
            }
            else if (yeb is PowerEvent)
            {
                toReturn = HandlePowerEventOnNotPreviewStates(yeb as PowerEvent);
            }
            else if (yeb is CancelRequestedYAPEvent)
            {
                toReturn = HandleCancelRequested(CancelRequestedSource.DEVICE_LOGIN);
            }
            else if (yeb is UserInputDetectedYAPEvent)
            {
                toReturn = HandleUserInputDetectedOnInitializingStates();
            }
            else if (yeb is WelcomeScreenDismissedEvent)
            {
                toReturn = HandleWelcomeScreenDismissedOnInitializingStates();
            }
            else if (yeb is OnVideoDeviceChangeNotification)
            {
                toReturn = HandleCamerasRefresh();
            }

            return toReturn;
        }

        public override void SetUpUI()
        {
        }

        
    }
}
