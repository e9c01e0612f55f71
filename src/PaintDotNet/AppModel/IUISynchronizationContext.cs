using System.Threading;

namespace PaintDotNet.AppModel
{
    /// <summary>
    /// The service through which plugins run work on the UI thread: Post queues it and returns,
    /// Send waits until it has run. Only the program implements it.
    /// </summary>
    public interface IUISynchronizationContext
        : IInternalImpl
    {
        bool IsOnUIThread { get; }

        void Post(SendOrPostCallback d, object? state);

        void Send(SendOrPostCallback d, object? state);
    }
}
