/*
 * Two small carriers for a selection dialog: DialogRangeSelectQuery holds a list of strings and
 * the index to preselect, and DialogRangeSelectAnswer reports the choice. RangesList returns the
 * query's own list, so callers fill it after construction. An answer built without an index is
 * Manual with Index 0, and one built with an index is not Manual.
 */
using System.Collections.Generic;
namespace ServiceApplication.Devices.m518module.ExternalControls.Calibration
{
    public class DialogRangeSelectQuery
    {
        List<string> mRangesList;
        int mSelectedIndex;
        public DialogRangeSelectQuery(int selectedIndex)
        {
            mRangesList = new List<string>();
            mSelectedIndex = selectedIndex;
        }
        public List<string> RangesList { get { return mRangesList; } }
        public int SelectedIndex { get { return mSelectedIndex; } }
    }
    public class DialogRangeSelectAnswer
    {
        bool mManual;
        int mIndex;

        public DialogRangeSelectAnswer()
        {
            mManual = true;
            mIndex = 0;
        }
        public DialogRangeSelectAnswer(int index)
        {
            mManual = false;
            mIndex = index;
        }
        public bool Manual
        {
            get
            {
                return mManual;
            }
        }
        public int Index
        {
            get
            {
                return mIndex;
            }
        }
    }
}
