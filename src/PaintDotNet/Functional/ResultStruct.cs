/*
 * A struct that holds either a value or a Result<T>. The result field decides which case applies:
 * null means the struct carries a value, and non-null means it carries an error. Value and Error
 * each throw InvalidOperationException when read in the wrong case. The nullability attributes let
 * the compiler know Result is non-null whenever IsError is true.
 */
using PaintDotNet.Functional;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Functional
{
    internal struct ResultStruct<T>
    {
        private T value;
        /// <summary>
        /// Null marks the value case. When this field is set, the value field is ignored by every
        /// getter.
        /// </summary>
        private Result<T> result;

        /// <summary>
        /// Tells nullable analysis that Result is non-null when IsValue returns false, so callers
        /// can use it without a null check.
        /// </summary>
        [MemberNotNullWhen(false, nameof(Result))]
        public bool IsValue {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                return result is null;
            }
        }

        [MemberNotNullWhen(true, nameof(Result))]
        public bool IsError {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                return result is not null;
            }
        }

        public T Value {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                // In the error case this throws InvalidOperationException and passes the stored
                // error along with it, instead of returning the meaningless value field.
                if (IsError)
                {
                    ExceptionUtil.ThrowInvalidOperationException("This ResultStruct is an error", result.Error);
                }

                return value;
            }
        }

        public Exception Error {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                if (IsValue)
                {
                    ExceptionUtil.ThrowInvalidOperationException("This ResultStruct is a value");
                }

                return result.Error;
            }
        }

        public Result<T> Result {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => result;
        }

        /// <summary>
        /// Both fields are stored as given. If result is non-null, the struct counts as an error no
        /// matter what value holds.
        /// </summary>
        internal ResultStruct(T value, Result<T> result)
        {
            this.value = value;
            this.result = result;
        }
    }
}
