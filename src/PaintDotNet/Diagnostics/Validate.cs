/*
 * Argument checks come in two forms: static methods of Validate that throw at once, and the
 * Validation struct, a chain in which each check returns a Validation carrying the failures so
 * far. Apart from the null checks, the static checks are built on the chain: each starts an empty
 * chain, runs one check and calls Check, so the exception type and message come from the chain's
 * method. Failures are only kept, not thrown, until Check, so a chain whose result is dropped
 * without Check reports nothing.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Numerics;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Diagnostics
{
    /// <summary>
    /// Argument checks that throw at once, and <see cref="Begin"/> for a chain of checks that
    /// gathers every failure and throws them together in <see cref="Validation.Check"/>.
    /// </summary>
    internal static class Validate
    {
        /// <summary>
        /// The default Validation has a null list: an empty chain with nothing failed and nothing
        /// allocated.
        /// </summary>
        public static Validation Begin() => default;

        /// <summary>Returns the value it checked, so that a field can be assigned in the same statement.</summary>
        public static T IsNotNull<T>([NotNull] T? value, [CallerArgumentExpression(nameof(value))] string? paramName = null)
            where T : class
        {
            if (value is null)
            {
                // paramName is filled in by the compiler with the argument's source text, so
                // Validate.IsNotNull(this.owner) throws with the parameter name "this.owner".
                throw new ArgumentNullException(paramName);
            }

            return value;
        }

        /// <summary>
        /// Unlike the typed overload, the untyped pointer check gives nothing back.
        /// </summary>
        public static unsafe void IsNotNull(void* pointer, [CallerArgumentExpression(nameof(pointer))] string? paramName = null)
        {
            if (pointer == null)
            {
                throw new ArgumentNullException(paramName);
            }
        }

        /// <summary>
        /// The typed form returns the pointer it checked, so that a field can be assigned in the same
        /// statement.
        /// </summary>
        public static unsafe T* IsNotNull<T>(T* pointer, [CallerArgumentExpression(nameof(pointer))] string? paramName = null)
            where T : unmanaged
        {
            if (pointer == null)
            {
                throw new ArgumentNullException(paramName);
            }

            return pointer;
        }

        public static string IsNotNullOrWhiteSpace([NotNull] string? value, [CallerArgumentExpression(nameof(value))] string? paramName = null)
        {
            Begin().IsNotNullOrWhiteSpace(value, paramName).Check();
            // Check has thrown if value was null or white space, so value is not null here; the !
            // only tells nullable analysis so.
            return value!;
        }

        public static void IsNotNullOrDisposed<T>([NotNull] T? value, [CallerArgumentExpression(nameof(value))] string? paramName = null)
            where T : class
        {
            // The chain tests for null first and tests disposal only on a non-null value, so at
            // most one exception comes out.
            Begin().IsNotNullOrDisposed(value, paramName).Check();
        }

        public static void IsTrue(bool condition, [CallerArgumentExpression(nameof(condition))] string? message = null)
        {
            // The message defaults to the condition's source text, so IsTrue(count > 0) fails with
            // an ArgumentException whose message is "count > 0".
            Begin().IsTrue(condition, message).Check();
        }

        public static void IsFalse(bool condition, [CallerArgumentExpression(nameof(condition))] string? message = null)
        {
            Begin().IsFalse(condition, message).Check();
        }

        public static void IsPositive<T>(T value, [CallerArgumentExpression(nameof(value))] string? paramName = null)
            where T : INumber<T>
        {
            Begin().IsPositive(value, paramName).Check();
        }

        public static T IsNotNegative<T>(T value, [CallerArgumentExpression(nameof(value))] string? paramName = null)
            where T : INumber<T>
        {
            Begin().IsNotNegative(value, paramName).Check();
            return value;
        }

        /// <summary>
        /// Throws ArgumentOutOfRangeException unless value is at most max; returns value.
        /// </summary>
        public static T IsLessThanOrEqualTo<T>(T value, T max, [CallerArgumentExpression(nameof(value))] string? paramName = null)
            where T : INumber<T>
        {
            // With value 12 and max 10 this throws ArgumentOutOfRangeException with the message
            // "must not be greater than 10".
            Begin().IsLessThanOrEqualTo(value, max, paramName).Check();
            return value;
        }

        public static void IsNotZero<T>(T value, [CallerArgumentExpression(nameof(value))] string? paramName = null)
            where T : INumberBase<T>
        {
            // For floating-point types, both +0 and -0 count as zero and fail.
            Begin().IsNotZero(value, paramName).Check();
        }

        public static void IsFinite<T>(T value, [CallerArgumentExpression(nameof(value))] string? paramName = null)
            where T : INumberBase<T>
        {
            // Integer types are always finite, so for them this check never fails; NaN and both
            // infinities fail.
            Begin().IsFinite(value, paramName).Check();
        }

        public static void IsGreaterThanOrEqualTo<T>(T value, T minValue, [CallerArgumentExpression(nameof(value))] string? paramName = null)
            where T : IComparable<T>
        {
            // The comparison goes through CompareTo, so for a reference type value must not be
            // null.
            Begin().IsGreaterThanOrEqualTo(value, minValue, paramName).Check();
        }

        /// <summary>
        /// Checks that minValue &lt;= value &lt;= maxValue.
        /// </summary>
        public static void IsClamped<T>(T value, T minValue, T maxValue, [CallerArgumentExpression(nameof(value))] string? paramName = null)
            where T : IComparable<T>
        {
            // IsValueInRange compares both bounds inclusively. If minValue is greater than
            // maxValue, no value passes.
            Begin().IsValueInRange(value, minValue, maxValue, paramName).Check();
        }
    }

    /// <summary>
    /// A chain of checks: each failure is kept, and <see cref="Check"/> throws it (or all of them
    /// in an <see cref="AggregateException"/>). Nothing is allocated while every check passes.
    /// </summary>
    internal readonly struct Validation
    {
        /// <summary>
        /// Stays null until the first failure, so a chain in which every check passes allocates
        /// nothing.
        /// </summary>
        private readonly List<Exception>? exceptions;

        private Validation(List<Exception> exceptions)
        {
            this.exceptions = exceptions;
        }

        /// <summary>
        /// False both for a chain that never failed (null list) and for an empty list.
        /// </summary>
        public bool HasFailed => this.exceptions is { Count: > 0 };

        private Validation AddException(Exception exception)
        {
            // The existing list is added to rather than copied, so every Validation of one chain
            // shares it once it exists; each call should be made on the result of the previous
            // one.
            List<Exception> exceptions = this.exceptions ?? new List<Exception>(1);
            exceptions.Add(exception);
            return new Validation(exceptions);
        }

        /// <summary>
        /// Throws what failed; when nothing did, returns this chain, so further checks can follow
        /// (those that must not run on invalid arguments, such as disposal checks after null checks).
        /// </summary>
        public Validation Check()
        {
            // Nothing failed, so the chain goes on unchanged.
            if (this.exceptions is null || this.exceptions.Count == 0)
            {
                return this;
            }

            if (this.exceptions.Count == 1)
            {
                // A single failure is thrown as it is, so a caller can catch its own type, such as
                // ArgumentNullException.
                throw this.exceptions[0];
            }

            // Two or more failures go into one AggregateException, in the order the checks ran.
            throw new AggregateException(this.exceptions);
        }

        public Validation IsNotNull<T>(T? value, [CallerArgumentExpression(nameof(value))] string? paramName = null)
            where T : class
        {
            return value is null ? AddException(new ArgumentNullException(paramName)) : this;
        }

        public unsafe Validation IsNotNull(void* pointer, [CallerArgumentExpression(nameof(pointer))] string? paramName = null)
        {
            return pointer == null ? AddException(new ArgumentNullException(paramName)) : this;
        }

        public Validation IsNotNullOrWhiteSpace(string? value, [CallerArgumentExpression(nameof(value))] string? paramName = null)
        {
            if (value is null)
            {
                // A null string gives ArgumentNullException; only empty or white-space text
                // reaches the next test and gives ArgumentException.
                return AddException(new ArgumentNullException(paramName));
            }

            return string.IsNullOrWhiteSpace(value)
                ? AddException(new ArgumentException("must not be empty or white space", paramName))
                : this;
        }

        public Validation IsNotDisposed<T>(T? value, [CallerArgumentExpression(nameof(value))] string? paramName = null)
            where T : class
        {
            // Only objects that implement IIsDisposed are tested; null and any other object pass,
            // so this is paired with a null check in IsNotNullOrDisposed.
            return value is IIsDisposed { IsDisposed: true }
                ? AddException(new ObjectDisposedException(paramName))
                : this;
        }

        public Validation IsNotNullOrDisposed<T>(T? value, [CallerArgumentExpression(nameof(value))] string? paramName = null)
            where T : class
        {
            return value is null
                ? AddException(new ArgumentNullException(paramName))
                : IsNotDisposed(value, paramName);
        }

        public Validation IsTrue(bool condition, [CallerArgumentExpression(nameof(condition))] string? message = null)
        {
            // This ArgumentException carries no parameter name; the message is the condition's
            // text.
            return condition ? this : AddException(new ArgumentException(message));
        }

        public Validation IsFalse(bool condition, [CallerArgumentExpression(nameof(condition))] string? message = null)
        {
            return condition ? AddException(new ArgumentException(message)) : this;
        }

        public Validation IsPositive<T>(T value, [CallerArgumentExpression(nameof(value))] string? paramName = null)
            where T : INumber<T>
        {
            // For floating-point types NaN is not greater than zero, so NaN fails here, as it does
            // in IsNotNegative and IsLessThanOrEqualTo.
            return value > T.Zero
                ? this
                : AddException(new ArgumentOutOfRangeException(paramName, value, "must be positive"));
        }

        public Validation IsNotNegative<T>(T value, [CallerArgumentExpression(nameof(value))] string? paramName = null)
            where T : INumber<T>
        {
            return value >= T.Zero
                ? this
                : AddException(new ArgumentOutOfRangeException(paramName, value, "must not be negative"));
        }

        public Validation IsLessThanOrEqualTo<T>(T value, T max, [CallerArgumentExpression(nameof(value))] string? paramName = null)
            where T : INumber<T>
        {
            return value <= max
                ? this
                : AddException(new ArgumentOutOfRangeException(paramName, value, $"must not be greater than {max}"));
        }

        public Validation IsNotZero<T>(T value, [CallerArgumentExpression(nameof(value))] string? paramName = null)
            where T : INumberBase<T>
        {
            return T.IsZero(value)
                ? AddException(new ArgumentOutOfRangeException(paramName, value, "must not be zero"))
                : this;
        }

        public Validation IsFinite<T>(T value, [CallerArgumentExpression(nameof(value))] string? paramName = null)
            where T : INumberBase<T>
        {
            return T.IsFinite(value)
                ? this
                : AddException(new ArgumentOutOfRangeException(paramName, value, "must be finite"));
        }

        public Validation IsGreaterThanOrEqualTo<T>(T value, T minValue, [CallerArgumentExpression(nameof(value))] string? paramName = null)
            where T : IComparable<T>
        {
            return value.CompareTo(minValue) >= 0
                ? this
                : AddException(new ArgumentOutOfRangeException(paramName, value, $"must be greater than or equal to {minValue}"));
        }

        /// <summary>
        /// Checks that minValue &lt;= value &lt;= maxValue.
        /// </summary>
        public Validation IsValueInRange<T>(T value, T minValue, T maxValue, [CallerArgumentExpression(nameof(value))] string? paramName = null)
            where T : IComparable<T>
        {
            // Both bounds are inclusive: with the range [0, 10], 10 passes and 11 fails with "must
            // be in the range [0, 10]".
            return value.CompareTo(minValue) >= 0 && value.CompareTo(maxValue) <= 0
                ? this
                : AddException(new ArgumentOutOfRangeException(paramName, value, $"must be in the range [{minValue}, {maxValue}]"));
        }

        /// <summary>
        /// Checks that the index is within the collection.
        /// </summary>
        public Validation IsIndexInBounds<T>(IReadOnlyCollection<T>? collection, int index, [CallerArgumentExpression(nameof(index))] string? paramName = null)
        {
            if (collection is null)
            {
                // The parameter name is always "collection", not the caller's expression.
                return AddException(new ArgumentNullException(nameof(collection)));
            }

            // With Count 3, indexes 0, 1 and 2 pass and 3 fails with "must be in the range [0,
            // 3)"; for an empty collection every index fails.
            return index >= 0 && index < collection.Count
                ? this
                : AddException(new ArgumentOutOfRangeException(paramName, index, $"must be in the range [0, {collection.Count})"));
        }

        /// <summary>
        /// Checks that [startIndex, startIndex + length) lies within [0, totalLength).
        /// </summary>
        public Validation IsRangeValid(long totalLength, long startIndex, long length, string? paramName = null)
        {
            // startIndex <= totalLength is tested before the subtraction, so totalLength -
            // startIndex is never negative and cannot overflow, whereas startIndex + length could
            // pass long.MaxValue. With totalLength 10 and startIndex 8, length 2 passes and length
            // 3 fails; startIndex 10 with length 0 is an empty range at the end and passes.
            // paramName has no caller-expression default and stays null unless given.
            return startIndex >= 0 && length >= 0 && startIndex <= totalLength && length <= totalLength - startIndex
                ? this
                : AddException(new ArgumentOutOfRangeException(paramName, $"the range [{startIndex}, {startIndex} + {length}) is not within [0, {totalLength})"));
        }
    }
}
