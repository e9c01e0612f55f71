/*
 * Extension methods that feed each element of a sequence, array, array slice or span into a
 * HashCode, in index or enumeration order.
 */
using System;
using System.Collections.Generic;

namespace PaintDotNet
{
    internal static class HashCodeExtensions
    {
        /// <summary>
        /// The ref receiver lets Add change the caller's HashCode struct rather than a copy.
        /// </summary>
        public static void AddRange<T>(this ref HashCode hashCode, IEnumerable<T> items)
        {
            foreach (T item in items)
            {
                hashCode.Add(item);
            }
        }

        public static void AddRange<T>(this ref HashCode hashCode, T[] items)
        {
            foreach (T item in items)
            {
                hashCode.Add(item);
            }
        }

        /// <summary>
        /// Adds items[startIndex] through items[startIndex + length - 1], e.g. (items, 2, 3) adds
        /// items[2], items[3] and items[4]; a slice past the array's end throws from the array
        /// indexer.
        /// </summary>
        public static void AddRange<T>(this ref HashCode hashCode, T[] items, int startIndex, int length)
        {
            for (int i = startIndex; i < startIndex + length; ++i)
            {
                hashCode.Add(items[i]);
            }
        }

        public static void AddRange<T>(this ref HashCode hashCode, Span<T> span)
        {
            for (int i = 0; i < span.Length; ++i)
            {
                hashCode.Add(span[i]);
            }
        }

        public static void AddRange<T>(this ref HashCode hashCode, ReadOnlySpan<T> span)
        {
            for (int i = 0; i < span.Length; ++i)
            {
                hashCode.Add(span[i]);
            }
        }
    }
}
