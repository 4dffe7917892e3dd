using System;

namespace CarConfigCtrl
{
    /// <summary>
    /// Code is the help topic of the car view, sent when it is clicked in help mode.
    /// </summary>
    public class HelpEventArgs : EventArgs
    {
        public string Code;

        public HelpEventArgs(string code)
        {
            Code = code;
        }
    }
}
