using System.Windows;

using USBCommCtrl;
using DeviceConfigurationCtrl;
using LanguageCtrl;
using WizardCtrl;
using CarConfigCtrl;
using ChannelsListCtrl;
using LevelsCtrl;
using FilterSettingsCtrl;
using DraggingEqualizerCtrl;

using BassBoostCtrl;

using Microsoft.Win32;

using System.Windows.Forms;

using System.Runtime.Serialization.Formatters.Binary;


namespace welnoRix
{
	/// <summary>
    /// Logica di interazione per MainWindow.xaml
	/// </summary>
    public partial class MainWindow : Window
    {
    }
}
