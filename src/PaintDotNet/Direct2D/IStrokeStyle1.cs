using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;

namespace PaintDotNet.Direct2D
{
    /// <summary>
    /// Describes the caps, miter limit, line join, dash information for an ID2D1Geometry when it is stroked.
    /// </summary>
    [NativeInterfaceID("10a72a66-e91c-43f4-993f-ddf4b82b0b4a")]
    public interface IStrokeStyle1
        : IStrokeStyle
    {
        /// <summary>
        /// Describes the resulting geometry of a stroke style when it is used to widen a path. Introduced in
        /// Windows 8 (Direct2D 1.1).
        /// </summary>
        StrokeTransformType TransformType { get; }
    }
}
