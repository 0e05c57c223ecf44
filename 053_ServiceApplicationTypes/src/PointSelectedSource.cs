/*
 * Two values naming the source of a point selection: Internal or User.
 */
namespace ServiceApplication.Types
{
    public enum PointSelectedSource
    {
        Internal,
        User,
    }
}
