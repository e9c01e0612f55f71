/*
 * Base for animated values of ordered scalar types, deciding equality by comparison rather than by
 * Equals.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace PaintDotNet.Animation
{
    internal abstract class AnimatedScalar<T>
        : AnimatedValue<T>
        where T 
        : struct, IComparable<T>
    {
        /// <summary>
        /// One default comparer per closed type T, shared by all instances of that type.
        /// </summary>
        private static readonly Comparer<T> comparer = Comparer<T>.Default;

        internal AnimatedScalar(AnimatedValue.VariableChangedEvent variableChangedEvent, double initialRawValue, object? tag)
            : base(variableChangedEvent, initialRawValue, tag)
        {
        }

        protected override bool AreValuesEqual(T x, T y)
        {
            return comparer.Compare(x, y) == 0;
        }
    }
}
