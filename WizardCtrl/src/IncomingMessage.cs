/*
 * Message record that pairs an index and a message id with an untyped payload. The default payload
 * is a boxed 0, not null.
 */
using System;

namespace WizardCtrl
{
    public class IncomingMessage
    {
        public int Index;
        
        public int MsgId;
        
        public object Param;

        public IncomingMessage()
        {
            Index = 0;
            MsgId = 0;
            Param = 0;
        }
        
        public IncomingMessage(int index, int msgid, object param)
        {
            Index = index;
            MsgId = msgid;
            Param = param;
        }
    }
}
