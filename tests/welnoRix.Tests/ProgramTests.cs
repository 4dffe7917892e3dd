/*
 * Tests the program's settings and services without a unit: XmlConfig creates config.xml with
 * defaults on first read and keeps what is written, Crypto gives diagnostic text an unreadable
 * form that differs on each call and decrypts back, and WebClient reports failure, not success,
 * while it has no usable address.
 */
using System;
using System.IO;
using Cryptography;
using Xunit;

namespace welnoRix.Tests
{
    public class ProgramTests
    {
        [Fact]
        public void ConfigFileIsCreatedOnFirstStartAndKeepsWhatIsWritten()
        {
            // A fresh directory per run, so no earlier config.xml can make the first read find an
            // existing file; the finally block removes it with its contents.
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            // The name starts with the separator because the test joins it to dir by plain
            // concatenation, as dir + name.
            string name = Path.DirectorySeparatorChar + "config.xml";
            try
            {
                XmlConfig first = XmlConfig.Read(dir, name);
                Assert.True(File.Exists(dir + name));
                Assert.Equal("", first.language);
                Assert.Equal("yes", first.check_for_updates_on_startup);

                first.check_for_updates_on_startup = "no";
                first.Write(dir + name);
                XmlConfig again = XmlConfig.Read(dir, name);
                Assert.Equal("no", again.check_for_updates_on_startup);
                Assert.Equal("", again.manufacturer);
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void DiagnosticTextComesBackFromItsEncryptedForm()
        {
            string report = "*** DIAGNOSTIC REPORT ***\nserial 0123";
            string file = Crypto.Encrypt(report);
            Assert.DoesNotContain("DIAGNOSTIC", file);
            // Two encryptions of the same text differ, since each carries a fresh IV.
            Assert.NotEqual(file, Crypto.Encrypt(report));
            Assert.Equal(report, Crypto.Decrypt(file));
        }

        [Fact]
        public void WebPagesNeedTheAddressOfConfigFile()
        {
            WebClient.Address = "";
            Assert.NotEqual(0, WebClient.OpenHelp("YOUR_PRODUCT_ID", "en", "0000000000000101"));
            Assert.NotEqual(0, WebClient.GetSetupFiles("YOUR_PRODUCT_CODE", ""));
            // no answer is a connection error, not "no update is available" (0)
            Assert.Equal(-1, WebClient.CheckUpdate("YOUR_PRODUCT_ID", "1.0.0.0", ""));
            // With an address set, a failed connection still gives -1.
            WebClient.Address = "http://127.0.0.1:9";
            Assert.Equal(-1, WebClient.CheckUpdate("YOUR_PRODUCT_ID", "1.0.0.0", ""));
        }
    }
}
