/*
 * A parameterless factory delegate whose call returns a new Task callback.
 */
namespace ServiceApplication.Types.Classes
{
    public delegate Task TaskCreatingMethod();
}
