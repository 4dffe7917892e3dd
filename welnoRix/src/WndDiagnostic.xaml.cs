/*
 * Shows a diagnostics window whose text box holds a working report. Buttons fill the report with a
 * timestamped header, a flash memory dump, or the result of one DSP register read or write, and
 * each request goes to the device through Message. The report can be saved encrypted to a .dgn
 * file and loaded back by decrypting a chosen file with the matching Crypto call. GetDiagnostics
 * can be called without the window and writes its own encrypted report to the desktop. In each
 * device action, a parsing or device error replaces the whole report with the exception message.
 */
namespace welnoRix
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media.Animation;
    using DeviceConfigurationCtrl;
    using LanguageCtrl;
    using Cryptography;
    using WizardCtrl;
    using System.Windows.Threading;
    using USBCommCtrl;
    using System.IO;
    using System.Windows.Resources;

    /// <summary>
    /// Interaction logic for WndDiagnostic.xaml
    /// </summary>
    public partial class WndDiagnostic : Window
    {
        DeviceConfiguration devcon;
        LanguagePack langpack;

        /// <summary>
        /// Button captions come from language pack group 99. They are applied after
        /// InitializeComponent, because btnClose and btnSave exist only once it has run.
        /// </summary>
        public WndDiagnostic(DeviceConfiguration dc, LanguagePack lp)
        {
            devcon = dc;
            langpack = lp;
            InitializeComponent();

            LanguageManager.SetElementStyle(btnClose, langpack.GetItem("99", "9901"));
            LanguageManager.SetElementStyle(btnSave, langpack.GetItem("99", "9906"));
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            // The file name is the local time as yyMMddHHmmss plus ".dgn", so a save at 14:05:09
            // ends in "…140509.dgn". The ".\\" prefix makes it relative to the current working
            // directory. Two saves in the same second overwrite each other. The report is
            // written encrypted, as GetDiagnostics writes it and Load reads it.
            DateTime now = DateTime.Now;
            string path = ".\\" +
                        now.ToString("yy") + now.ToString("MM") + now.ToString("dd") + now.ToString("HH") + now.ToString("mm") + now.ToString("ss") + ".dgn";

            File.WriteAllText(path, Crypto.Encrypt(txtReport.Text));
        }

        /// <summary>
        /// This is the Windows Forms dialog, so its result is compared with the Forms
        /// DialogResult.OK, and cancelling leaves the report unchanged. The whole file is decrypted
        /// at once, so it has to hold text written by Crypto.Encrypt, as btnSave_Click and
        /// GetDiagnostics write it.
        /// </summary>
        private void btnLoad_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.OpenFileDialog openFileDialog = new System.Windows.Forms.OpenFileDialog();
            openFileDialog.Filter = "welnoRix diagnostics files (*.dgn)|*.dgn";
            openFileDialog.FilterIndex = 0;
            openFileDialog.RestoreDirectory = true;

            if (openFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                string encrypted = File.ReadAllText(openFileDialog.FileName);
                txtReport.Text = Cryptography.Crypto.Decrypt(encrypted);
            }
        }

        /// <summary>
        /// Only resets the report to a header stamped with the current time, in the general date
        /// and time pattern of the current culture.
        /// </summary>
        private void Diagnostics_Click(object sender, RoutedEventArgs e)
        {
            txtReport.Text = "*** DIAGNOSTIC REPORT " + DateTime.Now.ToString("G") + " ***\n";
        }

        /// <summary>
        /// Builds a report holding only the header and a blank line, encrypts it and writes it to
        /// the user's desktop with the same yyMMddHHmmss.dgn naming as btnSave_Click. It returns
        /// the full path. File errors are not caught here, so they reach the caller.
        /// </summary>
        public string GetDiagnostics()
        {
            string report = "*** DIAGNOSTIC REPORT " + DateTime.Now.ToString("G") + " ***\n";

            report += "\n";

            DateTime now = DateTime.Now;
            string path = Environment.GetFolderPath(Environment.SpecialFolder.Desktop) + "\\" +
                        now.ToString("yy") + now.ToString("MM") + now.ToString("dd") + now.ToString("HH") + now.ToString("mm") + now.ToString("ss") + ".dgn";

            File.WriteAllText(path, Crypto.Encrypt(report));
            return path;
        }

        private void DumpFlash_Click(object sender, RoutedEventArgs e)
        {
            uint addrmin, addrmax;
            byte[] data;

            txtReport.Text = "*** FLASH DUMP " + DateTime.Now.ToString("G") + " ***\n";
            txtReport.Text += "\n";

            try
            {
                // Hex is accepted with or without a "0x" prefix. Other text throws
                // FormatException, more than 8 hex digits throws OverflowException, an end below
                // the start ArgumentOutOfRangeException and a dump with no answer
                // TimeoutException. In each case the message replaces the report.
                addrmin = Convert.ToUInt32(Addr1.Text.Replace("0x", string.Empty), 16);

                addrmax = Convert.ToUInt32(Addr2.Text.Replace("0x", string.Empty), 16);
                if (addrmax < addrmin)
                {
                    throw new ArgumentOutOfRangeException("Addr2");
                }

                if (!Message.MsgFlashDump(addrmin, addrmax, out data))
                {
                    throw new TimeoutException();
                }
            }
            catch (Exception ex)
            {
                txtReport.Text = ex.Message;
                return;
            }

            // The range is inclusive. The loop prints indexes 0 to count-1, each followed by a
            // space, and the byte at the final index is appended without one. For 0x100 to 0x103
            // the loop prints three bytes and the fourth ends the line; equal addresses print a
            // single byte. When a byte and the next byte are both zero, a blank line goes in
            // before the first.
            String dump = "";
            int l;

            for (l = 0; l<(addrmax-addrmin); l++)
            {
                if (data[l] == 0 && data[l + 1] == 0)
                {
                    dump += "\n\n";
                }
                dump += "0x" + data[l].ToString("X2");
                dump += " ";
            }

            txtReport.Text += dump + String.Format("0x{0}", data[l].ToString("X2"));
        }

        private void ReadDsp_Click(object sender, RoutedEventArgs e)
        {
            int error;
            uint val;

            txtReport.Text = "*** DSP READ " + DateTime.Now.ToString("G") + " ***\n";
            txtReport.Text += "\n";

            try
            {
                // The address is parsed the same way as the flash range. The device's error code
                // is shown in parentheses, and val is printed with at least two hex digits, so 5
                // shows as 0x05.
                Message.MsgDspRead(Convert.ToUInt32(DspReadAddr.Text.Replace("0x", string.Empty), 16), out error, out val);
            }
            catch (Exception ex)
            {
                txtReport.Text = ex.Message;
                return;
            }

            txtReport.Text += String.Format("({0}) data = 0x{1}\n", error, val.ToString("X2"));
        }

        private void WriteDsp_Click(object sender, RoutedEventArgs e)
        {
            int error;

            txtReport.Text = "*** DSP WRITE " + DateTime.Now.ToString("G") + " ***\n";
            txtReport.Text += "\n";

            try
            {
                // Both values are parsed before anything is sent, so a bad address or bad data
                // entry sends no write.
                uint addr = Convert.ToUInt32(DspWriteAddr.Text.Replace("0x", string.Empty), 16);

                uint data = Convert.ToUInt32(DspWriteData.Text.Replace("0x", string.Empty), 16);

                Message.MsgDspWrite(addr, data, out error);
            }
            catch (Exception ex)
            {
                txtReport.Text = ex.Message;
                return;
            }

            // This text appears whatever code error holds; only the number in parentheses tells
            // the outcome.
            txtReport.Text += String.Format("write executed ({0})\n", error);
        }
    }
}
