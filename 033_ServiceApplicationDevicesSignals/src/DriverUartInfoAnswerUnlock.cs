/*
 * Maps the single byte of an unlock answer to an access level: 0 is Guest, 1 is User and 2 is
 * Admin.
 */
namespace ServiceApplication.Devices.SignalsBoard
{
    public class DriverUartInfoAnswerUnlock : DriverUartAnswer
    {
        public DriverUartInfoAnswerUnlock(byte[] recvBuffer, int length)
            : base(recvBuffer, length)
        {
            Level = AccessLevel.Guest;
            
            if(Parsed)
            {
                // A payload of any other length leaves Parsed as the base class set it, and Level
                // stays Guest.
                if(mData.Length == 1)
                {
                    switch(mData[0])
                    {
                        case 0: Level = AccessLevel.Guest; break;
                        case 1: Level = AccessLevel.User; break;
                        case 2: Level = AccessLevel.Admin; break;
                        default:
                                // An unknown code sets Level to User while clearing Parsed, so
                                // callers should check Parsed before using Level.
                                Level = AccessLevel.User;
                                Parsed = false;
                                break;
                    }
                }
            }
        }

        public AccessLevel Level { get; private set; }
    }
}
