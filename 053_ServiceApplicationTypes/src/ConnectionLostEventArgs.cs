/*
 * Event data for a lost connection: carries a read-only payload and a settable Action, starting at
 * ConnectionLostAction.None, through which a handler tells the code that raised the event how to
 * respond.
 */
using System;

namespace ServiceApplication.Types
{
    public class ConnectionLostEventArgs : EventArgs
    {
        object mData;
        ConnectionLostAction mAction;

        public ConnectionLostEventArgs(object data)
        {
            mData = data;
            mAction = ConnectionLostAction.None;
        }

        public object Data
        {
            get
            {
                return mData;
            }
        }

        public ConnectionLostAction Action
        {
            set
            {
                mAction = value;
            }
            get
            {
                return mAction;
            }
        }
    }
}
