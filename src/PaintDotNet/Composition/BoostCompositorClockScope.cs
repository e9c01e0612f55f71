using System;
using System.Threading;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.Composition;

/// <summary>
/// Boosts the desktop compositor's clock while the scope is alive (a scroll bar holds one while the
/// pointer is over it), so that the compositor presents at the display's full refresh rate and what
/// the pointer drives moves smoothly. The compositor counts the boosts it is asked for: each scope
/// asks for one (DCompositionBoostCompositorClock) and gives it back when disposed. Before Windows
/// 11 the compositor has no such clock, and a scope asks nothing.
/// </summary>
internal sealed class BoostCompositorClockScope
    : IDisposable
{
    private int isBoosting;

    public BoostCompositorClockScope()
    {
        if (CompositorClock.IsAvailable
            && DirectX.DCompositionBoostCompositorClock(true).SUCCEEDED)
        {
            this.isBoosting = 1;
        }
    }

    /// <summary>
    /// Ends this scope's boost; disposing it again does nothing.
    /// </summary>
    public void Dispose()
    {
        if (Interlocked.Exchange(ref this.isBoosting, 0) != 0)
        {
            DirectX.DCompositionBoostCompositorClock(false);
        }
    }
}
