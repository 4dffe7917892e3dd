using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml.Serialization;

namespace LanguageCtrl
{
    /// <summary>
    /// Reads and writes language packs: *.lang files (the pack serialized) and XML files a
    /// translator edits.
    /// </summary>
    public static class LanguageHandler
    {
        public static void SerializeItem(string filename, LanguagePack lp)
        {
            using (Stream stream = File.Open(filename, FileMode.Create))
            {
                new BinaryFormatter().Serialize(stream, lp);
            }
        }

        /// <summary>
        /// The pack of a *.lang file, or null for a file that cannot be read.
        /// </summary>
        public static LanguagePack DeserializeItem(string filename)
        {
            try
            {
                using (Stream stream = File.Open(filename, FileMode.Open, FileAccess.Read))
                {
                    return new BinaryFormatter().Deserialize(stream) as LanguagePack;
                }
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Writes the pack as XML to the user's desktop, named after the pack.
        /// </summary>
        public static void CreateXMLFromLanguagePack(LanguagePack lp)
        {
            CreateXMLFromLanguagePack(lp, Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Desktop), lp.Name + ".xml"));
        }

        public static void CreateXMLFromLanguagePack(LanguagePack lp, string filename)
        {
            using (Stream stream = File.Open(filename, FileMode.Create))
            {
                new XmlSerializer(typeof(LanguagePack)).Serialize(stream, lp);
            }
        }

        /// <summary>
        /// The pack of an XML file, or null for a file that cannot be read.
        /// </summary>
        public static LanguagePack CreateLanguagePackFromXML(string filename)
        {
            try
            {
                using (Stream stream = File.Open(filename, FileMode.Open, FileAccess.Read))
                {
                    return (LanguagePack)new XmlSerializer(typeof(LanguagePack)).Deserialize(stream);
                }
            }
            catch
            {
                return null;
            }
        }
    }
}
