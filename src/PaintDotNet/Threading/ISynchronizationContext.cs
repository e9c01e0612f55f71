using System.Threading;

namespace PaintDotNet.Threading
{
    /// <summary>
    /// A dispatcher that also takes work the way <see cref="SynchronizationContext"/> does: Post
    /// queues the callback and returns, Send waits until it has run.
    /// </summary>
    public interface ISynchronizationContext
        : IDispatcher
    {
        void Post(SendOrPostCallback d, object? state);

        void Send(SendOrPostCallback d, object? state);
    }
}
