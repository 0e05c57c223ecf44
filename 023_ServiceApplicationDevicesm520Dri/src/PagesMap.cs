/*
 * Keeps a bitmap of pages in which a set bit marks a page as used, with bits read least
 * significant first within each byte. The used and free counts come from the caller and are not
 * counted from the bits. Their sum, Total, is the bound for every bit query. Equality compares the
 * counts first and then each bit below Total.
 */
namespace ServiceApplication.Devices.m520.Driver
{
    public class PagesMap
    {
        private byte[] mBytes;

        private int mUsed;
        private int mFree;

        public PagesMap()
        {
            this.mBytes = new byte[0];

            this.mUsed = 0;
            this.mFree = 0;
        }

        /// <summary>
        /// Clones the array, so later writes to the caller's array do not change this map.
        /// </summary>
        public PagesMap(int used, int free, byte[] bytes)
        {
            this.mBytes = (byte[])bytes.Clone();

            this.mUsed = used;
            this.mFree = free;
        }

        /// <summary>
        /// Copies up to length bytes from start and stops at the end of the source. For example, a
        /// 10-byte source with start 8 and length 4 copies two bytes and leaves the last two zero,
        /// which reads as free.
        /// </summary>
        public PagesMap(int used, int free, byte[] bytes, int start, int length)
        {
            this.mBytes = new byte[length];

            for(int i = 0; i < length &&  start + i < bytes.Length; i++)
            {
                this.mBytes[i] = bytes[start + i];
            }

            this.mUsed = used;
            this.mFree = free;
        }

        public int Used
        {
            get { return this.mUsed; }
        }

        public int Free
        {
            get { return this.mFree; }
        }

        public int Total
        {
            get { return (this.mUsed + this.mFree); }
        }

        public bool IsUsed(int index)
        {
            bool res = false;

            // Indexes at or above Total return false here and in IsFree, so IsFree is not simply
            // the inverse of IsUsed.
            if(index < this.Total)
            {
                // Index 13 gives byte 13 >> 3 = 1 and bit 13 & 7 = 5.
                int index8 = index >> 3;
                int index1 = index & 0x07;
                if((this.mBytes[index8] & (1 << index1)) != 0)
                {
                    res = true;
                }
            }

            return res;
        }

        public bool IsFree(int index)
        {
            bool res = false;

            if (index < this.Total)
            {
                int index8 = index >> 3;
                int index1 = index & 0x07;
                if ((this.mBytes[index8] & (1 << index1)) == 0)
                {
                    res = true;
                }
            }

            return res;
        }

        /// <summary>
        /// Two nulls, or the same instance, compare equal. Bytes past Total are ignored, so maps
        /// with different trailing bits can still be equal.
        /// </summary>
        public static bool operator ==(PagesMap value1, PagesMap value2)
        {
            if (object.ReferenceEquals(value1, value2)) return true;
            if ((object)value1 == null || (object)value2 == null) return false;

            bool res = true;

            res &= (value1.Free == value2.Free);
            res &= (value1.Used == value2.Used);
            res &= (value1.Total == value2.Total);

            if(res)
            {
                for(int i = 0; i < value2.Total; i++)
                {
                    if(value1.IsUsed(i) != value2.IsUsed(i))
                    {
                        res = false;
                        break;
                    }
                }
            }

            return res;
        }
        
        public static bool operator !=(PagesMap value1, PagesMap value2)
        {
            // Reuses ==, so null handling matches it.
            bool res = (value1 == value2);

            return !res;
        }

    }
}
