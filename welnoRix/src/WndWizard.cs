using System;
using System.Windows;
using DeviceConfigurationCtrl;
using LanguageCtrl;
using WizardCtrl;

namespace welnoRix
{
    /// <summary>
    /// Settings > Configuration wizard: hosts WizardCtrl.Wizard on a copy of the configuration,
    /// so that Cancel leaves the original as it was; after OK (the wizard finished) dc holds the
    /// result. The pages' messages go to the unit when one is attached.
    /// </summary>
    public class WndWizard : Window
    {
        /// <summary>
        /// The configuration the wizard edits.
        /// </summary>
        public DeviceConfiguration dc;

        private readonly DeviceConfiguration original;
        private readonly bool attached;
        private bool in_config_sent = false;

        public WndWizard(DeviceConfiguration dc, bool isDeviceAttached, byte item, LanguagePack lp, int customization)
        {
            original = dc;
            this.dc = DeviceConfiguration.CreateCopyFrom(dc);
            attached = isDeviceAttached;

            Wizard wizard = new Wizard(this.dc, lp);
            wizard.MessageToParent += Wizard_MessageToParent;
            wizard.Finished += delegate { DialogResult = true; };
            wizard.Canceled += delegate { DialogResult = false; };

            LanguageManager.SetElementStyle(this, lp.GetItem("01", "0301"));
            Content = wizard;
            SizeToContent = SizeToContent.WidthAndHeight;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            Closed += Window_Closed;
        }

        /// <summary>
        /// Page 1 has stored its input map in dc before it sends it: the unit gets dc's input
        /// configuration.
        /// </summary>
        private void Wizard_MessageToParent(object sender, IncomingMessage msg)
        {
            if (attached && (msg.Index == 1))
            {
                SendInConfig(dc);
                in_config_sent = true;
            }
        }

        /// <summary>
        /// A wizard left without finishing gives the unit back the input map it had.
        /// </summary>
        private void Window_Closed(object sender, EventArgs e)
        {
            if ((DialogResult != true) && in_config_sent)
            {
                SendInConfig(original);
            }
        }

        private static void SendInConfig(DeviceConfiguration config)
        {
            byte[] types = new byte[config.DeviceIO.InChannels.Length];
            for (int i = 0; i < types.Length; i++)
            {
                types[i] = (byte)config.DeviceIO.InChannels[i].ChannelType;
            }
            Message.MsgInConfig(types, config.DeviceIO.Opt1InEnable, config.DeviceIO.Opt2InEnable, config.DeviceIO.AuxInEnable, config.DeviceIO.SubwooferComposition);
        }
    }
}
