namespace PaintDotNet.Threading
{
    /// <summary>
    /// Handler signature for a timer thread's Tick event; the sender may be null.
    /// </summary>
    internal delegate void TimerThreadTickEventHandler(object? sender, TimerThreadTickEventArgs e);
}
