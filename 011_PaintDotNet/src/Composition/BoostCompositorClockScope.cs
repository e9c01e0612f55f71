using System;
using System.Threading;

namespace PaintDotNet.Composition;

/// <summary>
/// Stand-in for a Windows-only engine: the boosting of the desktop compositor's clock. While at
/// least one scope is alive (a scroll bar holds one while the pointer is over it) the compositor
/// is meant to present at the display's full refresh rate, so that what the pointer drives moves
/// smoothly; on Windows this is the compositor's boost call (DCompositionBoostCompositorClock,
/// Windows 11 and later), which the interop declarations here do not carry. This stand-in only
/// counts the live scopes (<see cref="IsBoosted"/>); it asks nothing of the compositor.
/// </summary>
internal sealed class BoostCompositorClockScope
    : IDisposable
{
    private static int liveScopeCount;

    private int isDisposed;

    /// <summary>
    /// Whether any scope is alive, that is whether the clock is meant to be boosted.
    /// </summary>
    public static bool IsBoosted => Volatile.Read(ref liveScopeCount) > 0;

    public BoostCompositorClockScope()
    {
        Interlocked.Increment(ref liveScopeCount);
    }

    /// <summary>
    /// Ends this scope; disposing it again does nothing.
    /// </summary>
    public void Dispose()
    {
        if (Interlocked.Exchange(ref this.isDisposed, 1) == 0)
        {
            Interlocked.Decrement(ref liveScopeCount);
        }
    }
}
