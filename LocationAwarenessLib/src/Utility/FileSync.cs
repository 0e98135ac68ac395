using System.IO;

namespace LocationAwareness.LocationAwarenessLib.Utility
{
    /// <summary>
    /// Keeps copies of files in step.
    /// </summary>
    public class FileSync
    {
        /// <summary>
        /// Copies source over target. Both stay open to readers meanwhile, so a reader of either
        /// file does not make the copy fail.
        /// </summary>
        public static void FileCopy(string source, string target)
        {
            using (FileStream input = new FileStream(source, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete))
            using (FileStream output = new FileStream(target, FileMode.Create, FileAccess.Write, FileShare.ReadWrite | FileShare.Delete))
            {
                input.CopyTo(output);
            }
        }
    }
}
