/*
 * Language options dialog that lists the default pack followed by each pack in
 * LanguageManager.langpacklist, preselects the one in use, and on OK returns the chosen pack's
 * code in LangCode. Its texts come from the current pack. A further button asks WebClient for a
 * pack in the current language and shows an error box if that call returns non-zero.
 */
using System.Windows;
using System.Windows.Controls;
using DeviceConfigurationCtrl;
using LanguageCtrl;
using WizardCtrl;

namespace welnoRix
{
    /// <summary>
    /// Interaction logic for WndOptions.xaml
    /// </summary>
    public partial class WndOptions : Window
    {
        private LanguagePack langpack;
        private DeviceConfiguration devcon;

        /// <summary>
        /// This starts as the current code, so after Cancel it still holds that code.
        /// </summary>
        public string LangCode;

        public WndOptions(DeviceConfiguration dc, LanguagePack lp)
        {
            InitializeComponent();

            devcon = dc;
            langpack = lp;

            LanguageManager.SetElementStyle(this, langpack.GetItem("07", "04"));
            LanguageManager.SetElementStyle(lblLanguage, langpack.GetItem("07", "0401"));
            LanguageManager.SetElementStyle(LanguagePack, langpack.GetItem("07", "0402"));
            LanguageManager.SetElementStyle(btnCancel, langpack.GetItem("99", "9905"));
            LanguageManager.SetElementStyle(btnOk, langpack.GetItem("99", "9904"));

            // i tracks the combo position: 0 is the default pack and list packs follow from 1, so
            // selected can be used directly as SelectedIndex.
            int i = 0;
            int selected = 0;

            cmbLanguage.Items.Add(new MyComboboxItem(i, LanguageManager.default_langpack.Code, LanguageManager.default_langpack.Name));

            foreach (LanguagePack lpack in LanguageManager.langpacklist)
            {
                i++;

                cmbLanguage.Items.Add(new MyComboboxItem(i, lpack.Code, lpack.Name));

                // If two listed packs share a code, the later one is selected.
                if (langpack.Code == lpack.Code)
                {
                    selected = i;
                }
            }

            // If the current code matches no downloaded pack, selected stays 0 and the default pack is
            // selected.
            cmbLanguage.SelectedIndex = selected;
            LangCode = langpack.Code;
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }

        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            // SelectedValue is read as the MyComboboxItem itself, and its Value is the code stored
            // when the list was built.
            LangCode = (string)((MyComboboxItem)cmbLanguage.SelectedValue).Value;
            DialogResult = true;
            Close();
        }

        private void LanguagePack_Click(object sender, RoutedEventArgs e)
        {
            string sn = "66752030";

            // A fixed string and the current code are passed, and any non-zero return is treated
            // as failure.
            if (WebClient.GetLanguagePack(sn, langpack.Code) != 0)
            {
                WndMessageBox wndm = new WndMessageBox(this,
                                                      langpack.GetItem("08", "07"),
                                                      langpack.GetItem("08", "0701"),
                                                      langpack.GetItem("99", "9901"),
                                                      WND_MESSAGE_TYPE.WND_MESSAGE_ERROR, false);
                wndm.ShowDialog();
            }
        }
    }
}
