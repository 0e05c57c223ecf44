/*
 * Lets result objects be used directly as conditions: a null reference is false, and otherwise the
 * subclass's AsBoolean decides.
 */
namespace ServiceApplication.Core
{
    public abstract class MethodResultBase
    {
        protected virtual bool AsBoolean() => false;

        public static implicit operator bool(MethodResultBase value)
        {
            if (value == null)
                return false;
            return value.AsBoolean();
        }
    }
}
