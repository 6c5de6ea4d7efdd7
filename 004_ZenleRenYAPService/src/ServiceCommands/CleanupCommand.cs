/*
 * Removes local application data on request. The operation is fixed in the constructor and run by
 * Execute. DELETE_DB removes the local database file and then the per-user installation folder.
 * DELETE_TK_INSTALLATION_DATA removes those two, plus the machine-wide program-data folder, a
 * registry value under HKEY_LOCAL_MACHINE and the logs folder. Each helper catches its own
 * exceptions, logs them, sends them to ReportLogHelper and returns false instead of throwing. A
 * file or folder that cannot be deleted at once is passed to the Win32 MoveFileEx with a null
 * target and the delay-until-reboot flag, which queues its removal for the next restart.
 */
using ZenleRen.YAP.Service.Common;
using ZenleRen.YAP.Service.RPC;
using ZenleRen.YAP.Service.ServiceCommands;
using Microsoft.Win32;
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;

namespace ZenleRen.YAP.Service.ServiceCommands
{
    internal class CleanupCommand : AbstractCommand
    {
        /// <summary>
        /// Set once by the constructor and read only by Execute; a value other than the two handled
        /// cases is logged as unsupported and Execute returns false.
        /// </summary>
        private YAP.Service.RPC.CleanupOperationID cleanupOperation;
        /// <summary>
        /// Bit values of the Win32 MoveFileEx flags; only MOVEFILE_DELAY_UNTIL_REBOOT is used by
        /// this class.
        /// </summary>
        internal enum MoveFileFlags
        {
            MOVEFILE_REPLACE_EXISTING = 0x00000001,
            MOVEFILE_COPY_ALLOWED = 0x00000002,
            MOVEFILE_DELAY_UNTIL_REBOOT = 0x00000004,
            MOVEFILE_WRITE_THROUGH = 0x00000008
        }

        /// <summary>
        /// Called with a null new name, so Windows deletes the given path at the next restart
        /// instead of moving it.
        /// </summary>
        [DllImport("kernel32.dll")]
        internal static extern bool MoveFileEx(string lpExistingFileName, string lpNewFileName, MoveFileFlags dwFlags);

        /// <summary>
        /// Static so the static helper methods and every instance share one logger.
        /// </summary>
        private static ServiceLogger logger = new ServiceLogger();

        public CleanupCommand(CleanupOperationID operation)
        {
            this.cleanupOperation = operation;
        }

        public override bool Execute()
        {
            bool ret = false;
            try
            {
                switch (this.cleanupOperation)
                {
                    case CleanupOperationID.DELETE_DB:
                        logger.Info("CleanupCommand - TK DB will be deleted");
                        ret = DeleteTkdb();
                        // The folder removal runs whether or not DeleteTkdb succeeded, because
                        // nothing between the two calls checks ret.
                        DeleteTrueKeyFolder();
                        break;
                    case CleanupOperationID.DELETE_TK_INSTALLATION_DATA:
                        logger.Info("CleanupCommand - TK folder will be deleted.");
                        ret = DeleteTKData();
                        ret = DeleteTKLogs();
                        break;
                    default:
                        logger.Error("CleanupCommand - operation is not supported: " + cleanupOperation);
                        break;
                }//switch
            }
            catch (Exception e)
            {
                // Reached only by exceptions the helpers let escape, such as one raised while
                // building a path outside a helper's try block; ret then keeps its last assigned
                // value, which is false if the first helper call threw.
                string errorMessage = "Exception on CleanupCommand: " + e.Message;
                ReportLogHelper reporter = new ReportLogHelper();
                reporter.LogData(string.Empty, errorMessage, "Execute - CleanupOperationID", e.StackTrace);
                logger.Error(errorMessage);
            }
            return ret;
        }

