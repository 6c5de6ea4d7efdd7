/*
 * Runs a command-line uninstaller once for each component INF file. When the last run exits in
 * time, it opens an uninstall survey page and posts an analytics event. Execute first loads
 * optional tracking values from the registry into the shared static collection, which later feeds
 * both the survey address and the event post. The executable is located from a registry path, and
 * the argument line points at the product's INF folder. Any exception ends the run with false.
 */
#region Using Directives

using System;
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;
using System.ServiceProcess;
using ZenleRen.YAP.UI;
using System.Collections.Specialized;
using System.Security.Cryptography.X509Certificates;
using System.Collections.Generic;
using Zenleren.TrueKey.Installer.Library.MixPanel;

#endregion

namespace Zenleren.Yap.Uninstaller
{
    public class UninstallerCommand
    {
        private static readonly UILogger _logger = new UILogger();
        private static readonly string DEFAULT_COMMAND_NAME = "mcinst.exe";
        private static readonly string UNINSTALL_ARGUMENT = "/uninstall";
        private static readonly string WORKINGDIR_ARGUMENT = "/WorkingDir";
        private static readonly string UninstallationSubPath = @"Uninstall\INF";
        private static readonly string INF_FILE = "mtkli.inf";
        /// <summary>
        /// Each started process is waited on up to this many times.
        /// </summary>
        private static readonly int RETRIES_NUMBER = 3;
        /// <summary>
        /// Each wait is 300000 ms, which is five minutes, so one INF file can be waited on for up
        /// to fifteen minutes.
        /// </summary>
        private static readonly int TIMEOUT = 300000;

        private static string distinctId = string.Empty;
        private static string p = string.Empty;
        private static string affiliateId = string.Empty;
        private static NameValueCollection paramsCollection;

