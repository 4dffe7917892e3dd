using System;
using System.Collections.Generic;

namespace LanguageCtrl
{
    /// <summary>
    /// One caption: Group and Key name it (for example "01", "0101" for the File menu), Label is
    /// its text.
    /// </summary>
    [Serializable()]
    public class LabelItem
    {
        public string Group;
        public string Key;
        public string Label;
    }

    /// <summary>
    /// The captions of one language. Code is its language code ("en", "it", ...), Name the name
    /// shown in the options.
    /// </summary>
    [Serializable()]
    public class LanguagePack
    {
        public string Code;
        public string Name;
        public List<LabelItem> Items = new List<LabelItem>();

        /// <summary>
        /// The caption group/key; a key this pack lacks is taken from the default pack.
        /// </summary>
        public LabelItem GetItem(string group, string key)
        {
            foreach (LabelItem item in Items)
            {
                if ((item.Group == group) && (item.Key == key))
                {
                    return item;
                }
            }

            if (this != LanguageManager.default_langpack)
            {
                return LanguageManager.default_langpack.GetItem(group, key);
            }

            return null;
        }

        public void Add(string group, string key, string label)
        {
            Items.Add(new LabelItem { Group = group, Key = key, Label = label });
        }
    }
}
