using System;

namespace PaintDotNet.Threading
{
    /// <summary>
    /// Ready-made cancellation tokens: one that is never cancelled, one that always is, and one
    /// that asks a function each time it is polled.
    /// </summary>
    public static class CancellationTokenUtil
    {
        /// <summary>
        /// Never requests cancellation, so the work it is handed to always runs to completion.
        /// </summary>
        public static ICancellationToken False { get; } = new ConstantCancellationToken(false);

        /// <summary>
        /// Requests cancellation from the start.
        /// </summary>
        public static ICancellationToken True { get; } = new ConstantCancellationToken(true);

        /// <summary>
        /// A token whose IsCancellationRequested calls <paramref name="isCancellationRequestedFn"/>.
        /// </summary>
        public static ICancellationToken Create(Func<bool> isCancellationRequestedFn)
        {
            ArgumentNullException.ThrowIfNull(isCancellationRequestedFn);
            return new FuncCancellationToken(isCancellationRequestedFn);
        }

        private sealed class ConstantCancellationToken
            : ICancellationToken
        {
            public ConstantCancellationToken(bool isCancellationRequested)
            {
                this.IsCancellationRequested = isCancellationRequested;
            }

            public bool IsCancellationRequested { get; }
        }

        private sealed class FuncCancellationToken
            : ICancellationToken
        {
            private readonly Func<bool> isCancellationRequestedFn;

            public FuncCancellationToken(Func<bool> isCancellationRequestedFn)
            {
                this.isCancellationRequestedFn = isCancellationRequestedFn;
            }

            public bool IsCancellationRequested => this.isCancellationRequestedFn();
        }
    }
}
