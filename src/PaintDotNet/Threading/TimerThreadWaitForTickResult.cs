/*
 * Possible results of waiting for a tick: canceled, a tick, or anything else.
 */
namespace PaintDotNet.Threading
{
    internal enum TimerThreadWaitForTickResult
    {
        CanceledEvent,
        Tick,
        Other,
    }
}
