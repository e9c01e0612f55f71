using System;
using System.Threading;

namespace PaintDotNet.Functional
{
    /// <summary>
    /// A result computed on first use: the first read of <see cref="Value"/>,
    /// <see cref="IsError"/> or <see cref="Error"/> (or <see cref="EnsureEvaluated"/>) runs the
    /// function once; its value or the exception it threw is kept and returned from then on.
    /// </summary>
    internal sealed class LazyResult<T>
        : Result<T>
    {
        private readonly Lazy<Result<T>> lazy;

        public override bool IsEvaluated => this.lazy.IsValueCreated;

        public override bool IsError => this.lazy.Value.IsError;

        public override Exception? Error => this.lazy.Value.Error;

        public override Exception? PeekError() => this.lazy.Value.PeekError();

        public override Result<TOther> CastError<TOther>() => this.lazy.Value.CastError<TOther>();

        public override T Value => this.lazy.Value.Value;

        public override bool EnsureEvaluated()
        {
            if (this.lazy.IsValueCreated)
            {
                return false;
            }

            _ = this.lazy.Value;
            return true;
        }

        public override void Observe()
        {
            this.lazy.Value.Observe();
        }

        internal LazyResult(Func<T> valueFn, LazyThreadSafetyMode mode)
        {
            ArgumentNullException.ThrowIfNull(valueFn);
            // Func.Eval turns a throw into an error result, so a failed computation is not run
            // again on the next read.
            this.lazy = new Lazy<Result<T>>(() => Func.Eval(valueFn), mode);
        }
    }

    internal static class LazyResult
    {
        /// <summary>
        /// A lazy result whose function runs at most once, even under concurrent first reads.
        /// </summary>
        public static LazyResult<T> New<T>(Func<T> valueFn) => new LazyResult<T>(valueFn, LazyThreadSafetyMode.ExecutionAndPublication);

        public static LazyResult<T> New<T>(Func<T> valueFn, LazyThreadSafetyMode mode) => new LazyResult<T>(valueFn, mode);
    }
}
