/*
 * Treats Success and Handled as success. Every other HistoryFunctionResult value, including
 * undefined ones, is failure.
 */
using PaintDotNet;

namespace PaintDotNet.HistoryFunctions;

internal static class HistoryFunctionResultExtensions
{
    public static bool IsSuccess(this HistoryFunctionResult result)
    {
        return result switch
        {
            HistoryFunctionResult.Success
            or HistoryFunctionResult.Handled => true,
            _ => false,
        };
    }
}
