using System;
using System.IO;
using System.Security.AccessControl;
using System.Security.Principal;

namespace LocationAwareness.LocationAwarenessLib.LPD
{
    /// <summary>
    /// File and folder helpers.
    /// </summary>
    public static class FileTools
    {
        /// <summary>
        /// Returns the path with a trailing backslash, so a name can be appended.
        /// </summary>
        public static string AddBackslash(this string path)
        {
            if (path.EndsWith("\\"))
            {
                return path;
            }

            return path + "\\";
        }

        public static bool FolderExists(string path)
        {
            return Directory.Exists(path);
        }

        public static bool FileExists(string path)
        {
            return File.Exists(path);
        }

        /// <summary>
        /// The current user's local application data folder.
        /// </summary>
        public static string GetUserFolder()
        {
            return Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
        }

        /// <summary>
        /// Gives Everyone full control of the file.
        /// </summary>
        public static void AddFullControlToFile(string path)
        {
            FileSecurity security = File.GetAccessControl(path);
            security.AddAccessRule(new FileSystemAccessRule(
                new SecurityIdentifier(WellKnownSidType.WorldSid, null),
                FileSystemRights.FullControl,
                AccessControlType.Allow));
            File.SetAccessControl(path, security);
        }
    }
}
