/*
 * A generic callback that takes one TArgument and returns nothing.
 */
namespace ServiceApplication.Types.Delegates
{
    public delegate void Function<TArgument>(TArgument argument);
}
