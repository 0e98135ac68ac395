using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using LocationAwareness.LocationAwarenessLib.Logging;
using Microsoft.Win32;

namespace LocationAwareness.LocationAwarenessLib.COM
{
    /// <summary>
    /// To enable/disable location aware printing.
    /// </summary>
    public class LocationAwarePrinting : ILACommand
    {
        /// <summary>
        /// The command string to be sent to COM Agent.
        /// </summary>
        public const string CMD = "LOCAW_PRINTING";

        /// <summary>
        /// Enable/disable location aware printing.
        /// </summary>
        private bool mIsEnabled;

        /// <summary>
        /// Initializes a new instance of the <see cref="LocationAwarePrinting"/> class.
        /// </summary>
        public LocationAwarePrinting()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LocationAwarePrinting"/> class.
        /// </summary>
        /// <param name="isEnabled">Enable/disable location aware printing.</param>
        public LocationAwarePrinting(bool isEnabled)
        {
            this.mIsEnabled = isEnabled;
        }

        /// <summary>
        /// Dispatch the command.
        /// </summary>
        /// <param name="cbuilder">Command builder.</param>
        public void DispatchCommand(CommandBuilder cbuilder)
        {
            cbuilder.DispatchCommand(this.GenerateCommand());
        }

        /// <summary>
        /// Generate the command.
        /// </summary>
        /// <returns>Location aware printing command.</returns>
        public string GenerateCommand()
        {
            // Sends the flag as bool.ToString(), so the text is "True" or "False"; ExecCommand
            // matches on that same spelling.
            return CommandBuilder.BuildCommand(new List<string>() { CMD, this.mIsEnabled ? true.ToString() : false.ToString() });
        }

        /// <summary>
        /// Public member Intepret.
        /// </summary>
        /// <param name="command">Command to be executed.</param>
        /// <returns>Execution status.</returns>
        public bool Interpret(string command)
        {
            LOG.Debug("Command: " + command);
            if (command.StartsWith(CMD))
            {
                // TrimStart takes a set of characters, not a prefix, so any leading run of the
                // letters in CMD is stripped, plus any that begin the argument right after it.
                command = command.TrimStart(CMD.ToCharArray());
                // Removes the separator space put in by BuildCommand, if it adds one, so the
                // argument can be matched from its first character.
                command = command.TrimStart(' ');
                command = command.TrimEnd(' ');
                LOG.Debug("Trimmed Command: " + command);
                return this.ExecCommand(command);
            }

            return false;
        }

        /// <summary>
        /// Read location aware printing status.
        /// </summary>
        /// <returns>Current status.</returns>
        public static bool ReadLocationAwarePrinting()
        {
            string Path = @"Printers\Defaults";
            string Key = "Disabled";
            // OpenSubKey returns null when the key is missing, and the cast on the next line then
            // fails.
            RegistryKey regkey = Registry.CurrentUser.OpenSubKey(Path);
            // The value must be stored as a DWORD; a missing value or another type makes this cast
            // throw.
            var value = (int)regkey.GetValue(Key);
            regkey.Close();
            // The registry value means "disabled", so it is inverted here: 0 reads as enabled,
            // anything else as disabled.
            if (value != 0)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Save location aware printing status.
        /// </summary>
        /// <param name="enable">To enable/disable location aware printing.</param>
        public static void SetLocationAwarePrinting(bool enable)
        {
            string Path = @"Printers\Defaults";
            string Key = "Disabled";
            // Opened writable; the key must already exist, since OpenSubKey does not create it.
            RegistryKey regkey = Registry.CurrentUser.OpenSubKey(Path, true);
            // Inverted to match the "Disabled" value: enable writes 0, disable writes 1.
            regkey.SetValue(Key, enable ? 0 : 1);
            regkey.Close();
        }

        /// <summary>
        /// Execute command on a worker thread.
        /// </summary>
        /// <param name="command">Command to be executed.</param>
        /// <returns>Execution status.</returns>
        private bool ExecCommand(string command)
        {
            bool succeeded = false;
            var onThread = new Action(
                    () =>
                    {
                        try
                        {
                            // Matching is case-sensitive against "True"; any other argument,
                            // including empty or "true", disables location aware printing.
                            if (command.StartsWith(true.ToString()))
                            {
                                /// Enable location aware printing.
                                SetLocationAwarePrinting(true);
                            }
                            else
                            {
                                /// Disable location aware printing.
                                SetLocationAwarePrinting(false);
                            }
                            succeeded = true;
                        }
                        catch (Exception e)
                        {
                            // Failures are logged here and reported as false below.
                            LOG.Warning(e.ToString());
                        }
                    });
            // The registry write runs on a worker task; the caller waits for it, so it gets false
            // when the write fails.
            var task = new System.Threading.Tasks.Task(onThread);
            task.Start();
            task.Wait();

            return succeeded;
        }
    }
}
