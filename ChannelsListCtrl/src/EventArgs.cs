using System;

namespace ChannelsListCtrl
{
    /// <summary>
    /// Carries one value with an event: the list sends { index, multiple }, the car view a boxed
    /// channel index or listening position.
    /// </summary>
    public class ObjEventArgs : EventArgs
    {
        public object value;
    }

    /// <summary>
    /// Code is the help topic of the part clicked in help mode.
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
