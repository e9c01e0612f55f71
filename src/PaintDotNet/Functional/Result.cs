/*
 * The typed layer of the result hierarchy: it adds the value side on top of Result and reports T
 * as its value type.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace PaintDotNet.Functional
{
    [Serializable]
    public abstract class Result<T>
        : Result
    {
        public bool IsValue => !IsError;
        public abstract T Value { get; }

        public sealed override Type ValueType => typeof(T);

        /// <summary>
        /// Calls Observe before reading anything. It then returns Value when the result is not an
        /// error, and default(T) otherwise: null for reference types, zero for numbers.
        /// </summary>
        public T GetValueOrDefault()
        {
            Observe();

            if (!IsError)
            {
                return Value;
            }

            return default!;
        }

        /// <summary>
        /// Because the constructor is private protected, only classes in this assembly can derive
        /// from it.
        /// </summary>
        private protected Result()
        {
        }
    }
}
