/*
 * Declares the callback signature for reporting errors with ErrorHandlerEventArgs.
 */
using ExpressionParser;

namespace ServiceApplication.Types
{
    public delegate void ErrorHandler(object sender, ErrorHandlerEventArgs args);
}
