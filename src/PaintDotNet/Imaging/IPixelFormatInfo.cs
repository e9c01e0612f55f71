/*
 * Native description of a pixel format: bit depth, channel count, per-channel byte masks, color
 * context and format identity; callers are steered to the second-level interface where available.
 */
using System.Collections.Generic;
using PaintDotNet.Interop;

namespace PaintDotNet.Imaging;

[NativeInterfaceID("e8eda601-3d48-431a-ab44-69059be88bbe")]
[PreferDerivedInterface(typeof(IPixelFormatInfo2))]
public interface IPixelFormatInfo
    : IImagingComponentInfo
{
    int BitsPerPixel { get; }
    int ChannelCount { get; }
    IReadOnlyList<IReadOnlyList<byte>> ChannelMasks { get; }
    IColorContext ColorContext { get; }
    PixelFormat PixelFormat { get; }
}
