/*
 * Image brush whose image, source rectangle, per-axis extend modes and interpolation mode can all
 * be changed after creation.
 */
using PaintDotNet.Interop;
using PaintDotNet.Rendering;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.Direct2D1;

/// <summary>
/// Managed representation of <see cref="ID2D1ImageBrush"/>.
/// </summary>
[NativeInterface<ID2D1ImageBrush>]
public interface IImageBrush
    : IDeviceBrush
{
    ExtendMode ExtendModeX { get; set; }

    ExtendMode ExtendModeY { get; set; }

    InterpolationMode InterpolationMode { get; set; }

    RectFloat SourceRectangle { get; set; }

    IDeviceImage GetImage();

    void SetImage(IDeviceImage image);
}
