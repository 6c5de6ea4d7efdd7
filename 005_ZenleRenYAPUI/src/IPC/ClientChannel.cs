using System;
using System.IO.Pipes;
using System.Linq;
using System.Windows;
using System.Windows.Threading;

namespace ZenleRen.YAP.UI.IPC
{
    /// <summary>
    /// Response from UI application.
    /// </summary>
    public interface ClientChannel
    {
        /// <summary>
        /// Response back to the Agent.
        /// </summary>
        /// <param name="message">EAPResult that UI will send back to Agent.</param>
        void Send(String message);
    }
}
