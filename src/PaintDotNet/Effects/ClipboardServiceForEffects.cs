/*
 * Hands out clipboard transactions to effects and disposes any that are still alive when the
 * service itself is disposed. Open wraps the shared clipboard instance in a
 * MarshaledClipboardTransaction and records it through a weak reference, so tracking never keeps a
 * finished transaction alive. Dispose drains that queue and disposes each target that can still be
 * reached.
 */
using PaintDotNet.AppModel;
using PaintDotNet.Clipboard;
using System;
using System.Collections.Concurrent;

namespace PaintDotNet.Effects
{
    internal sealed class ClipboardServiceForEffects
        : Disposable,
        IInternalImpl,
        IClipboardService
    {
        /// <summary>
        /// Weak references let transactions the caller has dropped be collected; a collected target
        /// is simply skipped during disposal.
        /// </summary>
        private ConcurrentQueue<WeakReference<IClipboardTransaction>>? transactions;
        private IClipboard? clipboard;

        public ClipboardServiceForEffects()
        {
            this.clipboard = PdnClipboard.Instance;
            this.transactions = new ConcurrentQueue<WeakReference<IClipboardTransaction>>();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.transactions is not null)
            {
                while (true)
                {
                    // The loop ends only when the queue is empty, so every recorded entry is
                    // visited once.
                    if (!this.transactions.TryDequeue(out WeakReference<IClipboardTransaction>? wr))
                    {
                        break;
                    }

                    if (wr.TryGetTarget(out IClipboardTransaction? transaction))
                    {
                        transaction.Dispose();
                    }
                }
            }

            // Cleared whether or not disposing is true, so a later Open cannot reach the
            // clipboard.
            this.clipboard = null;

            base.Dispose(disposing);
        }

        public IClipboardTransaction Open(nint hwnd)
        {
            this.VerifyNotDisposed();
            IClipboardTransaction transaction = new MarshaledClipboardTransaction(this.clipboard!, hwnd);

            try
            {
                this.transactions!.Enqueue(new WeakReference<IClipboardTransaction>(transaction));
            }
            catch (Exception)
            {
                // If recording fails, the new transaction would be untracked, so it is disposed
                // here before the exception propagates.
                transaction.Dispose();
                throw;
            }

            return transaction;
        }

        void IInternalImpl.InternalImplementationOnly()
        {
        }
    }
}
