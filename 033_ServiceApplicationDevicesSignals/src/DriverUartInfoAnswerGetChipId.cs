/*
 * Copies a 16-byte identifier from the answer into Id. A different length clears Parsed, and Id
 * stays a zero-filled 16-byte array.
 */
namespace ServiceApplication.Devices.SignalsBoard
{
    public class DriverUartInfoAnswerGetChipId : DriverUartAnswer
    {
        public DriverUartInfoAnswerGetChipId(byte[] recvBuffer, int length)
            : base(recvBuffer, length)
        {
            Id = new byte[16];
            
            if (Parsed)
            {
                if (mData.Length == 16)
                {
                    // Copying element by element gives Id its own array, separate from mData.
                    for (int i = 0; i < 16; i++) Id[i] = mData[i];
                }
                else
                {
                    Parsed = false;
                }
            }
        }

        public byte[] Id { get; private set; }
    }
}
