/*
 * Manufacturer dialog that reads a serial through Message.MsgReadSerialNumber and shows it, lets a
 * new serial of 14 ASCII letters or digits be written back, and produces language pack files.
 * NewSerialId_TextChanged gates the write button, and WriteSerialId_Click relies on that to
 * convert the text into 14 bytes for Message.MsgWriteSerialNumber. Language packs are exported as
 * XML through LanguageHandler, converted from a chosen XML file, or built from one of the seven
 * languages in LanguageList. The last two are saved as .lang files on the user's desktop. OK and
 * Cancel only set DialogResult and close.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using USBCommCtrl;
using DeviceConfigurationCtrl;
using CarConfigCtrl;
using LanguageCtrl;
using BassBoostCtrl;
using System.Windows.Threading;
using System.Windows.Media.Animation;
using WizardCtrl;
using ChannelsListCtrl;
using LevelsCtrl;
using FilterSettingsCtrl;
using DraggingEqualizerCtrl;
using DisplayCtrl;

namespace welnoRix
{
    /// <summary>
    /// Interaction logic for WndManufacturer.xaml
    /// </summary>
    public partial class WndManufacturer : Window
    {
        private USBDevice usbdev;
        private DeviceConfiguration devcon;
        /// <summary>
        /// The pack the caller is using, and the one that WriteDefLangPackXml_Click exports.
        /// </summary>
        private LanguagePack langpack;

        public static int MAX_AD_VALUE = 1023;
        public static int MIN_AD_VALUE = 0;

        public static int[] average_time_list = { 100, 200, 300, 500, 1000, 1500, 2000, 3000, 5000, 8000, 10000, 15000, 20000, 30000 };

        /// <summary>
        /// Positions 0 to 10 hold 5 A to 15 A in 1 A steps, so value = position + 5; for example,
        /// position 3 is 8 A.
        /// </summary>
        private static MyComboboxItem[] current_thr_list = {
                                                                new MyComboboxItem(0, 5, "5 A"),
                                                                new MyComboboxItem(1, 6, "6 A"),
                                                                new MyComboboxItem(2, 7, "7 A"),
                                                                new MyComboboxItem(3, 8, "8 A"),
                                                                new MyComboboxItem(4, 9, "9 A"),
                                                                new MyComboboxItem(5, 10, "10 A"),
                                                                new MyComboboxItem(6, 11, "11 A"),
                                                                new MyComboboxItem(7, 12, "12 A"),
                                                                new MyComboboxItem(8, 13, "13 A"),
                                                                new MyComboboxItem(9, 14, "14 A"),
                                                                new MyComboboxItem(10, 15, "15 A"),
                                                            };

        /// <summary>
        /// Positions 0 to 9 hold 7 V to 16 V, so value = position + 7; for example, position 5 is
        /// 12 V.
        /// </summary>
        private static MyComboboxItem[] voltage_thr_list = {
                                                                new MyComboboxItem(0, 7, "7 V"),
                                                                new MyComboboxItem(1, 8, "8 V"),
                                                                new MyComboboxItem(2, 9, "9 V"),
                                                                new MyComboboxItem(3, 10, "10 V"),
                                                                new MyComboboxItem(4, 11, "11 V"),
                                                                new MyComboboxItem(5, 12, "12 V"),
                                                                new MyComboboxItem(6, 13, "13 V"),
                                                                new MyComboboxItem(7, 14, "14 V"),
                                                                new MyComboboxItem(8, 15, "15 V"),
                                                                new MyComboboxItem(9, 16, "16 V"),
                                                            };

        public WndManufacturer(USBDevice dev, DeviceConfiguration dc, LanguagePack lp)
        {
            usbdev = dev;
            devcon = dc;
            langpack = lp;

            InitializeComponent();

            byte[] serial;

            // A null result is shown as the literal [null], because Encoding.GetString would throw
            // ArgumentNullException on it.
            Message.MsgReadSerialNumber(out serial);

            string serial_text;

            if (serial != null)
            {
                // Decoded as UTF-8, so an ASCII serial written by WriteSerialId_Click reads back
                // as the same 14 characters.
                serial_text = System.Text.Encoding.UTF8.GetString(serial);
            }
            else
            {
                serial_text = "[null]";
            }

            CurrentSerialId.Text = serial_text;
            // The handler is subscribed before the box is cleared, so every later edit, including
            // the error text set in WriteSerialId_Click, goes through the length and character
            // check.
            NewSerialId.TextChanged += NewSerialId_TextChanged;
            NewSerialId.Text = string.Empty;

            // The second argument is the code that CreateLanguagePack_Click switches on, and each
            // of these seven codes has a case there. Adding a language therefore needs both an
            // entry here and a case there.
            LanguageList.Items.Add(new MyComboboxItem(0, "it", "Italian"));
            LanguageList.Items.Add(new MyComboboxItem(1, "de", "German"));
            LanguageList.Items.Add(new MyComboboxItem(2, "br", "Portuguese (BRA)"));
            LanguageList.Items.Add(new MyComboboxItem(3, "el", "Greek"));
            LanguageList.Items.Add(new MyComboboxItem(4, "pt", "Portuguese (POR)"));
            LanguageList.Items.Add(new MyComboboxItem(5, "ru", "Russian"));
            LanguageList.Items.Add(new MyComboboxItem(6, "zh", "Chinese"));
        }

        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
            Close();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }

        private void NewSerialId_TextChanged(object sender, TextChangedEventArgs e)
        {
            var textbox = (TextBox)e.Source;

            // Writing is enabled only for exactly 14 ASCII letters or digits: AB12CD34EF56GH
            // passes, while 13 characters, a space or a hyphen fails. The + in the pattern also
            // rejects an empty string.
            if (System.Text.RegularExpressions.Regex.IsMatch(textbox.Text, "^[a-zA-Z0-9]+$") && textbox.Text.Length == 14)    // AN
            {
                WriteSerialId.IsEnabled = true;
            }
            else
            {
                WriteSerialId.IsEnabled = false;
            }
        }

        private void WriteSerialId_Click(object sender, RoutedEventArgs e)
        {
            // Each accepted character is ASCII, so UTF-8 gives one byte per character and 14
            // characters fill this buffer exactly.
            byte[] serial = new byte[14];

            // This repeats the character check but not the length check; the length is left to the
            // button state and to GetBytes below.
            if (System.Text.RegularExpressions.Regex.IsMatch(NewSerialId.Text, "^[a-zA-Z0-9]+$"))    // AN
            {
                try
                {
                    // Characters 0 to 13 are converted. Text shorter than 14 characters makes
                    // GetBytes throw and lands in the catch, and characters past the 14th are not
                    // sent.
                    System.Text.Encoding.UTF8.GetBytes(NewSerialId.Text, 0, 14, serial, 0);
                    Message.MsgWriteSerialNumber(serial);
                }
                catch
                {
                    // The asterisks and spaces fail the pattern, so the TextChanged handler
                    // disables the write button until a valid serial is typed again.
                    NewSerialId.Text = "*** ERROR ***";
                }
            }
        }

        private void WriteDefLangPackXml_Click(object sender, RoutedEventArgs e)
        {
            LanguageHandler.CreateXMLFromLanguagePack(langpack);
        }

        private void CreateLangPackFromXml_Click(object sender, RoutedEventArgs e)
        {
            LanguagePack lang;

            System.Windows.Forms.OpenFileDialog dlg = new System.Windows.Forms.OpenFileDialog();

            dlg.Filter = "XML files (*.xml)|*.xml";
            dlg.FilterIndex = 0;
            dlg.RestoreDirectory = true;

            // Cancelling the file dialog does nothing.
            if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // A null result skips saving, with no message to the user.
                lang = LanguageHandler.CreateLanguagePackFromXML(dlg.FileName);
                if (lang != null)
                {
                    // The file is named after the pack's own Name, so a pack named Deutsch becomes
                    // Deutsch.lang on the desktop.
                    LanguageHandler.SerializeItem(Environment.GetFolderPath(Environment.SpecialFolder.Desktop) + "\\" + lang.Name + ".lang", lang);
                }
            }
        }

        private void CreateLanguagePack_Click(object sender, RoutedEventArgs e)
        {
            LanguagePack lang;
            string lang_name;

            // With no selection there is nothing to build.
            if (LanguageList.SelectedItem == null)
            {
                return;
            }

            // Value holds the code given to the item in the constructor. The item's display text
            // becomes the file name, so each case captures it.
            switch ((string)((MyComboboxItem)LanguageList.SelectedItem).Value)
            {
                case "it":
                    lang_name = ((MyComboboxItem)LanguageList.SelectedItem).Text;
                    lang = Italian.CreateItalianLanguagePack();
                    break;
                case "br":
                    lang_name = ((MyComboboxItem)LanguageList.SelectedItem).Text;
                    lang = Portuguese.CreatePortugueseBraLanguagePack();
                    break;
                case "pt":
                    lang_name = ((MyComboboxItem)LanguageList.SelectedItem).Text;
                    lang = Portuguese.CreatePortuguesePorLanguagePack();
                    break;
                case "de":
                    lang_name = ((MyComboboxItem)LanguageList.SelectedItem).Text;
                    lang = German.CreateGermanLanguagePack();
                    break;
                case "el":
                    lang_name = ((MyComboboxItem)LanguageList.SelectedItem).Text;
                    lang = Greek.CreateGreekLanguagePack();
                    break;
                case "ru":
                    lang_name = ((MyComboboxItem)LanguageList.SelectedItem).Text;
                    lang = Russian.CreateRussianLanguagePack();
                    break;
                case "zh":
                    lang_name = ((MyComboboxItem)LanguageList.SelectedItem).Text;
                    lang = Chinese.CreateChineseLanguagePack();
                    break;
                default:
                    // An unknown code leaves lang null, and the check below uses that to skip
                    // saving.
                    lang = null;
                    lang_name = string.Empty;
                    break;
            }

            if (lang != null)
            {   
                // The file is named from the list text, for example Portuguese (BRA).lang, unlike
                // CreateLangPackFromXml_Click, which uses the pack's Name.
                LanguageHandler.SerializeItem(Environment.GetFolderPath(Environment.SpecialFolder.Desktop) + "\\" + lang_name + ".lang", lang);
                System.Windows.Forms.MessageBox.Show(lang_name + ".lang created succesfully on your desktop");
            }
        }
    }
}
