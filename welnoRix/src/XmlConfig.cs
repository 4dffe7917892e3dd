using System;
using System.IO;
using System.Xml.Serialization;

namespace welnoRix
{
    /// <summary>
    /// The user settings kept in config.xml, one element per field.
    /// </summary>
    [XmlRoot("config")]
    public class XmlConfig
    {
        /// <summary>
        /// Code of the language pack; empty selects the default pack.
        /// </summary>
        public string language = "";

        /// <summary>
        /// "yes" or "no".
        /// </summary>
        public string check_for_updates_on_startup = "yes";

        /// <summary>
        /// The manufacturer password turns on the manufacturer menus.
        /// </summary>
        public string manufacturer = "";

        /// <summary>
        /// Base address of the update, help and download pages (WebClient); empty until set.
        /// </summary>
        public string web_address = "";

        /// <summary>
        /// Reads directory + fileName (fileName starts with a separator). On first start the
        /// folder and the file are created with the defaults.
        /// </summary>
        public static XmlConfig Read(string directory, string fileName)
        {
            string path = directory + fileName;
            if (!File.Exists(path))
            {
                Directory.CreateDirectory(directory);
                new XmlConfig().Write(path);
            }
            using (FileStream stream = File.OpenRead(path))
            {
                return (XmlConfig)new XmlSerializer(typeof(XmlConfig)).Deserialize(stream);
            }
        }

        /// <summary>
        /// Writes every field to the file.
        /// </summary>
        public void Write(string path)
        {
            using (FileStream stream = File.Create(path))
            {
                new XmlSerializer(typeof(XmlConfig)).Serialize(stream, this);
            }
        }
    }
}
