/*
 * Shows the running assembly's name and version in the About window, after styling the window and
 * its OK button from the given language pack.
 */
using System.Reflection;
using System.Windows;
using LanguageCtrl;

namespace welnoRix
{
    /// <summary>
    /// Help > About: the program's name and version.
    /// </summary>
    public partial class WndAbout : Window
    {
        public WndAbout(LanguagePack lp)
        {
            InitializeComponent();

            // Name and version come from the assembly that holds this code, not from the language
            // pack.
            AssemblyName app = Assembly.GetExecutingAssembly().GetName();
            LanguageManager.SetElementStyle(this, lp.GetItem("01", "0508"));
            LanguageManager.SetElementStyle(btnOk, lp.GetItem("99", "9901"));
            txtName.Text = app.Name;
            txtVersion.Text = app.Version.ToString();
        }
    }
}
