using ZenleRen.YAP.Service.Common;
using ZenleRen.YAP.Service.ServiceTargets;

namespace ZenleRen.YAP.Service.ServiceCallbacks
{
    /// <summary>
    /// Base of the callbacks: each answers the client that asked through its target.
    /// </summary>
    public abstract class AbstractCallback : ICallback
    {
        protected AbstractTarget client;

        protected AbstractCallback(AbstractTarget target)
        {
            Assert.ThrowExceptionIfNull(target, "target", "AbstractCallback::AbstractCallback ERROR: target cannot be null");
            this.client = target;
        }

        public abstract void Invoke(object parameter);

        public abstract void Error(object parameter);
    }
}
