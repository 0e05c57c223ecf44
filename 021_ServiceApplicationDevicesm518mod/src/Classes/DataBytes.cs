/*
 * Holds a replaceable byte buffer, 256 bytes by default or of a caller-chosen size.
 */
namespace ServiceApplication.Devices.m518module.Classes
{
    public class DataBytes
    {
        private byte[] mBytes;
        public DataBytes()
            : base()
        {
            mBytes = new byte[256];
        }
        public DataBytes(int size)
        {
            mBytes = new byte[size];
        }
        public byte[] Bytes { get { return mBytes; } set { mBytes = value; } }
    }
}
