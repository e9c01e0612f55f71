/*
 * Hands out clipboard transactions on the shared PdnClipboard instance and keeps a weak reference
 * to each one. Disposing the service then disposes every transaction still alive, and Open throws
 * once the service is disposed.
 */
using PaintDotNet.Clipboard;
using System;
using System.Collections.Concurrent;

namespace PaintDotNet.AppModel
{
    internal sealed class ClipboardServiceForPlugins
        : Disposable,
        IClipboardService,
        IInternalImpl
    {
        private IClipboard clipboard;
        /// <summary>
        /// Weak references let transactions be collected without the service keeping them alive;
        /// the concurrent queue allows Enqueue from several threads without a lock.
        /// </summary>
        private ConcurrentQueue<WeakReference<IClipboardTransaction>> transactions;

        public ClipboardServiceForPlugins()
        {
            this.clipboard = Clipboard.PdnClipboard.Instance;
            this.transactions = new ConcurrentQueue<WeakReference<IClipboardTransaction>>();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.transactions is not null)
            {
                while (true)
                {
                    if (!this.transactions.TryDequeue(out var wkref))
                    {
                        break;
                    }

                    // Collected transactions are skipped; live ones are disposed even if a caller
                    // still holds them.
                    if (wkref.TryGetTarget(out var transaction))
                    {
                        transaction.Dispose();
                    }
                }
            }

            this.clipboard = null;
            base.Dispose(disposing);
        }

        public IClipboardTransaction Open(nint hwnd)
        {
            VerifyNotDisposed();

            var transaction = new MarshaledClipboardTransaction(this.clipboard, hwnd);
            try
            {
                this.transactions.Enqueue(new(transaction));
            }
            catch
            {
                // If recording fails, the new transaction is disposed before the exception
                // propagates, so it is not leaked.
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
