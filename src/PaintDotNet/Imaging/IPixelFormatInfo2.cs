/*
 * Extends pixel format info with the format's numeric representation and whether the format
 * supports transparency.
 */
using PaintDotNet.Interop;

namespace PaintDotNet.Imaging
{
    [NativeInterface<TerraFX.Interop.Windows.IWICPixelFormatInfo2>]
    public interface IPixelFormatInfo2
        : IPixelFormatInfo
    {
        PixelFormatNumericRepresentation NumericRepresentation { get; }

        bool SupportsTransparency { get; }
    }
}
