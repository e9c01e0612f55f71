/*
 * Captures the current call stack and keeps its text lines from capture time.
 */
using System.Diagnostics;

namespace PaintDotNet;

internal static class StackTraceUtil
{
    public static StackTrace Capture()
    {
        return new StackTrace2();
    }

    private sealed class StackTrace2 : StackTrace
    {
        private string[]? callStack;

        public StackTrace2()
        {
            // The base constructor has already captured the frames, so these lines reflect them.
            this.callStack = this.GetLines();
        }
    }
}
