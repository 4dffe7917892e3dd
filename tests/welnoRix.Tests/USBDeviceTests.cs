/*
 * Checks USBDevice without hardware: a firmware image must exist and not be empty, every call on a
 * device whose Init found no unit fails without sending, Final may run twice, and Split and Join
 * carry a long message across fixed-size reports and back.
 */
using System;
using System.IO;
using System.Linq;
using USBCommCtrl;
using Xunit;

namespace welnoRix.Tests
{
    public class USBDeviceTests
    {
        [Fact]
        public void OpenBINFile_RefusesAMissingOrEmptyImage()
        {
            USBDevice usb = new USBDevice();
            string path = Path.GetTempFileName();
            try
            {
                File.WriteAllBytes(path, new byte[] { 1, 2, 3, 4, 5, 6, 7, 8 });
                Assert.True(usb.OpenBINFile(path));
                File.WriteAllBytes(path, new byte[0]);
                Assert.False(usb.OpenBINFile(path));
            }
            finally
            {
                File.Delete(path);
            }
            // The file was deleted in the finally block, so this checks a missing path.
            Assert.False(usb.OpenBINFile(path));
        }

        [Fact]
        public void Init_WithoutUnit_ReturnsFalseAndSendsNothing()
        {
            USBDevice usb = new USBDevice();
            Assert.False(usb.Init("VID_04D8&PID_F0BD", IntPtr.Zero));
            Assert.False(usb.IsDeviceAttached);
            Assert.False(usb.SendMessage(new byte[] { 0x99, 0xFF }));
            Assert.Null(usb.SendRequest(new byte[] { 0x99, 0xFF }, 10));
            usb.Final();
            // A second Final must not throw.
            usb.Final();
        }

        [Fact]
        public void SplitJoin_LongMessageCrossesReports()
        {
            byte[] message = Enumerable.Range(0, 1024).Select(i => (byte)i).ToArray();
            // 1024 bytes give 18 reports of 65 bytes each; dropping one makes Join give null
            // rather than a shortened message.
            var reports = USBDevice.Split(message);
            Assert.Equal(18, reports.Count);
            Assert.All(reports, r => Assert.Equal(65, r.Length));
            Assert.Equal(message, USBDevice.Join(reports));
            reports.RemoveAt(5);
            Assert.Null(USBDevice.Join(reports));
        }
    }
}
