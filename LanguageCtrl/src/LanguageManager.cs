using System;
using System.Collections.Generic;
using System.IO;

namespace LanguageCtrl
{
    /// <summary>
    /// The built-in default pack and the packs found as *.lang files.
    /// </summary>
    public static partial class LanguageManager
    {
        public static LanguagePack default_langpack = English.CreateEnglishLanguagePack();
        public static List<LanguagePack> langpacklist = new List<LanguagePack>();

        /// <summary>
        /// Reads every *.lang file of directory into langpacklist; a missing directory or a file
        /// that cannot be read adds nothing.
        /// </summary>
        public static void LoadLanguagePacks(string directory)
        {
            langpacklist.Clear();

            if (!Directory.Exists(directory))
            {
                return;
            }

            foreach (string file in Directory.GetFiles(directory, "*.lang"))
            {
                LanguagePack lp = LanguageHandler.DeserializeItem(file);
                if (lp != null)
                {
                    langpacklist.Add(lp);
                }
            }
        }

        /// <summary>
        /// The loaded pack with this code, or the default pack for an empty or unknown code.
        /// </summary>
        public static LanguagePack GetLanguagePack(string code)
        {
            foreach (LanguagePack lp in langpacklist)
            {
                if (lp.Code == code)
                {
                    return lp;
                }
            }

            return default_langpack;
        }
    }
}
