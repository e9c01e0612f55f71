namespace PaintDotNet.Threading
{
    /// <summary>
    /// A timer thread that ticks with the compositor's clock (once a composed frame) rather than a
    /// waitable timer, so it has no interval of its own.
    /// </summary>
    internal interface ICompositorClockTimerThread
        : ITimerThread
    {
    }
}
