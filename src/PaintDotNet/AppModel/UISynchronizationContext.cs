/*
 * Exposes the application's UI synchronization context to plugins by forwarding the thread check,
 * Post and Send to PdnSynchronizationContext.Instance; it holds no state of its own.
 */
using PaintDotNet.Threading;
using System.Threading;

namespace PaintDotNet.AppModel
{
    internal sealed class UISynchronizationContext
        : IUISynchronizationContext
        , IInternalImpl
    {
        public UISynchronizationContext()
        {
        }

        public bool IsOnUIThread => PdnSynchronizationContext.Instance.CheckAccess();

        public void Post(SendOrPostCallback d, object? state) => PdnSynchronizationContext.Instance.Post(d, state);

        public void Send(SendOrPostCallback d, object? state) => PdnSynchronizationContext.Instance.Send(d, state);

        void IInternalImpl.InternalImplementationOnly()
        {
        }
    }
}
