using System.Runtime.CompilerServices;

namespace PaintDotNet.Diagnostics;

internal static class DebugUtil
{
    /// <summary>
    /// Does nothing: marks a branch that is passed over on purpose (a value that is not written,
    /// an exception that is swallowed), where a breakpoint can be set.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static void NoOp()
    {
    }
}
