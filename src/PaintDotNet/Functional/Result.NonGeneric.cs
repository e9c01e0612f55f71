using System;
using System.Runtime.ExceptionServices;

namespace PaintDotNet.Functional
{
    /// <summary>
    /// The outcome of a computation: a value (see <see cref="Result{T}"/>) or the exception that
    /// stopped it. A plain result is evaluated when made; a lazy one (<see cref="LazyResult{T}"/>)
    /// runs on first use. An error that nobody reads stays unobserved until
    /// <see cref="Observe"/> or <see cref="Error"/> is called.
    /// </summary>
    [Serializable]
    public abstract class Result
    {
        /// <summary>The type of the value that a success holds.</summary>
        public abstract Type ValueType { get; }

        /// <summary>True when the computation threw. Reading it evaluates a lazy result.</summary>
        public virtual bool IsError => false;

        /// <summary>The exception of an error result; null for a value.</summary>
        public virtual Exception? Error => null;

        /// <summary>False only for a lazy result that has not run yet.</summary>
        public virtual bool IsEvaluated => true;

        /// <summary>
        /// Runs a lazy result's computation if it has not run yet. Returns true when this call ran
        /// it, false when it had already run (always false for a plain result).
        /// </summary>
        public virtual bool EnsureEvaluated() => false;

        /// <summary>
        /// Marks the outcome as seen by the caller, so an error counts as handled.
        /// </summary>
        public abstract void Observe();

        /// <summary>
        /// The exception of an error result, without marking it observed; null for a value.
        /// </summary>
        public virtual Exception? PeekError() => null;

        /// <summary>
        /// The same error as a result of another value type (the exception and its stack trace are
        /// kept); a value cannot be cast so.
        /// </summary>
        public virtual Result<T> CastError<T>()
        {
            throw new InvalidOperationException("Only an error result can take another value type");
        }

        private protected Result()
        {
        }

        /// <summary>The successful result that carries no value.</summary>
        public static Result Void => ResultValueUnit.Instance;

        public static Result New() => ResultValueUnit.Instance;

        public static Result<T> New<T>(T value) => new ResultValueImpl<T>(value);

        /// <summary>A successful result holding default(T); one shared instance per T.</summary>
        public static Result<T> Default<T>() => ResultValueImpl<T>.Default;

        public static Result NewError(Exception error, bool libraryException) => new ResultError<Unit>(ExceptionDispatchInfo.Capture(error), libraryException);

        /// <summary>
        /// An error result that keeps the stack trace captured in <paramref name="errorInfo"/>, so
        /// reading the value later rethrows from where the failure happened.
        /// </summary>
        public static Result NewError(ExceptionDispatchInfo errorInfo, bool libraryException) => new ResultError<Unit>(errorInfo, libraryException);

        public static Result<T> NewError<T>(Exception error, bool libraryException) => new ResultError<T>(ExceptionDispatchInfo.Capture(error), libraryException);
    }
}
