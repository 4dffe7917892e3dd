using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows;
using System.Windows.Controls;

using DeviceConfigurationCtrl;
using LanguageCtrl;

namespace WizardCtrl
{
    /// <summary>
    /// Hosts the wizard pages in order (input configuration, input level setup, output
    /// configuration, speaker connection setup) and their four buttons: 0 Next, 1 Back, 2 unused,
    /// 3 Cancel. The window that hosts it handles MessageToParent, Finished and Canceled.
    /// </summary>
    public partial class Wizard : UserControl
    {
        /// <summary>
        /// The configuration being edited; after Finished its outputs hold spkconf's layout.
        /// </summary>
        public DeviceConfiguration devconf;
        public SpeakerOutConfig spkconf;

        public delegate void MessageToParentHandler(object sender, IncomingMessage msg);
        /// <summary>
        /// A page's message for the unit: Index is the page, MsgId and Param what it sends.
        /// </summary>
        public event MessageToParentHandler MessageToParent;
        public event EventHandler Finished;
        public event EventHandler Canceled;

        private Button[] buttons;
        private List<WizardPage> pages = new List<WizardPage>();
        private int current;
        private Timer timer = null;

        public Wizard(DeviceConfiguration dc, LanguagePack lp)
        {
            InitializeComponent();
            buttons = new Button[] { Button1, Button2, Button3, Button4 };
            devconf = dc;
            spkconf = new SpeakerOutConfig();

            // The page index is the one its captions (06/02xx) and messages name.
            PageOutputConfiguration output = new PageOutputConfiguration();
            output.Channels.lp = lp;
            pages.Add(new WizardPageInputConfiguration(this, 1, new PageInputConfiguration(), lp));
            pages.Add(new WizardPageInputLevelSetup(this, 2, new PageInputLevelSetup(), lp));
            pages.Add(new WizardPageOutputConfiguration(this, 5, output, lp));
            pages.Add(new WizardPageSpeakerConnectionSetup(this, 6, new PageSpeakerConnectionSetup(), lp));
            ShowPage(0);
        }

        public void SetButtonEnable(int button, bool enabled)
        {
            buttons[button].IsEnabled = enabled;
        }

        /// <summary>
        /// A null caption clears the button.
        /// </summary>
        public void SetButtonContent(int button, LabelItem caption)
        {
            LanguageManager.SetElementStyle(buttons[button], caption);
        }

        /// <summary>
        /// After the last page the wizard finishes: devconf's outputs are built from spkconf.
        /// </summary>
        public void GoToNextPage()
        {
            if (current < pages.Count - 1)
            {
                ShowPage(current + 1);
            }
            else
            {
                StopTimer();
                SpeakerLayout.Apply(devconf, spkconf);
                if (Finished != null)
                    Finished.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Back on the first page starts that page again.
        /// </summary>
        public void GoToPrevPage()
        {
            ShowPage(Math.Max(current - 1, 0));
        }

        public void Cancel()
        {
            StopTimer();
            if (Canceled != null)
                Canceled.Invoke(this, EventArgs.Empty);
        }

        public void SendMessageToParent(int page, int msgId, object param)
        {
            if (MessageToParent != null)
                MessageToParent.Invoke(this, new IncomingMessage(page, msgId, param));
        }

        public void StopTimer()
        {
            if (timer != null)
            {
                timer.Dispose();
                timer = null;
            }
        }

        private void ShowPage(int index)
        {
            current = index;
            PageHost.Content = pages[index].Page;
            pages[index].Init();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            switch (Array.IndexOf(buttons, sender))
            {
                case 0:
                    pages[current].BtnCommand1();
                    break;
                case 1:
                    pages[current].BtnCommand2();
                    break;
                case 2:
                    pages[current].BtnCommand3();
                    break;
                case 3:
                    pages[current].BtnCommand4();
                    break;
            }
        }
    }
}
