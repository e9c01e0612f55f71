/*
 * Adds the stroke transform type, which decides how the world transform affects stroke width.
 */
using PaintDotNet.Interop;

namespace PaintDotNet.Direct2D1
{
    [NativeInterfaceID("10a72a66-e91c-43f4-993f-ddf4b82b0b4a")]
    public interface IStrokeStyle1
        : IStrokeStyle
    {
        StrokeTransformType TransformType { get; }
    }
}
