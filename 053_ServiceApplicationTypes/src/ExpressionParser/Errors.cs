/*
 * Assembly-internal enums naming token kinds and parse error kinds, each numbered from zero.
 */
namespace ExpressionParser
{
    enum Types
    {
        None,
        Delimiter,
        Variable,
        Number
    }

    enum Errors
    {
        Syntax,
        Unbalparens,
        NoExp,
        DivByZero,
        VariableNotFound
    }
}
