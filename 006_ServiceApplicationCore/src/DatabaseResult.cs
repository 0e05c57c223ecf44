/*
 * Carries the outcome code of a database operation: Success alone converts to true through the
 * base class's implicit bool operator, and ToString returns the code's name.
 */
namespace ServiceApplication.Core
{
    public class DatabaseResult : MethodResultBase
    {
        public enum Codes
        {
            Success = 0,
            Failed,
            InvalidArgument,
            NotConnected,
            ConnectionError,
            AlreadyOpened
        }

        private DatabaseResult(Codes code)
        {
            Code = code;
        }

        public Codes Code { get; private set; }

        /// <summary>
        /// The constructor is private, so this factory is the only way to create an instance.
        /// </summary>
        public static DatabaseResult With(Codes code) =>
            new DatabaseResult(code);

        protected override bool AsBoolean() =>
            Code == Codes.Success;

        public override string ToString() => Code.ToString();
    }
}
