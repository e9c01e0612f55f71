/*
 * Expands a DXGI format mask into the DXGI formats whose flags are set, lazily and in a fixed
 * order: A8, BGRA8, RGBA8, 16-bit unorm RGBA, 16-bit float RGBA, 32-bit float RGBA.
 */
using PaintDotNet.Dxgi;
using System.Collections.Generic;

namespace PaintDotNet.Direct2D1
{
    internal static class DxgiFormatMaskExtensions
    {
        public static IEnumerable<DxgiFormat> EnumerateDxgiFormats(this DxgiFormatMask mask)
        {
            // Each check is independent, so one mask can yield several formats; mask bits without
            // a case here are ignored, and the checks run again on every enumeration.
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
