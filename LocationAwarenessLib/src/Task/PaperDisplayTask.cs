/*
 * Applies a manual paper display mode by running a helper DLL through rundll32 and reading its
 * numeric replies back from the current user's registry. ApplyTask calls SetManualPaperDisplay.
 * That method first asks the helper for the system's capability and goes on only when manual mode
 * is available and the stored mode ID parses to a value other than 0 or -1. Each helper call
 * blocks until the rundll32 process exits, then reads a value named after the command from one
 * shared response key, so calls must run one after another.
 */
using System;
using System.Diagnostics;
using LocationAwareness.LocationAwarenessLib.Logging;
using LocationAwareness.LocationAwarenessLib.LPD;
using Microsoft.Win32;
namespace LocationAwareness.LocationAwarenessLib.Task
{
    public class PaperDisplayTask:Task
    {

        /// <summary>
        /// Capability codes compared against the helper's reply; only MANUAL and
        /// BOTH_MANUAL_PREFERRED count as supporting manual switching.
        /// </summary>
        public enum enumPaperDisplayCapability
        {
            NOT_SUPPORT = 0,
            AUTO = 1,
            MANUAL = 2,
            BOTH_AUTO_PREFERRED = 3,
            BOTH_MANUAL_PREFERRED = 4,
        }

        private static string REG_LS_DISPLAY = @"Software\Evritra\Evritra Settings Display";
        private static string REG_AUTO_PREFERRED = "AutoPreferred";

        private const string FILENAME_LSHELPER = "LSHelperDLL.dll";
        private const string FOLDER_SETTINGS_SERVICE = @"Evritra\SettingsDependency";

        private const string LSHELPER_COMMAND_GET_PAPERDISPLAY_CAPABILITY = "GetPaperDisplayCapability";
        private const string LSHELPER_COMMAND_SWITCH_PAPERDISPLAY_MODE = "SwitchPaperDisplayMode";
        private const string LSHELPER_COMMAND_GET_MANUAL_PAPERDISPLAY_MODE = "GetCurrentManualPaperDisplayMode";
        private const string LSHELPER_COMMAND_SET_AUTO_PAPERDISPLAY = "SetAutoPaperDisplayStatus";
        private const string LSHELPER_COMMAND_GET_AUTO_PAPERDISPLAY = "GetAutoPaperDisplayStatus";

        private const string REG_LSHELPER_RESPONSE = "Software\\Evritra\\LocationAware\\Command";

        private string mManualPaperDisplayMode = string.Empty;

        /// <summary>
        /// The mode ID is stored as a string and only checked when the task is applied.
        /// </summary>
        public PaperDisplayTask(string modeID)
            : base("")
        {
            this.mManualPaperDisplayMode = modeID;
        }

        public override void ApplyTask( )
        {
            Logging.LOG.LogEntry();
            SetManualPaperDisplay();
            Logging.LOG.LogExit();
        }

        /// <summary>
        /// Builds the helper path under the system drive's Program Files and passes the command,
        /// the input and the response key path as rundll32 arguments. It waits for the process to
        /// exit so the registry value is written before it is read.
        /// </summary>
        private int RunLSHelperCommand(string command,string args)
        {
            string path = Environment.ExpandEnvironmentVariables("%systemdrive%\\Program Files");
            path = FileTools.AddBackslash(path) + FileTools.AddBackslash(FOLDER_SETTINGS_SERVICE) + "x86\\" + FILENAME_LSHELPER;

            Process p = new Process();
            p.StartInfo.UseShellExecute = false;
            p.StartInfo.RedirectStandardOutput = true;
            p.StartInfo.FileName = "rundll32.exe";
            // For example, command X with args "3" gives arguments ending in ",RunDLL
            // X@input=3+output=" followed by the response key path.
            p.StartInfo.Arguments = "\"" + path + "\"" + ",RunDLL " + command + "@" + "input" + "=" + args + "+" + "output" + "=" + REG_LSHELPER_RESPONSE;
            p.StartInfo.CreateNoWindow = true;
            p.Start();
            p.WaitForExit();
            p.Close();

            int respValue = 0;
            // The reply is the value named after the command under the response key; a missing key
            // also yields 0.
            RegistryKey regkey = Registry.CurrentUser.OpenSubKey(REG_LSHELPER_RESPONSE);
            if (regkey != null)
            {
                try
                {
                    // The result is 0 when the key or the value is absent.
                    respValue = (int)regkey.GetValue(command, 0);
                }
                finally
                {
                    regkey.Close();
                }
            }


            return respValue;
        }

        private bool IsPaperDisplaySupported()
        {
            // Any reply other than 2 or 4, including 0 when nothing was recorded, means manual
            // mode is unavailable.
            int status = RunLSHelperCommand(LSHELPER_COMMAND_GET_PAPERDISPLAY_CAPABILITY, "");
            if (status == (int)(enumPaperDisplayCapability.MANUAL) ||
                status == (int)(enumPaperDisplayCapability.BOTH_MANUAL_PREFERRED))
            {
                return true;
            }

            return false;
        }

        public void SetManualPaperDisplay()
        {
            try
            {
                if (!IsPaperDisplaySupported())
                {
                    LOG.Debug("SetManualPaperDisplay: Manual mode is not supported in this system.");
                    return;
                }

                int modeid = -1;
                // A non-numeric mode ID returns without logging anything.
                if (!int.TryParse(mManualPaperDisplayMode, out modeid))
                {
                    return;
                }

                // 0 and -1 mean no mode is selected, so no switch is requested.
                if (modeid == -1 || modeid == 0)
                {
                    return;
                }
               
                // The original string, not the parsed integer, is passed as the helper input.
                RunLSHelperCommand(LSHELPER_COMMAND_SWITCH_PAPERDISPLAY_MODE, mManualPaperDisplayMode);
            }
            catch (Exception ex)
            {
                // Any failure, such as the process failing to start, is logged as a warning and
                // not rethrown from this method.
                LOG.Warning(ex.ToString());
            }
        }

        public string GetManualPaperDisplay()
        {
            // Returns the helper's numeric reply as text, which is "0" when no reply was recorded.
            return RunLSHelperCommand(LSHELPER_COMMAND_GET_MANUAL_PAPERDISPLAY_MODE, "").ToString();
        }

    }
}
