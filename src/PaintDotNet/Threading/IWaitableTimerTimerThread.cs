/*
 * A timer thread whose tick interval is set in whole milliseconds.
 */
namespace PaintDotNet.Threading
{
    internal interface IWaitableTimerTimerThread
        : ITimerThread
    {
        int IntervalMilliseconds { get; set; }
    }
}
