/*
 * Position of a point within a range: First, Middle, Last or None.
 */
namespace ServiceApplication.Types
{
    public enum RangePointPosition
    {
        First,
        Middle,
        Last,
        None,
    }
}
