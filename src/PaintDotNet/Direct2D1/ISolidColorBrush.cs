using PaintDotNet.Imaging;
using PaintDotNet.Interop;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.Direct2D1;

/// <summary>
/// Managed representation of <see cref="ID2D1SolidColorBrush"/>.
/// </summary>
[NativeInterface<ID2D1SolidColorBrush>]
public interface ISolidColorBrush
    : IDeviceBrush
{
    /// <summary>
    /// Settable, so one brush can be recolored between draws without creating a new brush.
    /// </summary>
    ColorRgba128Float Color { get; set; }
}
