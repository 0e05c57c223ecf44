/*
 * Wraps the outcome code of an exchange operation. The object tests as true in a condition only
 * when the code is Success, and ToString returns the enum member's name.
 */
namespace ServiceApplication.Core
{
    public class ExchangeResult : MethodResultBase
    {
        public enum Codes
        {
            Success = 0,
            Failed,
            Timeout,
            ParsingError,
            InvalidArgument,
            AccessRestricted
        }

        private ExchangeResult(Codes code)
        {
            Code = code;
        }

        public Codes Code { get; private set; }

        /// <summary>
        /// Each call creates a new instance because the constructor is private.
        /// </summary>
        public static ExchangeResult With(Codes code) =>
            new ExchangeResult(code);

        protected override bool AsBoolean() =>
            Code == Codes.Success;

        public override string ToString() => Code.ToString();
    }
}
