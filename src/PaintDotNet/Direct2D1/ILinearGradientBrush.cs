/*
 * Gradient brush whose colors run along the line from StartPoint to EndPoint; both ends stay
 * settable after creation.
 */
using PaintDotNet.Interop;
using PaintDotNet.Rendering;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.Direct2D1;

/// <summary>
/// Managed representation of <see cref="ID2D1LinearGradientBrush"/>.
/// </summary>
[NativeInterface<ID2D1LinearGradientBrush>]
public interface ILinearGradientBrush
    : IGradientBrush
{
    Point2Float StartPoint { get; set; }

    Point2Float EndPoint { get; set; }
}
