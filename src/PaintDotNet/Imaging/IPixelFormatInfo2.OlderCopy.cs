/*
 * Adds numeric representation and transparency support to pixel format info.
 */
using PaintDotNet.Interop;

namespace PaintDotNet.Imaging;

[NativeInterfaceID("a9db33a2-af5f-43c7-b679-74f5984b5aa4")]
public interface IPixelFormatInfo2
    : IPixelFormatInfo
{
    PixelFormatNumericRepresentation NumericRepresentation { get; }
    bool SupportsTransparency { get; }
}
