// USB HID link to the unit (HidSharp). The protocol on the wire is the program's own.
//
// Report layout: every HID report carries 64 bytes after the report ID byte (0, no report IDs):
//   [0]     kind    0x01 message, 0x02 notification (sent by the unit alone, unasked)
//   [1]     index   0-based index of this report in its message
//   [2]     count   number of reports in the message
//   [3]     length  data bytes used in this report (0..60)
//   [4..63] data
// A message (up to 1024 bytes) is cut into 60-byte pieces sent in order, one report each, and
// joined again from index 0 to count - 1 by the receiver; a message with a missing report is
// dropped.
//
// Messages are [opcode][rcode][payload...] (Defines.OPCODES, Defines.RCODES). A message from the
// unit with the opcode of the pending SendRequest is its answer; any other raises
// OnMessageReceived. A notification is [code][payload...] and raises OnNewNotification; both
// events are raised on the reader thread.
//
// On attach: FirmwareVersion is the USB device release number (bcdDevice) as "major.minor";
// RunningMode and CUSTOMIZATION come from the answer to MSG_PING read,
// [0x99][0xFF][running mode][customization]. The bootloader answers that query too and then
// notifies 0x00 (bootloader ready).
//
// Bootloader commands (messages [command][0x00][payload...]), each ended by the unit with the
// notification of the same code:
//   0x07 write flash  [data]: the image in blocks of FLASH_BLOCK (1016) bytes; the first shorter block
//                     (possibly empty) is the last one
//   0x03 program      [image length, 4 bytes LE][sum of the image bytes, 4 bytes LE]: the
//                     bootloader verifies the written image and makes it the program
//   0x06 reset        restarts the unit
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Defines;
using HidSharp;

namespace USBCommCtrl
{
    /// <summary>
    /// Running mode of the attached unit (USBDevice.RunningMode; 0 = none).
    /// </summary>
    public enum DEVICE_RUNNING_MODE
    {
        DRM_APP = 1,
        DRM_BOOT = 2,
    }

    /// <summary>
    /// Device status as the main window's USBStatusChecker reports it.
    /// </summary>
    public enum DSW_TYPE
    {
        DSW_DISCONNECTED = 0,
        DSW_READY = 1,
        DSW_UPDATE = 2,
        DSW_UNDEFINED = 3,
    }

    /// <summary>
    /// Handler of USBDevice.OnDeviceStatusChanged.
    /// </summary>
    public delegate void DeviceStatusEventHandler(object sender, DeviceStatusEventArgs e);

    /// <summary>
    /// Handler of USBDevice.OnNewNotification (called on the reader thread).
    /// </summary>
    public delegate void NewNotificationEventHandler(object sender, NewNotificationEventArgs e);

    /// <summary>
    /// Handler of USBDevice.OnMessageReceived (called on the reader thread).
    /// </summary>
    public delegate void MessageReceivedEventHandler(object sender, MessageReceivedEventArgs e);

    /// <summary>
    /// Attach (StatusCode 1) or detach (StatusCode 0) of the unit.
    /// </summary>
    public class DeviceStatusEventArgs : EventArgs
    {
        public DeviceStatusEventArgs(int statusCode)
        {
            StatusCode = statusCode;
        }

        public int StatusCode { get; private set; }
    }

    /// <summary>
    /// A notification of the unit: Notification[0] is its code.
    /// </summary>
    public class NewNotificationEventArgs : EventArgs
    {
        public NewNotificationEventArgs(byte[] notification)
        {
            Notification = notification;
        }

        public byte[] Notification { get; private set; }
    }

    /// <summary>
    /// A message the unit sent unasked.
    /// </summary>
    public class MessageReceivedEventArgs : EventArgs
    {
    }

    /// <summary>
    /// The unit on USB HID: attach and detach, messages to and from it and the firmware update.
    /// </summary>
    public class USBDevice
    {
        private const int REPORT_LENGTH = 65;   // report ID byte + 64
        private const int HEADER = 4;
        private const int PIECE = REPORT_LENGTH - 1 - HEADER;
        private const byte KIND_MESSAGE = 0x01;
        private const byte KIND_NOTIFICATION = 0x02;
        private const int ATTACH_TIMEOUT = 1000;
        private const int READ_TIMEOUT = 500;
        private const int FLASH_BLOCK = 1016;
        private const byte BL_PROGRAM = 0x03;
        private const byte BL_RESET = 0x06;
        private const byte BL_WRITE_FLASH = 0x07;

        private readonly object sync = new object();
        private readonly object requestLock = new object();
        private readonly object writeLock = new object();
        private readonly ManualResetEvent answerEvent = new ManualResetEvent(false);
        private volatile HidStream stream;
        private Thread reader;
        private volatile int pendingOpcode = -1;
        private byte[] answer;
        private string vidPid;
        private SynchronizationContext context;
        private byte[] image;

