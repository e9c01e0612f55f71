using PaintDotNet.Imaging;

namespace PaintDotNet;

/// <summary>
/// The pixel description of <see cref="ColorBgra"/>: the same 32-bit B, G, R, A layout as
/// <see cref="ColorBgra32"/>, so surfaces and renderers of either type describe their pixels alike.
/// </summary>
public partial struct ColorBgra
    : INaturalPixelInfo
{
    readonly int IPixelInfo.BitsPerPixel { get => 32; }
    readonly int INaturalPixelInfo.BytesPerPixel { get => 4; }
    readonly int IPixelInfo.ChannelCount { get => 4; }
    readonly PixelFormat IPixelInfo.PixelFormat { get => PixelFormats.Bgra32; }
    readonly PixelFormatNumericRepresentation IPixelInfo.NumericRepresentation { get => PixelFormatNumericRepresentation.UnsignedInteger; }
    readonly bool IPixelInfo.SupportsTransparency { get => true; }
    readonly void IInternalImpl.InternalImplementationOnly() { }
}
