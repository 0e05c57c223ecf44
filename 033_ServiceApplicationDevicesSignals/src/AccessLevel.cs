/*
 * Three access levels with implicit values 0 to 2: Guest, User, Admin.
 */
namespace ServiceApplication.Devices.SignalsBoard
{
    public enum AccessLevel
    {
        Guest,
        User,
        Admin,
    }
}