        /// <summary>
        /// Returns TKDB local path
        /// </summary>
        /// <returns></returns>
        private static string GetTKAppDataLocalPath()
        {
            // With SpecialFolderOption.None, GetFolderPath returns an empty string when the folder
            // does not exist, and Path.Combine then yields only the relative InstallationFolder
            // name; LocalApplicationData resolves for the account the process runs under.
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.None), YAPServiceSettings.Default.InstallationFolder);
        }

        private static string GetTKProgramDataPath()
        {
            // Same combination under CommonApplicationData, the machine-wide data folder, so this
            // path does not depend on the running account.
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData, Environment.SpecialFolderOption.None), YAPServiceSettings.Default.InstallationFolder);
        }

        /// <summary>
        /// Deletes the local TK DB
        /// </summary>
        /// <returns></returns>
        private static bool DeleteTkdb()
        {
            // Starts true so a missing file counts as success; only a delete that throws turns it
            // false.
            bool ret = true;
            string tkDatabaseFile = Path.Combine(GetTKAppDataLocalPath(), YAPServiceSettings.Default.localDbName);
            logger.Debug("DeleteTKDB - About to delete the database at: " + tkDatabaseFile);


            if (File.Exists(tkDatabaseFile))
            {
                try
                {
                    File.Delete(tkDatabaseFile);
                }
                catch (Exception e)
                {
                    string errorMessage = "There was a problem deleting the file: " + tkDatabaseFile + ". Marking it for deletion on reboot - " + e.ToString();
                    logger.Error(errorMessage);
                    // Queues the locked or protected file for deletion at the next restart; the
                    // file stays in place until then, so the method still reports false.
                    CleanupCommand.MoveFileEx(tkDatabaseFile, null, CleanupCommand.MoveFileFlags.MOVEFILE_DELAY_UNTIL_REBOOT);
                    ReportLogHelper reporter = new ReportLogHelper();
                    reporter.LogData(string.Empty, errorMessage, "DeleteTKDB", e.StackTrace);
                    logger.Error(errorMessage);
                    ret = false;
                }
            }
            else
            {
                logger.Debug("File " + tkDatabaseFile + " does not exist. Nothing to delete.");
            }
            return ret;
        }


        /// <summary>
        /// delete TrueKey files from the user folder and the registry
        /// </summary>
        /// <returns></returns>
        private static bool DeleteTKData()
        {
            bool ret = true;
            string tkDatabaseFile = Path.Combine(GetTKAppDataLocalPath(), YAPServiceSettings.Default.localDbName);
            // Each step is combined with &=, which always evaluates its right side, so later steps
            // still run after a failure; for example true, false, true combine to false.
            ret &= DeleteFileOrMarkForDeletion(tkDatabaseFile);
            // Removes the whole per-user installation folder, which is also the folder holding the
            // database file handled just above.
            ret &= DeleteTrueKeyFolder();

            string tkProgramData = GetTKProgramDataPath();
            ret &= DeleteDirectoryOrMarkForDeletion(tkProgramData);

            // finally, delete registry port

            logger.Debug("DeleteTKData - About to delete TP port registry");
            try
            {
                string TKKeyName = YAPServiceSettings.Default.WinRegistryYapClientPath;
                string TKPortValue = YAPServiceSettings.Default.ThriftPortKey;

                logger.Debug("DeleteTKData - TKKeyName: " + TKKeyName);
                logger.Debug("DeleteTKData - TKPortValue: " + TKPortValue);

                // Opens the key under HKEY_LOCAL_MACHINE for writing, which normally needs
                // administrative rights; a missing key gives null rather than an exception.
                using (RegistryKey adminRegistryKey = Registry.LocalMachine.OpenSubKey(
                    TKKeyName, true))
                {
                    if (adminRegistryKey == null)
                    {
                        logger.Debug("DeleteTKData - Registry key could not opened: " + TKKeyName);
                        ret = false;
                    }
                    else
                    {
                        // The single-argument DeleteValue throws ArgumentException when the value
                        // is absent, so a missing port value lands in the catch below and makes
                        // ret false.
                        adminRegistryKey.DeleteValue(TKPortValue);
                    }
                }

            }
            catch (Exception e)
            {
                string errorMessage = "DeleteTKData - There was a problem deleting the registry port: " + e.ToString();
                ReportLogHelper reporter = new ReportLogHelper();
                reporter.LogData(string.Empty, errorMessage, "DeleteTKData - RegistryKey", e.StackTrace);
                logger.Error(errorMessage);
                ret = false;

            }

            return ret;
        }


        /// <summary>
        /// Delete Logs from the user folder
        /// </summary>
        /// <returns></returns>
        private static bool DeleteTKLogs()
        {
            bool ret = true;
            logger.Debug("DeleteTKLogs - About to delete Tk Logs");
            try
            {
                // The logs folder sits directly under LocalApplicationData and is named by the
                // TKDATA setting, not placed inside the installation folder.
                string tkDataLogsPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.None), YAPServiceSettings.Default.TKDATA);
                // A missing logs folder is skipped and the method returns true.
                if (Directory.Exists(tkDataLogsPath))
                {
                    DeleteDirectoryOrMarkForDeletion(tkDataLogsPath);
                }
            }//try

            catch (Exception e)
            {
                string errorMessage = "DeleteTKLogs - There was a problem deleting the Tk Logs: " + e.ToString();
                ReportLogHelper reporter = new ReportLogHelper();
                reporter.LogData(string.Empty, errorMessage, "DeleteTKLogs", e.StackTrace);
                logger.Error(errorMessage);
                ret = false;

            }
            return ret;
        }
        /// <summary>
        /// delete TrueKey Folder from AppData Local
        /// </summary>
        /// <returns></returns>
        private static bool DeleteTrueKeyFolder()
        {

            bool ret = true;

            logger.Debug("Delete TrueKey Folder - About to delete TrueKey Folder");
            // ret becomes false only if something inside this block throws.
            try
            {
                string TrueKeyAppDataLocalPath = GetTKAppDataLocalPath();
                if (Directory.Exists(TrueKeyAppDataLocalPath))
                {
                    logger.Info("Delete TrueKey Folder - " + TrueKeyAppDataLocalPath);
                    DeleteDirectoryOrMarkForDeletion(TrueKeyAppDataLocalPath);
                }
            }
            catch (Exception e)
            {
                string errorMessage = "Delete TrueKey Folder - There was a problem deleting the TrueKey Folder: " + e.ToString();
                ReportLogHelper reporter = new ReportLogHelper();
                reporter.LogData(string.Empty, errorMessage, "DeleteTrueKeyFolder", e.StackTrace);
                logger.Error(errorMessage);
                ret = false;
            }

            return ret;


        }

        /// <summary>
        /// Delete files or it it can't be deleted, mark it for deletion during next reboot.
        /// </summary>
        /// <param name="tkDatabaseFile"></param>
        /// <returns></returns>
        private static bool DeleteFileOrMarkForDeletion(string tkDatabaseFile)
        {
            // Returns true when the file was deleted or did not exist, and false when File.Delete
            // threw and the file was queued for removal at restart.
            bool ret = true;
            logger.Debug("About to delete the file at: " + tkDatabaseFile);
            if (File.Exists(tkDatabaseFile))
            {
                try
                {
                    File.Delete(tkDatabaseFile);
                    logger.Debug("Directory deleted successfuly");
                }
                catch (Exception directoryException)
                {
                    string errorMessage = "There was a problem deleting the database file: " + tkDatabaseFile + ". Marking it for deletion on reboot - " + directoryException.ToString();
                    logger.Error(errorMessage);
                    CleanupCommand.MoveFileEx(tkDatabaseFile, null, CleanupCommand.MoveFileFlags.MOVEFILE_DELAY_UNTIL_REBOOT);
                    logger.Trace(tkDatabaseFile + "Marked for deletion");
                    ReportLogHelper reporter = new ReportLogHelper();
                    reporter.LogData(string.Empty, errorMessage, "DeleteFileOrMarkForDeletion", directoryException.StackTrace);
                    ret = false;
                }
            }
            else
            {
                logger.Debug("file does not exists. Nothing to delete.");
            }

            return ret;
        }

        /// <summary>
        /// Delete directory, if it can't be deleted, mark it for deletion during next reboot.
        /// </summary>
        /// <param name="dirToDelete"></param>
        /// <returns></returns>
        private static bool DeleteDirectoryOrMarkForDeletion(string dirToDelete)
        {
            // Same contract as DeleteFileOrMarkForDeletion, applied to a whole directory tree.
            bool ret = true;
            logger.Debug("About to delete the directory at: " + dirToDelete);

            if (Directory.Exists(dirToDelete))
            {
                try
                {
                    // Recursive delete of all files and subfolders; one locked entry makes the
                    // call throw, and entries already removed before that point stay removed.
                    Directory.Delete(dirToDelete, true);
                    logger.Debug("Directory deleted successfuly");
                }
                catch (Exception directoryException)
                {
                    string errorMessage = "There was a problem deleting the dir: " + dirToDelete + ". Marking it for deletion on reboot - " + directoryException.ToString();
                    logger.Error(errorMessage);
                    // Queues the directory path itself for removal at restart; entries still
                    // inside it are not queued individually.
                    CleanupCommand.MoveFileEx(dirToDelete, null, CleanupCommand.MoveFileFlags.MOVEFILE_DELAY_UNTIL_REBOOT);
                    ReportLogHelper reporter = new ReportLogHelper();
                    reporter.LogData(string.Empty, errorMessage, "DeleteDirectoryOrMarkForDeletion", directoryException.StackTrace);
                    ret = false;
                }
            }
            else
            {
                logger.Debug("Directory does not exists. Nothing to delete.");
            }
            return ret;

        }

    }//class
}//namespace
