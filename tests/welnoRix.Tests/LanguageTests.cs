/*
 * Checks how language packs are stored and found: .lang files written by SerializeItem and loaded
 * from a folder, per-key fallback to the default pack, XML export and import, and whether every
 * built-in pack covers the default keys. LanguageManager keeps its packs in static state, so each
 * test loads its own folder before it reads anything.
 */
using System;
using System.IO;
using System.Linq;
using LanguageCtrl;
using Xunit;

namespace welnoRix.Tests
{
    public class LanguageTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so each test gets its own empty temporary
        /// folder, which Dispose deletes along with its contents.
        /// </summary>
        private readonly string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        [Fact]
        public void LangFileWrittenBySerializeItemIsLoadedAndFoundByCode()
        {
            LanguageHandler.SerializeItem(Path.Combine(dir, "German.lang"), German.CreateGermanLanguagePack());
            // A file that isn't a serialized pack sits beside the real one. The load skips it,
            // leaving a single pack.
            File.WriteAllText(Path.Combine(dir, "broken.lang"), "no pack");

            LanguageManager.LoadLanguagePacks(dir);

            Assert.Single(LanguageManager.langpacklist);
            Assert.Equal("Datei", LanguageManager.GetLanguagePack("de").GetItem("01", "01").Label);
        }

        [Fact]
        public void UnknownCodeOrMissingKeyFallsBackToTheDefaultPack()
        {
            LanguagePack partial = new LanguagePack { Code = "xx", Name = "Partial" };
            // The partial pack holds only one key of group 99, so another key of that group must
            // come from the default pack.
            partial.Add("99", "9902", "Si");
            LanguageHandler.SerializeItem(Path.Combine(dir, "Partial.lang"), partial);
            LanguageManager.LoadLanguagePacks(dir);

            LanguagePack lp = LanguageManager.GetLanguagePack("xx");
            Assert.Equal("Si", lp.GetItem("99", "9902").Label);
            Assert.Equal("Close", lp.GetItem("99", "9901").Label);
            // An unknown code and an empty code both return the default pack object itself.
            Assert.Same(LanguageManager.default_langpack, LanguageManager.GetLanguagePack("fr"));
            Assert.Same(LanguageManager.default_langpack, LanguageManager.GetLanguagePack(""));

            // Loading from a folder that doesn't exist leaves the list empty rather than keeping
            // the packs loaded earlier.
            LanguageManager.LoadLanguagePacks(Path.Combine(dir, "missing"));
            Assert.Empty(LanguageManager.langpacklist);
        }

        [Fact]
        public void XmlExportIsReadBackAndABadFileGivesNull()
        {
            LanguagePack zh = Chinese.CreateChineseLanguagePack();
            string path = Path.Combine(dir, "zh.xml");
            LanguageHandler.CreateXMLFromLanguagePack(zh, path);

            LanguagePack back = LanguageHandler.CreateLanguagePackFromXML(path);

            Assert.Equal("zh", back.Code);
            Assert.Equal(zh.Name, back.Name);
            Assert.Equal(zh.Items.Select(i => i.Group + i.Key + i.Label), back.Items.Select(i => i.Group + i.Key + i.Label));

            // Truncated XML makes the import return null instead of throwing.
            File.WriteAllText(path, "<LanguagePack><Items>");
            Assert.Null(LanguageHandler.CreateLanguagePackFromXML(path));
        }

        [Fact]
        public void EveryBuiltInPackHoldsEveryKeyOfTheDefaultPack()
        {
            LanguagePack[] packs =
            {
                Italian.CreateItalianLanguagePack(), German.CreateGermanLanguagePack(),
                Portuguese.CreatePortugueseBraLanguagePack(), Portuguese.CreatePortuguesePorLanguagePack(),
                Greek.CreateGreekLanguagePack(), Russian.CreateRussianLanguagePack(), Chinese.CreateChineseLanguagePack()
            };
            foreach (LanguagePack lp in packs)
            {
                foreach (LabelItem item in LanguageManager.default_langpack.Items)
                {
                    // The message names the pack code and the missing group and key, so a failure
                    // points at the entry to add.
                    Assert.True(lp.Items.Any(i => i.Group == item.Group && i.Key == item.Key && !string.IsNullOrEmpty(i.Label)), lp.Code + " lacks " + item.Group + "/" + item.Key);
                }
            }
        }
    }
}
