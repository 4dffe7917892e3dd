/*
 * Base class for one wizard step, which binds a page index, its UserControl and the owning Wizard.
 * Subclasses supply setup, four button command handlers and handling for incoming messages.
 */
using System.Windows.Controls;

namespace WizardCtrl
{
    public abstract class WizardPage
    {
        public int PageIndex;
        /// <summary>
        /// Protected so that subclasses can call back into the wizard that owns the page.
        /// </summary>
        protected Wizard theWizard;
        public UserControl Page;

        public abstract void Init();

        public abstract void BtnCommand1();
        public abstract void BtnCommand2();
        public abstract void BtnCommand3();
        public abstract void BtnCommand4();
        public abstract void NewIncomingMessage(IncomingMessage msg);
        
        public WizardPage(Wizard wizard, int index, UserControl page)
        {
            theWizard = wizard;
            PageIndex = index;
            Page = page;
        }
    }
}
