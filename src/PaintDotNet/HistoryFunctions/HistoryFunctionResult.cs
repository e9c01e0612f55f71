/*
 * Outcomes of a history function; Handled is an alias with the same value as SuccessNoOp.
 */
namespace PaintDotNet.HistoryFunctions;

internal enum HistoryFunctionResult
{
    Success,
    SuccessNoOp,
    Cancelled,
    OutOfMemory,
    NonFatalError,
    Handled = SuccessNoOp,
}
