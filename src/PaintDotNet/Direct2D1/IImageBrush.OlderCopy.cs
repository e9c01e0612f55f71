/*
 * Describes a brush that paints with a device image. Extend modes are set separately for each
 * axis, and it also holds an interpolation mode and a source rectangle that picks which part of
 * the image is used.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.Interop;
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1
{
    [NativeInterfaceID("fe9e984d-3f95-407c-b5db-cb94d4e8f87c")]
    public interface IImageBrush
        : IBrush
    {
        ExtendMode ExtendModeX { get; set; }
        ExtendMode ExtendModeY { get; set; }
        InterpolationMode InterpolationMode { get; set; }
        RectFloat SourceRectangle { get; set; }
        void SetImage(IDeviceImage image);
        IDeviceImage GetImage();
    }
}
