/*
 * Holds a value with a Changed flag that the Value setter raises only when the new value differs.
 * The setter never lowers the flag, so it stays set until ValueAndReset or the Changed setter
 * clears it.
 */
namespace ServiceApplication.Devices.SignalsBoard.Classes
{
    public class SettingsProperty<T>
    {
        private T mValue;

        public bool Changed { get; set; }

        public SettingsProperty(T defaultValue)
        {
            mValue = defaultValue;
            Changed = false;
        }

        public T Value
        {
            get { return mValue; }
            set
            {
                // When either side is null, object.Equals decides, so storing null over null
                // leaves Changed unchanged.
                if (mValue == null || value == null)
                {
                    if (!object.Equals(mValue, value))
                        Changed = true;
                }
                else if (mValue is System.IComparable && value is System.IComparable)
                {
                    if (((System.IComparable)mValue).CompareTo(value) != 0)
                        Changed = true;
                }
                else
                {
                    // For values that are not IComparable, both sides are converted to Int64 and
                    // compared.
                    var leftValue = System.Convert.ToInt64(mValue);
                    var rightValue = System.Convert.ToInt64(value);
                    if (leftValue != rightValue)
                        Changed = true;
                }

                mValue = value;
            }
        }

        public T ValueAndReset
        {
            set
            {
                Changed = false;
                mValue = value;
            }
        }
    }
}
