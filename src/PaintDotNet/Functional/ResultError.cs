using System;
using System.Runtime.ExceptionServices;
using System.Threading;

namespace PaintDotNet.Functional
{
    /// <summary>
    /// A result whose computation threw. Reading <see cref="Value"/> rethrows the exception with
    /// its original stack trace; reading <see cref="Error"/> or calling <see cref="Observe"/>
    /// marks it observed.
    /// </summary>
    [Serializable]
    internal sealed class ResultError<T>
        : Result<T>
    {
        private readonly ExceptionDispatchInfo errorInfo;
        private int isObserved;

        /// <summary>
        /// True when the exception came from library code rather than from the caller's own
        /// computation.
        /// </summary>
        public bool IsLibraryException { get; }

        public bool IsObserved => Volatile.Read(ref this.isObserved) != 0;

        public override bool IsError => true;

        public override Exception Error
        {
            get
            {
                Observe();
                return this.errorInfo.SourceException;
            }
        }

        public override T Value
        {
            get
            {
                Observe();
                this.errorInfo.Throw();
                return default!;
            }
        }

        public override void Observe()
        {
            Volatile.Write(ref this.isObserved, 1);
        }

        public override Exception PeekError() => this.errorInfo.SourceException;

        public override Result<TOther> CastError<TOther>() => new ResultError<TOther>(this.errorInfo, IsLibraryException);

        internal ResultError(ExceptionDispatchInfo errorInfo, bool libraryException)
        {
            ArgumentNullException.ThrowIfNull(errorInfo);
            this.errorInfo = errorInfo;
            IsLibraryException = libraryException;
        }
    }
}
