using System;
using System.Numerics;

namespace PaintDotNet
{
    internal static class SpanMaxExtensions
    {
        /// <summary>
        /// The largest value of the span (as Enumerable.Max gives for a sequence); the span must not
        /// be empty.
        /// </summary>
        public static T Max<T>(this Span<T> span)
            where T : INumber<T>
        {
            if (span.IsEmpty)
            {
                throw new InvalidOperationException("The span is empty");
            }

            T max = span[0];
            for (int i = 1; i < span.Length; ++i)
            {
                max = T.Max(max, span[i]);
            }

            return max;
        }
    }
}
