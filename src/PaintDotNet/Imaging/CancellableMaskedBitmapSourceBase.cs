/*
 * Adds a one-way cancellation flag to masked bitmap sources. Cancel sets the flag, and derived
 * classes poll it through IsCancellationRequested or ThrowIfCancellationRequested while they
 * produce pixels.
 */
using PaintDotNet.Rendering;
using PaintDotNet.Threading;
using System.Runtime.CompilerServices;
using System.Threading;

namespace PaintDotNet.Imaging
{
    internal abstract partial class CancellableMaskedBitmapSourceBase<TContent, TMask>
        : MaskedBitmapSourceBase<TContent, TMask>,
            ICancellable
        where TContent : unmanaged, INaturalPixelInfo
        where TMask : unmanaged, INaturalPixelInfo
    {
        protected CancellableMaskedBitmapSourceBase(
            SizeInt32 size,
            bool hasContentMask,
            ref readonly TMask opaque)
            : base(size, hasContentMask, opaque)
        {
        }

        public virtual bool IsCancellationRequested
        {
            // A volatile read, so a flag set by Cancel on another thread is seen here.
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => Volatile.Read(ref isCancellationRequested);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        protected void ThrowIfCancellationRequested()
        {
            if (this.IsCancellationRequested)
            {
                ExceptionUtil.ThrowOperationCanceledException();
            }
        }

        public void Cancel()
        {
            // Exchange returns the previous value, so only the call that flips the flag from false
            // to true runs OnCancelled, even when several threads cancel at once.
            if (!Interlocked.Exchange(ref this.isCancellationRequested, true))
            {
                OnCancelled();
            }
        }

        protected virtual void OnCancelled()
        {
        }
    }
}