        public static bool Execute()
        {
            // The collection is rebuilt on every call, so values from an earlier run never carry
            // over.
            paramsCollection = new NameValueCollection();
            _logger.Info("Uninstaller:: Entering UninstallerCommand.");
            bool success = false;
            bool uninstallerState = false;
            try
            {
                // Registry errors are logged inside this call and do not stop the uninstall; the
                // collection simply holds fewer entries.
                RetrieveValuesFromReg(ref paramsCollection);

                string zenleRenInstallationPath = RegistryHelper.GetInstance().GetZenleRenInstallationPath();
                // The order matters: mtkli.inf is last, so its wait result is what decides success
                // further down.
                List<string> infsInstalled = new List<string>
                {
                    "vs2013redist.inf",
                    "net45.inf",
                    "sgx.inf",
                    "vs2013redist_mmi.inf",
                    "net45_mmi.inf",
                    "sgx_mmi.inf",
                    "mtkli.inf"
                };
                _logger.Debug("Uninstaller:: UninstallerCommand. GetZenleRenInstallationPath.");

                // This strips the executable name from the registry path without regard to case.
                // For example, "C:\Tools\mcinst.exe" becomes "C:\Tools\".
                string regex = Regex.Replace(zenleRenInstallationPath, DEFAULT_COMMAND_NAME, string.Empty, RegexOptions.IgnoreCase);
                // When something was removed, the trailing separator is dropped as well, giving
                // "C:\Tools". A path without the name is used unchanged.
                if (zenleRenInstallationPath.Length > regex.Length)
                {
                    regex = regex.Substring(0, regex.Length - 1);
                }

                _logger.Debug("Uninstaller:: UninstallerCommand. Regex after GetZenleRenInstallationPath: " + regex);

                string YAPInstallationPath = RegistryHelper.GetInstance().GetInstallationPath();
                _logger.Debug("Uninstaller:: UninstallerCommand GetInstallationPath.");

                string fileName = Path.Combine(regex, DEFAULT_COMMAND_NAME);
                _logger.Debug("Uninstaller:: UninstallerCommand fileName. " + fileName);

                // For net45.inf the full line reads: /uninstall /WorkingDir="<install
                // path>\Uninstall\INF" net45.inf. The INF name is appended per file below.
                string arguments = UNINSTALL_ARGUMENT
                                 + " " + WORKINGDIR_ARGUMENT + "=\""
                                 + Path.Combine(YAPInstallationPath, UninstallationSubPath) + "\" ";

                _logger.Debug("Uninstaller:: UninstallerCommand arguments.");
                int currentRetry = 0;
                if (File.Exists(fileName))
                {
                    foreach (string infFile in infsInstalled)
                    {
                        // The counter and state are reset for each file, so every process gets its
                        // own three waits.
                        currentRetry = 0;
                        uninstallerState = false;
                        ProcessStartInfo processStartInfo = new ProcessStartInfo(fileName, arguments + infFile);
                        processStartInfo.UseShellExecute = false;
                        processStartInfo.CreateNoWindow = true;
                        processStartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                        _logger.Info("Uninstaller:: Starting the execution.");
                        // One process is started per file. A wait that times out is followed by
                        // another wait on the same process, not by a new start.
                        var process = Process.Start(processStartInfo);
                        while (!uninstallerState && currentRetry < RETRIES_NUMBER)
                        {
                            _logger.Debug("Uninstaller:: Start WaitForExit. Retry number: " + currentRetry);
                            uninstallerState = process.WaitForExit(TIMEOUT);
                            _logger.Debug("Uninstaller:: Result WaitForExit: " + uninstallerState);
                            currentRetry++;
                        }
                    }
                    // This holds only the result for the last file. Earlier files that timed out
                    // do not change the outcome.
                    if (uninstallerState == true)
                    {
                        success = true;
                        // The survey address carries distinct_id only when the registry supplied
                        // one.
                        string distinctId = paramsCollection.Get("distinct_id");
                        string web;
                        if (!string.IsNullOrEmpty(distinctId))
                        {
                            web = "https://www.uninstall-survey.example/uninstallation-survey?distinct_id=" + distinctId;
                        }
                        else
                        {
                            web = "https://www.uninstall-survey.example/uninstallation-survey";
                        }
                        // A web address is handed to Process.Start so the system opens it with its
                        // default handler.
                        Process.Start(web);
                        // The event is posted with every parameter that was collected from the
                        // registry.
                        MixPanelHelper mixPanel = new MixPanelHelper(paramsCollection);
                        mixPanel.Post("Uninstalled Client");
                    }
                }
                else
                {
                    // When the executable is missing, no uninstall runs and Execute returns false.
                    _logger.Error("Uninstallation File Path Doesn´t Exist");
                }
            }
            catch (Exception ex)
            {
                _logger.Error("Uninstallation execution error. Error Details: " + ex.Message);
            }
            return success;
        }

        /// <summary>
        /// Reads DistinctId, p and AffId from SOFTWARE\TrueKey\Params and stores them as
        /// distinct_id, p and affiliate_id. Values that are absent are skipped.
        /// </summary>
        private static void RetrieveValuesFromReg(ref NameValueCollection paramsCollection)
        {
            try
            {
                string TRUEKEY_PARAMS_REG_KEY = @"SOFTWARE\TrueKey\Params";
                object regDistinctIdValue = RegistryHelper.GetInstance().GetRegValue(TRUEKEY_PARAMS_REG_KEY, "DistinctId");
                if (regDistinctIdValue != null)
                {
                    paramsCollection.Add("distinct_id", regDistinctIdValue.ToString());
                }
                object regPValue = RegistryHelper.GetInstance().GetRegValue(TRUEKEY_PARAMS_REG_KEY, "p");
                if (regPValue != null)
                {
                    paramsCollection.Add("p", regPValue.ToString());
                }
                object regAffIdValue = RegistryHelper.GetInstance().GetRegValue(TRUEKEY_PARAMS_REG_KEY, "AffId");
                if (regAffIdValue != null)
                {
                    paramsCollection.Add("affiliate_id", regAffIdValue.ToString());
                }
            }
            catch (Exception ex)
            {
                // Any read failure stops the remaining lookups but keeps the values already added.
                _logger.Error("Error Retrieving Values from Reg during Uninstallation: " + ex.Message);
            }
        }
    }

}
