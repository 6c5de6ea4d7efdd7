namespace ZenleRen.YAP.UI.IPC
{
    /// <summary>
    /// IPC command between UI and Agent.
    /// </summary>
    public enum IPCCommand
    {
        /// <summary>Command SHOW</summary>
        SHOW, 
        /// <summary>Command CLOSE</summary>
        CLOSE, 
        /// <summary>Command LOGON</summary>
        LOGON, 
        /// <summary>Command CHANGEPASSWORD</summary>
        CHANGEPASSWORD,
        /// <summary>Command DESELECT</summary>
        DESELECT,
        /// <summary>Command UIINPUT</summary>
        UIINPUT,
        /// <summary>Command HIDE</summary>
        HIDE
    }
}
