/*
 * Possible results of waiting until a timer is enabled: canceled, enabled, pulsed or error.
 */
namespace PaintDotNet.Threading
{
    internal enum TimerThreadWaitForEnabledResult
    {
        CanceledEvent,
        EnabledEvent,
        PulsedEvent,
        Error,
    }
}
