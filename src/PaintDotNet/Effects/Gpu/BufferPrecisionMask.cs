/*
 * Turns a set of Direct2D buffer precisions, packed as bit flags, back into the separate
 * BufferPrecision values it holds, so several precisions can travel as one value.
 */
using PaintDotNet.Direct2D1;
using System;
using System.Collections.Generic;

namespace PaintDotNet.Effects.Gpu
{
    [Flags]
    internal enum BufferPrecisionMask
    {
        None = 0,
        /// <summary>
        /// Each member is its own bit, starting at 2, so members can be ORed together; no member
        /// uses the value 1.
        /// </summary>
        UNorm8bpc = 2,
        UNorm8bpcSrgb = 4,
        UNorm16bpc = 8,
        Float16bpc = 16,
        Float32bpc = 32
    }

    internal static class BufferPrecisionMaskExtensions
    {
        /// <summary>
        /// Tests the flags from the lowest bit upward and yields each match in that order; for
        /// example, mask 18 (2|16) yields UNorm8bpc and then Float16bpc, None yields nothing, and
        /// bits with no member are ignored.
        /// </summary>
        public static IEnumerable<BufferPrecision> EnumerateBufferPrecisions(this BufferPrecisionMask mask)
        {
            if (mask.HasFlag(BufferPrecisionMask.UNorm8bpc))
            {
                yield return BufferPrecision.UNorm8bpc;
            }

            if (mask.HasFlag(BufferPrecisionMask.UNorm8bpcSrgb))
            {
                yield return BufferPrecision.UNorm8bpcSrgb;
            }

            if (mask.HasFlag(BufferPrecisionMask.UNorm16bpc))
            {
                yield return BufferPrecision.UNorm16bpc;
            }

            if (mask.HasFlag(BufferPrecisionMask.Float16bpc))
            {
                yield return BufferPrecision.Float16bpc;
            }

            if (mask.HasFlag(BufferPrecisionMask.Float32bpc))
            {
                yield return BufferPrecision.Float32bpc;
            }
        }
    }
}
