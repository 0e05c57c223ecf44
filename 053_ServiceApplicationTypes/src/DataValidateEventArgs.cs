/*
 * Passes a piece of data and whether it passed validation to event handlers; both values are set
 * once in the constructor and are read-only.
 */
using System;

namespace ServiceApplication.Types
{
    public class DataValidateEventArgs : EventArgs
    {
        private object mData;
        private bool mValid;

        public DataValidateEventArgs(object data, bool valid)
        {
            mData = data;
            mValid = valid;
        }

        public object Data
        {
            get { return mData; }
        }

        public bool Valid
        {
            get { return mValid; }
        }
    }
}