        public event DeviceStatusEventHandler OnDeviceStatusChanged;

        public event NewNotificationEventHandler OnNewNotification;

        public event MessageReceivedEventHandler OnMessageReceived;

        public bool IsDeviceAttached
        {
            get { return stream != null; }
        }

        /// <summary>
        /// 0 none, 1 application (DRM_APP), 2 bootloader (DRM_BOOT).
        /// </summary>
        public byte RunningMode { get; private set; }

        /// <summary>
        /// 1 for the customised unit variant.
        /// </summary>
        public int CUSTOMIZATION { get; private set; }

        /// <summary>
        /// "major.minor", from the unit's USB release number.
        /// </summary>
        public string FirmwareVersion { get; private set; } = string.Empty;

        /// <summary>
        /// Looks for the unit ("Vid_xxxx&amp;Pid_yyyy", any case) and watches the device list for
        /// attach and detach. True when the unit is present: OnDeviceStatusChanged (1) then
        /// follows on the caller's synchronization context. hwnd is not needed: HidSharp watches
        /// the device list itself.
        /// </summary>
        public bool Init(string vidPid, IntPtr hwnd)
        {
            this.vidPid = vidPid;
            context = (SynchronizationContext.Current != null) ? SynchronizationContext.Current : new SynchronizationContext();
            bool found;
            lock (sync)
            {
                HidDevice device = FindDevice();
                found = (device != null) && Open(device);
            }
            DeviceList.Local.Changed += DeviceListChanged;
            if (!found)
            {
                return false;
            }
            RaiseStatus(1);
            return true;
        }

        /// <summary>
        /// Stops watching the device list and closes the unit (stream and reader thread).
        /// </summary>
        public void Final()
        {
            DeviceList.Local.Changed -= DeviceListChanged;
            lock (sync)
            {
                Close();
            }
        }

        /// <summary>
        /// Sends [opcode][rcode][payload...]; false when no unit is attached in application mode
        /// or the write fails.
        /// </summary>
        public bool SendMessage(byte[] message)
        {
            return RunningMode == (byte)DEVICE_RUNNING_MODE.DRM_APP && Write(message);
        }

        /// <summary>
        /// Sends the message and waits up to timeout ms for the unit's answer to its opcode;
        /// returns the answer [opcode][rcode][payload...] or null.
        /// </summary>
        public byte[] SendRequest(byte[] message, int timeout)
        {
            return RunningMode == (byte)DEVICE_RUNNING_MODE.DRM_APP ? Request(message, timeout) : null;
        }

        /// <summary>
        /// Loads a firmware image; false for a missing, unreadable or empty file.
        /// </summary>
        public bool OpenBINFile(string path)
        {
            try
            {
                image = File.ReadAllBytes(path);
            }
            catch (Exception)
            {
                image = null;
                return false;
            }
            if (image.Length == 0)
            {
                image = null;
            }
            return image != null;
        }

        /// <summary>
        /// Writes the image to the bootloader; the unit then notifies 0x07.
        /// </summary>
        public void FlashProgram()
        {
            for (int a = 0; ; a += FLASH_BLOCK)
            {
                int n = Math.Min(FLASH_BLOCK, image.Length - a);
                byte[] block = new byte[2 + n];
                block[0] = BL_WRITE_FLASH;
                Array.Copy(image, a, block, 2, n);
                if (!Write(block) || n < FLASH_BLOCK)
                {
                    return;
                }
            }
        }

        /// <summary>
        /// Asks the bootloader to verify the written image; the unit then notifies 0x03.
        /// </summary>
        public void DeviceProgram()
        {
            uint sum = 0;
            foreach (byte b in image)
            {
                sum += b;
            }
            byte[] message = new byte[10];
            message[0] = BL_PROGRAM;
            BitConverter.GetBytes(image.Length).CopyTo(message, 2);
            BitConverter.GetBytes(sum).CopyTo(message, 6);
            Write(message);
        }

        /// <summary>
        /// Restarts the unit; it notifies 0x06 first.
        /// </summary>
        public void DeviceReset()
        {
            Write(new byte[] { BL_RESET, 0x00 });
        }

        /// <summary>
        /// Cuts a message into HID output reports (report ID byte first).
        /// </summary>
        internal static List<byte[]> Split(byte[] message)
        {
            List<byte[]> reports = new List<byte[]>();
            int count = (message.Length + PIECE - 1) / PIECE;
            for (int i = 0; i < count; i++)
            {
                int n = Math.Min(PIECE, message.Length - i * PIECE);
                byte[] report = new byte[REPORT_LENGTH];
                report[1] = KIND_MESSAGE;
                report[2] = (byte)i;
                report[3] = (byte)count;
                report[4] = (byte)n;
                Array.Copy(message, i * PIECE, report, 1 + HEADER, n);
                reports.Add(report);
            }
            return reports;
        }

