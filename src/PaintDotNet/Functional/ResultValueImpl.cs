/*
 * A sealed success result that holds one value of type T and returns it from Value.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Functional
{
    [Serializable]
    internal sealed class ResultValueImpl<T> : ResultValue<T>
    {
        /// <summary>
        /// A shared instance holding default(T), so callers can avoid creating a new object for the
        /// default value.
        /// </summary>
        public static ResultValue<T> Default { get; } = new ResultValueImpl<T>(default!);

        private T value;

        public override T Value => value;

        /// <summary>
        /// Does nothing, so GetValueOrDefault can call it before reading the value at no cost.
        /// </summary>
        public override void Observe()
        {
        }

        internal ResultValueImpl(T value)
        {
            this.value = value;
        }
    }
}
