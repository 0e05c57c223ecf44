/*
 * Exception carrying a message whose ToString yields only that message, without type name or stack
 * trace.
 */
using System;
using ServiceApplication.Types;

namespace ExpressionParser
{
    class ParserException : ApplicationException
    {
        public ParserException(string str)
            : base(str)
        {
        }

        public override string ToString()
        {
            return Message;
        }
    }
}
