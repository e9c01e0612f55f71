/*
 * Flag set of DXGI formats backed by a long, so there is room for up to 64 format bits; each
 * format owns one bit, so Bgra8Unorm | Rgba16Float = 0x24.
 */
using System;

namespace PaintDotNet.Direct2D1
{
    [Flags]
    internal enum DxgiFormatMask
        : long
    {
        None = 0x00000000,
        A8_UNorm = 0x00000002,
        B8G8R8A8_UNorm = 0x00000004,
        R8G8B8A8_UNorm = 0x00000008,
        R16G16B16A16_UNorm = 0x00000010,
        R16G16B16A16_Float = 0x00000020,
        R32G32B32A32_Float = 0x00000040,
        /// <summary>
        /// These are alternate spellings, and each alias carries the same bit as its underscored
        /// name, so listing both in a mask changes nothing.
        /// </summary>
        Bgra8Unorm = B8G8R8A8_UNorm,
        Rgba8Unorm = R8G8B8A8_UNorm,
        Rgba16Unorm = R16G16B16A16_UNorm,
        Rgba16Float = R16G16B16A16_Float,
        Rgba32Float = R32G32B32A32_Float,
        B8G8R8A8UNorm = B8G8R8A8_UNorm,
        R8G8B8A8UNorm = R8G8B8A8_UNorm,
        R16G16B16A16UNorm = R16G16B16A16_UNorm,
        R32G32B32A32Float = R32G32B32A32_Float,
    }
}
