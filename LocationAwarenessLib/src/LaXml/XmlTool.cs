using System.IO;
using System.Xml.Serialization;

namespace LocationAwareness.LaXml
{
    /// <summary>
    /// Reads and writes LPD files through XmlSerializer.
    /// </summary>
    public class XmlTool
    {
        public static T Deserialize<T>(string path)
        {
            // Shared for writing, so reading a file never makes its writer fail.
            using (FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete))
            {
                return (T)new XmlSerializer(typeof(T)).Deserialize(stream);
            }
        }

        public static void Serialize<T>(string path, T content)
        {
            using (FileStream stream = File.Create(path))
            {
                new XmlSerializer(typeof(T)).Serialize(stream, content);
            }
        }
    }
}
