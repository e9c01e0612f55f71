/*
 * SVG paint attribute holding a settable paint type, color and ID; Clone returns a typed copy.
 */
using PaintDotNet.Imaging;
using PaintDotNet.Interop;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.Direct2D1;

/// <summary>
/// Managed representation of <see cref="ID2D1SvgPaint"/>.
/// </summary>
[NativeInterface<ID2D1SvgPaint>]
public interface ISvgPaint
    : ISvgAttribute
{
    SvgPaintType PaintType { get; set; }

    ColorRgba128Float Color { get; set; }

    string ID { get; set; }

    new ISvgPaint Clone();
}
