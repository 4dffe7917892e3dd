/*
 * Event data that carries a warning id, which defaults to 0.
 */
using System;

namespace WizardCtrl
{
    public class ConfigurationWarningEventArgs : EventArgs
    {
        public int WrnId;
        public ConfigurationWarningEventArgs()
        {
            WrnId = 0;
        }
        public ConfigurationWarningEventArgs(int wrnid)
        {
            WrnId = wrnid;
        }
    }
}
