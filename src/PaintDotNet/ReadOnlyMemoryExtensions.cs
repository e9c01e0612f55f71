/*
 * Lets a ReadOnlyMemory be read lazily as an IEnumerable, one element per step.
 */
using System;
using System.Collections.Generic;

namespace PaintDotNet
{
    internal static class ReadOnlyMemoryExtensions
    {
        public static IEnumerable<T> AsEnumerable<T>(this ReadOnlyMemory<T> memory)
        {
            int i = 0;
            int length = memory.Length;

            while (i < length)
            {
                // Span is re-read on every step because a span cannot be held across a yield.
                yield return memory.Span[i];
                ++i;
            }
        }
    }
}