        /// <summary>
        /// Joins the reports of one message (report ID byte first); null when one is missing.
        /// </summary>
        internal static byte[] Join(List<byte[]> reports)
        {
            List<byte> message = new List<byte>();
            for (int i = 0; i < reports.Count; i++)
            {
                if (reports[i][2] != i || reports[i][3] != reports.Count)
                {
                    return null;
                }
                for (int j = 1 + HEADER; (j < 1 + HEADER + reports[i][4]) && (j < reports[i].Length); j++)
                {
                    message.Add(reports[i][j]);
                }
            }
            return message.ToArray();
        }

        private HidDevice FindDevice()
        {
            foreach (HidDevice d in DeviceList.Local.GetHidDevices())
            {
                if (string.Equals(string.Format("Vid_{0:x4}&Pid_{1:x4}", d.VendorID, d.ProductID), vidPid, StringComparison.OrdinalIgnoreCase))
                {
                    return d;
                }
            }
            return null;
        }

        private void DeviceListChanged(object sender, DeviceListChangedEventArgs e)
        {
            lock (sync)
            {
                HidDevice device = FindDevice();
                // A reader ended by a read error means the unit went away, maybe to come back
                // at once (re-enumeration into or out of the bootloader).
                if (stream != null && (device == null || !reader.IsAlive))
                {
                    Close();
                    RaiseStatus(0);
                }
                if (stream == null && device != null && Open(device))
                {
                    RaiseStatus(1);
                }
            }
        }

        private bool Open(HidDevice device)
        {
            HidStream s;
            if (!device.TryOpen(out s))
            {
                return false;
            }
            s.ReadTimeout = READ_TIMEOUT;
            stream = s;
            reader = new Thread(ReadReports) { IsBackground = true };
            reader.Start(s);
            FirmwareVersion = device.ReleaseNumber.Major + "." + device.ReleaseNumber.Minor;
            byte[] pingAnswer = Request(new byte[] { (byte)OPCODES.MSG_PING, (byte)RCODES.READ_REQUEST }, ATTACH_TIMEOUT);
            RunningMode = pingAnswer != null && pingAnswer.Length >= 4 ? pingAnswer[2] : (byte)0;
            CUSTOMIZATION = pingAnswer != null && pingAnswer.Length >= 4 ? pingAnswer[3] : 0;
            return true;
        }

        private void Close()
        {
            HidStream s = stream;
            stream = null;
            RunningMode = 0;
            if (s != null)
            {
                s.Dispose();
                reader.Join();
            }
        }

        private void RaiseStatus(int code)
        {
            context.Post(PostStatus, code);
        }

        // On the synchronization context of Init: state is the status code.
        private void PostStatus(object state)
        {
            if (OnDeviceStatusChanged != null)
            {
                OnDeviceStatusChanged(this, new DeviceStatusEventArgs((int)state));
            }
        }

        private byte[] Request(byte[] message, int timeout)
        {
            lock (requestLock)
            {
                answerEvent.Reset();
                pendingOpcode = message[0];
                bool answered = Write(message) && answerEvent.WaitOne(timeout);
                pendingOpcode = -1;
                return answered ? answer : null;
            }
        }

        private bool Write(byte[] message)
        {
            HidStream s = stream;
            try
            {
                lock (writeLock)
                {
                    foreach (byte[] report in Split(message))
                    {
                        s.Write(report);
                    }
                }
                return true;
            }
            catch (Exception)
            {
                // No unit (s is null), or it went away while writing.
                return false;
            }
        }

        // Reader thread: joins the unit's reports into messages and hands them on.
        private void ReadReports(object state)
        {
            HidStream s = (HidStream)state;
            List<byte[]> reports = new List<byte[]>();
            while (stream == s)
            {
                byte[] report;
                try
                {
                    report = s.Read();
                }
                catch (TimeoutException)
                {
                    continue;
                }
                catch (Exception)
                {
                    return;
                }
                if (report[2] == 0)
                {
                    reports.Clear();
                }
                reports.Add(report);
                if (report[2] + 1 < report[3])
                {
                    continue;
                }
                byte[] message = Join(reports);
                reports.Clear();
                if (message == null || message.Length == 0)
                {
                    continue;
                }
                if (report[1] == KIND_NOTIFICATION)
                {
                    if (OnNewNotification != null)
                    {
                        OnNewNotification(this, new NewNotificationEventArgs(message));
                    }
                }
                else if (message[0] == pendingOpcode)
                {
                    answer = message;
                    answerEvent.Set();
                }
                else if (OnMessageReceived != null)
                {
                    OnMessageReceived(this, new MessageReceivedEventArgs());
                }
            }
        }
    }
}
