/*
 * Holds the answer of a range selection for calculation: a method index plus either all ranges or
 * a single range index. The constructor that is called sets the mode. With no arguments, or with
 * only a method index, All is true and RangeIndex is 0. With both indexes, All is false and
 * RangeIndex holds the given value. The parameterless constructor leaves MethodIndex at 0.
 */
namespace ServiceApplication.Devices.m518module.ExternalControls.Calibration
{
    public class DialogRangeSelectCalcAnswer
    {
        bool mAll;
        int mRangeIndex;
        int mMethodIndex;

        public DialogRangeSelectCalcAnswer()
        {
            mAll = true;
            mRangeIndex = 0;
            mMethodIndex = 0;
        }

        public DialogRangeSelectCalcAnswer(int methodIndex)
        {
            mAll = true;
            mRangeIndex = 0;
            mMethodIndex = methodIndex;
        }

        public DialogRangeSelectCalcAnswer(int methodIndex, int rangeIndex)
        {
            mAll = false;
            mRangeIndex = rangeIndex;
            mMethodIndex = methodIndex;
        }

        /// <summary>
        /// флаг "все диапазоны"
        /// </summary>
        public bool All { get { return mAll; } }

        /// <summary>
        /// индекс диапазона; не используется, если All
        /// </summary>
        public int RangeIndex { get { return mRangeIndex; } }

        public int MethodIndex { get { return mMethodIndex; } }
    }
}
