/*
 * Starts a program inside the interactive Windows user session from a service. GetSessionUserToken
 * finds the active session and turns its user token into a primary token. Both LaunchUserProcess
 * overloads build that user's environment block and call CreateProcessAsUser on the default
 * interactive desktop. They release the token, the environment and the process handles in finally
 * blocks. The bool overload starts the process and returns, while the int overload waits up to a
 * timeout and returns the exit code. IsUserSessionActive uses the same token lookup only as a
 * yes/no test.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using NLog;

namespace SchedulerTasksHelper
{
    public class CreateProcessUser
    {
        static private Logger Log = LogManager.GetLogger("schedulerLog");

        /// <summary>
        /// The member order must match the native session states, because State is compared against
        /// (int)WTSActive, which is 0.
        /// </summary>
        enum WtsConnectstateClass { WTSActive, WTSConnected, WTSConnectQuery, WTSShadow, WTSDisconnected, WTSIdle, WTSListen, WTSReset, WTSDown, WTSInit }

        readonly static IntPtr WTS_CURRENT_SERVER_HANDLE = IntPtr.Zero; //http://stackoverflow.com/questions/16853289/service-cannot-start-another-process-in-user-session

        /// <summary>
        /// Tries to get user token from open user session, usualy console, where the user is logged in Windows
        /// </summary>
        /// <param name="phUserToken">reference to user token</param>
        /// <returns>true if token is aquitred, false otherwise</returns>
        private static bool GetSessionUserToken(ref IntPtr phUserToken)
        {
            var bResult = false;
            var hImpersonationToken = IntPtr.Zero;
            // UInt32.MaxValue means no active session was found in the enumeration.
            var activeSessionId     = UInt32.MaxValue;


            // Get active session
            var pSessionInfo    = IntPtr.Zero;
            var sessionCount    = 0;

            // The 0 and 1 are the reserved and version arguments. A nonzero return means the array
            // pointer and count were filled.
            if (Win32Native.WTSEnumerateSessions(WTS_CURRENT_SERVER_HANDLE, 0, 1, ref pSessionInfo, ref sessionCount) != 0)
            {
                var arrayElementSize = Marshal.SizeOf(typeof(Win32Native.WTS_SESSION_INFO));

                // Walks the native array by raw address, moving one struct size per entry.
                var currentSession = (long)pSessionInfo;

                for (var i = 0; i < sessionCount; i++)
                {
                    var si = (Win32Native.WTS_SESSION_INFO)Marshal.PtrToStructure((IntPtr)currentSession, typeof(Win32Native.WTS_SESSION_INFO));
                    currentSession += arrayElementSize;

                    // Later active sessions overwrite earlier ones, so the last active session in
                    // the list is used.
                    if (si.State == (int)WtsConnectstateClass.WTSActive)
                    {
                        activeSessionId = si.SessionID;
                    }
                }
            }



            if (activeSessionId == UInt32.MaxValue)
            {
                // Falls back to the console session when enumeration failed or found no active
                // session.
                activeSessionId = Win32Native.WTSGetActiveConsoleSessionId();
            }


            if (Win32Native.WTSQueryUserToken(activeSessionId, ref hImpersonationToken) != 0)
            {
                // Convert the impersonation token to a primary token
                bResult = Win32Native.DuplicateTokenEx(hImpersonationToken, 0,
                    IntPtr.Zero, (int)Win32Native.SECURITY_IMPERSONATION_LEVEL.SecurityImpersonation,
                    (int)Win32Native.TOKEN_TYPE.TokenPrimary, ref phUserToken);

                // The impersonation token is closed whether or not the duplication succeeded.
                Win32Native.CloseHandle(hImpersonationToken);
            }

            return bResult;
        }

        /// <summary>
        /// Launches process in user session from Windows service app 
        /// </summary>
        /// <param name="appPath">path to application executable</param>
        /// <param name="cmdLine">executable command line</param>
        /// <param name="workDir">working directory for executable</param>
        /// <param name="visible">make process visible</param>
        /// <returns></returns>
        public static bool LaunchUserProcess(string appPath, string cmdLine, string workDir, bool visible)
        {
            var hProcessToken   = IntPtr.Zero;
            
            var si              = new Win32Native.STARTUPINFO();
            var pi              = new Win32Native.PROCESS_INFORMATION();
            var pEnv            = IntPtr.Zero;

            si.cb               = Marshal.SizeOf(typeof(Win32Native.STARTUPINFO));

            try
            {
                Log.Debug("LaunchUserProcess");
                if (!GetSessionUserToken(ref hProcessToken))
                {
                    Log.Debug("LaunchUserProcess - no session users!");
                    throw new Exception("LaunchUserProcess: GetSessionUserToken failed.");
                }

                // Unicode-environment is required because the block from CreateEnvironmentBlock is
                // Unicode. A visible launch gets a new console, and a hidden one gets no window.
                uint dwCreationFlags = (uint)(Win32Native.CREATE_UNICODE_ENVIRONMENT | (visible ? Win32Native.CREATE_NEW_CONSOLE : Win32Native.CREATE_NO_WINDOW));
                si.wShowWindow = (short)(visible ? Win32Native.SW_SHOW : Win32Native.SW_HIDE);
                // Targets the interactive window station and desktop, so any window appears on the
                // user's screen instead of the service's desktop.
                si.lpDesktop = "winsta0\\default";

                // Builds the environment from the user's profile (false means the service's own
                // variables are not inherited).
                if (!Win32Native.CreateEnvironmentBlock(ref pEnv, hProcessToken, false))
                {
                    Log.Debug("LaunchUserProcess - no environment block!!");
                    throw new Exception("LaunchUserProcess: CreateEnvironmentBlock failed.");
                }

                if (!Win32Native.CreateProcessAsUser(hProcessToken, appPath, cmdLine, IntPtr.Zero, IntPtr.Zero, false, dwCreationFlags, pEnv, workDir, ref si, out pi))
                {
                    Log.Debug("LaunchUserProcess - no create process as user!!");
                    throw new Exception("LaunchUserProcess: CreateProcessAsUser failed.\n");
                }

                var cpiError = Marshal.GetLastWin32Error();
            }
            finally
            {
                // Runs whether or not a step threw, so the exception reaches the caller only after
                // cleanup.
                Win32Native.CloseHandle(hProcessToken);

                if (pEnv != IntPtr.Zero)
                    Win32Native.DestroyEnvironmentBlock(pEnv);

                Win32Native.CloseHandle(pi.hThread);
                Win32Native.CloseHandle(pi.hProcess);
            }

            // Reached only when every step succeeded. Failures surface as exceptions, not as
            // false.
            return true;
        }

        public static int LaunchUserProcess(string appPath, string cmdLine, string workDir, int timeout)
        {
            // Stays 0 if GetExitCodeProcess fails, so 0 does not by itself prove that the process
            // succeeded.
            uint    exitCode        = 0;
            var     hProcessToken   = IntPtr.Zero;
            
            var     si              = new Win32Native.STARTUPINFO();
            var     pi              = new Win32Native.PROCESS_INFORMATION();
            var     pEnv            = IntPtr.Zero;

            si.cb = Marshal.SizeOf(typeof(Win32Native.STARTUPINFO));

            try
            {
                Log.Debug("LaunchUserProcess | starting with cmdLine: " + cmdLine);
                if (!GetSessionUserToken(ref hProcessToken))
                {
                    Log.Error("LaunchUserProcess | ERROR no session users!");
                    throw new Exception("LaunchUserProcess: GetSessionUserToken failed.");
                }

                si.wShowWindow = (short)(Win32Native.SW_HIDE);
                si.lpDesktop = "winsta0\\default";

                if (!Win32Native.CreateEnvironmentBlock(ref pEnv, hProcessToken, false))
                {
                    Log.Debug("LaunchUserProcess | ERROR no environment block!!");
                    throw new Exception("LaunchUserProcess: CreateEnvironmentBlock failed.");
                }

                // This overload always runs the process hidden with no console, whatever the
                // caller wants.
                if (!Win32Native.CreateProcessAsUser(hProcessToken, appPath, cmdLine, IntPtr.Zero, IntPtr.Zero, false, Win32Native.CREATE_UNICODE_ENVIRONMENT | Win32Native.CREATE_NO_WINDOW,  pEnv, workDir, ref si, out pi))
                {
                    var createProcError = Marshal.GetLastWin32Error();
                    Log.Error("LaunchUserProcess | ERROR no create process as user!! Win32 error: " + createProcError);
                    throw new Exception("LaunchUserProcess: CreateProcessAsUser failed. Win32 error: " + createProcError + "\n");
                }

                try
                {
                    // A failure here, such as a process that has already exited, is only logged.
                    // The exit code is still read afterwards through pi.hProcess, which stays
                    // valid until finally.
                    var process = Process.GetProcessById((int)pi.dwProcessId);

                    Log.Debug("LaunchUserProcess | before WaitForExit()");

                    // The timeout is in milliseconds. On timeout the process keeps running and is
                    // not killed, and the exit code read next is the still-active status, not a
                    // real result.
                    if (process.WaitForExit(timeout))
                    {
                        Log.Debug("LaunchUserProcess | process exited before timeout");
                    }
                    else
                    {
                        Log.Warn("LaunchUserProcess | process did not finish, timeout reached");
                    }
                }
                catch (Exception e)
                {
                    Log.Error("LaunchUserProcess | Exception waiting for the process to finish: " + e.Message);
                }

                if (!Win32Native.GetExitCodeProcess(pi.hProcess, out exitCode))
                {
                    var execCodeError = Marshal.GetLastWin32Error();
                    Log.Error("LaunchUserProcess | ERROR GetExitCodeProcess failed. Win32 error: " + execCodeError + "\n");
                }
            }
            finally
            {
                Win32Native.CloseHandle(hProcessToken);

                if (pEnv != IntPtr.Zero)
                    Win32Native.DestroyEnvironmentBlock(pEnv);

                Win32Native.CloseHandle(pi.hThread);
                Win32Native.CloseHandle(pi.hProcess);
            }

            Log.Debug("LaunchUserProcess | leaving with exiCode: " +  exitCode );
            // The unsigned code is reinterpreted as int. For example, 4294967295 comes back as -1.
            return (int)exitCode;
        }

        public static bool IsUserSessionActive()
        {
            // Fetches a full primary token only to test whether a user session exists, then closes
            // it.
            var imResult = false;
            var hImpersonationToken = IntPtr.Zero;

            if (GetSessionUserToken(ref hImpersonationToken))
            {
                imResult = true;
            }


            if ( hImpersonationToken != IntPtr.Zero)
            {
                Win32Native.CloseHandle(hImpersonationToken);
            }

            return imResult;
        }
    }
}
