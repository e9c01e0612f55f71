/*
 * A single hook given the synchronization context, callback and state to deliver one tick.
 */
using System.Threading;

namespace PaintDotNet.Threading
{
    internal interface ITimerThreadOnSendTick
    {
        void OnSendTick(SynchronizationContext syncContext, SendOrPostCallback callback, object? context);
    }
}
