/*
 * Two languages: Russian has value 0 and English has value 1.
 */
namespace ServiceApplication.Devices.SignalsBoard
{
    public enum Languages
    {
        Russian,
        English
    }
}
