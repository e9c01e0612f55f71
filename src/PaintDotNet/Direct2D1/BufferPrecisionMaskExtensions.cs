/*
 * Expands a BufferPrecisionMask into the separate BufferPrecision values whose flags it has,
 * lazily through an iterator.
 */
using System.Collections.Generic;

namespace PaintDotNet.Direct2D1
{
    internal static class BufferPrecisionMaskExtensions
    {
        /// <summary>
        /// The order of the checks fixes the order of results: UInt8Normalized,
        /// UInt8NormalizedSrgb, UInt16Normalized, Float16, then Float32. Bits of the mask outside
        /// these five flags are never looked at.
        /// </summary>
        public static IEnumerable<BufferPrecision> EnumerateBufferPrecisions(this BufferPrecisionMask mask)
        {
            if (mask.HasFlag(BufferPrecisionMask.UInt8Normalized))
            {
                yield return BufferPrecision.UInt8Normalized;
            }

            if (mask.HasFlag(BufferPrecisionMask.UInt8NormalizedSrgb))
            {
                yield return BufferPrecision.UInt8NormalizedSrgb;
            }

            if (mask.HasFlag(BufferPrecisionMask.UInt16Normalized))
            {
                yield return BufferPrecision.UInt16Normalized;
            }

            if (mask.HasFlag(BufferPrecisionMask.Float16))
            {
                yield return BufferPrecision.Float16;
            }

            if (mask.HasFlag(BufferPrecisionMask.Float32))
            {
                yield return BufferPrecision.Float32;
            }
        }
    }
}
