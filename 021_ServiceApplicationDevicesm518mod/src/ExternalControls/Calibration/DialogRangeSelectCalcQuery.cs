/*
 * Holds the input for a range selection: a list of range names, empty at creation and filled by
 * callers through the returned list, and a method index that starts at 2.
 */
using System.Collections.Generic;

namespace ServiceApplication.Devices.m518module.ExternalControls.Calibration
{
    public class DialogRangeSelectCalcQuery
    {
        List<string> mRangesList;
        int mMethodIndex;

        public DialogRangeSelectCalcQuery()
        {
            mRangesList = new List<string>();
            MethodIndex = 2;
        }

        public List<string> RangesList
        {
            get { return mRangesList; }
        }
        public int MethodIndex
        {
            get { return mMethodIndex; }
            set { mMethodIndex = value; }
        }
    }
}
