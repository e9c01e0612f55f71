using PaintDotNet.Clipboard;
using System;
using System.Collections.Concurrent;

namespace PaintDotNet.AppModel
{
    /// <summary>
    /// Hands add-ins clipboard sessions and tracks each one, so any session an add-in leaves open
    /// is closed when this service is disposed.
    /// </summary>
    internal sealed class ClipboardServiceForPlugins
        : Disposable, IClipboardService, IClipboard, IInternalImpl
    {
        // The actual PDN implementation of the clipboard.
        IClipboard clipboard;

        // Contains all of the live IClipboardTransaction instances.
        // This is important so that we can safely dispose of instances when
        // necessary, to prevent non-terminating plugins from leaving the app
        // in an invalid state.
        // Entries in the queue are weak references to ensure GC still
        // occurs without explicit calls to Dispose.
        ConcurrentQueue<WeakReference<IClipboardTransaction>> transactions;

        public ClipboardServiceForPlugins()
            : base()
        {
            this.clipboard = PdnClipboard.Instance;
            this.transactions = new ConcurrentQueue<WeakReference<IClipboardTransaction>>();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.transactions is not null)
            {
                // Draining the queue also drops every entry, so a second Dispose finds nothing to
                // close. Sessions already collected simply fail TryGetTarget and are skipped.
                while (this.transactions.TryDequeue(out WeakReference<IClipboardTransaction>? wr))
                {
                    if (wr.TryGetTarget(out IClipboardTransaction? trans))
                    {
                        trans.Dispose();
                    }
                }
            }

            // Cleared after the drain, since open sessions may still use the clipboard while being
            // disposed.
            this.clipboard = null!;
            base.Dispose(disposing);
        }

        public IClipboardTransaction Open(IntPtr hwnd)
        {
            VerifyNotDisposed();

            IClipboardTransaction trans = new MarshaledClipboardTransaction(this.clipboard, hwnd);

            try
            {
                // A weak reference lets an abandoned session be collected without waiting for this
                // service to shut down.
                WeakReference<IClipboardTransaction> entry = new WeakReference<IClipboardTransaction>(trans);
                this.transactions.Enqueue(entry);
            }
            catch (Exception)
            {
                // If tracking fails, the session is closed here, because nothing else would ever
                // dispose it.
                trans.Dispose();
                throw;
            }

            return trans;
        }

        void IInternalImpl.InternalImplementationOnly()
        {
        }
    }
}
