/*
 * Abstract base that implements the RPC YAPClientAPI.Iface contract. It declares the frame,
 * feedback, Windows-user, close and device-authentication calls as abstract and leaves every body
 * to a concrete target.
 */
namespace ZenleRen.YAP.Service.ServiceTargets
{
    using RPC;
    using System.Collections.Generic;

    public abstract class AbstractTarget : YAPClientAPI.Iface
    {
        /// <summary>
        /// All ten members here are abstract, so a subclass must override each one before it can be
        /// instantiated.
        /// </summary>
        public abstract bool SetStreamFrame(Frame frame);

        public abstract bool SetProcessedFrames(List<ProcessedFrame> frames);

        public abstract bool SetLocalMatchFeedback(LocalMatchFeedback feedback);

        public abstract bool SetLocalCreateTemplateFeedback(EnrollFeedback feedback);

        public abstract bool SetEnrollmentFeedback(EnrollFeedback feedback);

        public abstract bool SetRemoteMatchFeedback(RemoteMatchFeedback feedback);

        public abstract bool SetWindowsUsers(List<WindowsUser> windowsUsers);

        public abstract bool Close();

        public abstract bool SetHybridMatchFeedback(RemoteMatchFeedback feedback);

        public abstract bool DeviceAuthenticated(string user, string proximityDevice);
    }
}
