/*
 * Packs a set of DXGI formats into bit flags and turns a set back into the separate DxgiFormat
 * values it holds, which lets a single value list several formats.
 */
using PaintDotNet.Dxgi;
using System;
using System.Collections.Generic;

namespace PaintDotNet.Effects.Gpu
{
    /// <summary>
    /// Stored as a long, though the members shown only reach bit value 64; each member is one bit,
    /// and the value 1 is unused.
    /// </summary>
    [Flags]
    internal enum DxgiFormatMask
        : long
    {
        None = 0,
        A8_UNorm = 2,
        B8G8R8A8_UNorm = 4,
        R8G8B8A8_UNorm = 8,
        R16G16B16A16_UNorm = 16,
        R16G16B16A16_Float = 32,
        R32G32B32A32_Float = 64
    }

    internal static class DxgiFormatMaskExtensions
    {
        /// <summary>
        /// Tests the flags from the lowest bit upward and yields the matching formats in that
        /// order; for example, mask 68 (4|64) yields B8G8R8A8_UNorm and then R32G32B32A32_Float,
        /// None yields nothing, and bits with no member are skipped.
        /// </summary>
        public static IEnumerable<DxgiFormat> EnumerateDxgiFormats(this DxgiFormatMask mask)
        {
            if (mask.HasFlag(DxgiFormatMask.A8_UNorm))
            {
                yield return DxgiFormat.A8_UNorm;
            }

            if (mask.HasFlag(DxgiFormatMask.B8G8R8A8_UNorm))
            {
                yield return DxgiFormat.B8G8R8A8_UNorm;
            }

            if (mask.HasFlag(DxgiFormatMask.R8G8B8A8_UNorm))
            {
                yield return DxgiFormat.R8G8B8A8_UNorm;
            }

            if (mask.HasFlag(DxgiFormatMask.R16G16B16A16_UNorm))
            {
                yield return DxgiFormat.R16G16B16A16_UNorm;
            }

            if (mask.HasFlag(DxgiFormatMask.R16G16B16A16_Float))
            {
                yield return DxgiFormat.R16G16B16A16_Float;
            }

            if (mask.HasFlag(DxgiFormatMask.R32G32B32A32_Float))
            {
                yield return DxgiFormat.R32G32B32A32_Float;
            }
        }
    }
}
