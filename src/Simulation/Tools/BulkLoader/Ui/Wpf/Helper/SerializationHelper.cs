using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;  

namespace PrireVik.Simulation.Tools.BulkLoader.Ui.Wpf.Helper
{
    /// <summary>
    /// Provides an implementation to serialiaze or deserialize a class into xml format.
    /// </summary>
    public static class SerializationHelper
    {
        /// <summary>
        /// Deserialize the xml file into the requsted object type.
        /// </summary>
        /// <typeparam name="T">Type of the object to return</typeparam>
        /// <param name="filePath">Fully qualified path of the file to be deserialized.</param>
        /// <returns>Object instance.</returns>
        public static T Deserialize<T>(string filePath)
        {
            try
            {
                // Any failure, whether a missing file, malformed XML or a type mismatch, is turned
                // into default(T). Callers must therefore check for null on reference types.
                XmlSerializer xmlSerializer = new XmlSerializer(typeof(T));
                using (Stream stream = File.Open(filePath, FileMode.Open, FileAccess.Read))
                using (XmlReader reader = XmlReader.Create(stream, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null }))
                {
                    return (T)xmlSerializer.Deserialize(reader);
                }
            }
            catch
            {
                return default(T);
            }
        }

        /// <summary>
        /// Serialize the object instance into xml file.
        /// </summary>
        /// <param name="dataToSerialize">Object instance that needs to be serialized.</param>
        /// <param name="filePath">Fully qualified path of the file to be saved.</param>
        public static void Serialize<T>(T dataToSerialize, string filePath)
        {
            try
            {
                // FileMode.Create truncates an existing file, so a failure partway through can
                // leave it partly written.
                using (Stream stream = File.Open(filePath, FileMode.Create, FileAccess.ReadWrite))
                {
                    XmlSerializer xmlSerializer = new XmlSerializer(typeof(T));
                    // Encoding.Default is the machine's ANSI code page, so files written on one
                    // machine may read differently on another.
                    XmlTextWriter writer = new XmlTextWriter(stream, System.Text.Encoding.Default);
                    writer.Formatting = System.Xml.Formatting.Indented;
                    xmlSerializer.Serialize(writer, dataToSerialize);
                    writer.Close();
                }
            }
            catch { throw; }
        }
    }
}
