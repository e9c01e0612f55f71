namespace PaintDotNet.Threading
{
    /// <summary>
    /// A timer thread that ticks with the compositor's clock (one tick a composition frame, on
    /// Windows 11 and later) rather than at an interval of its own, so it has no interval to set.
    /// </summary>
    internal interface ICompositorClockTimerThread
        : ITimerThread
    {
    }
}
