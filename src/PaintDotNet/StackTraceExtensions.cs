/*
 * Turns a stack trace's text into an array holding one string per line.
 */
using System.Diagnostics;

namespace PaintDotNet;

internal static class StackTraceExtensions
{
    private static readonly string[] lineSplitStrings = ["\r\n"];

    public static string[] GetLines(this StackTrace stackTrace)
    {
        string stackTraceStr = stackTrace.ToString();
        // Only CRLF breaks split the text, and empty pieces are dropped.
        string[] lines = stackTraceStr.Split(
            lineSplitStrings,
            StringSplitOptions.RemoveEmptyEntries);
        return lines;
    }
}
