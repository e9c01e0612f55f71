using PaintDotNet.Interop;
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1
{
    /// <summary>
    /// Represents a transform node that expands or contracts the bounds of an image.
    /// </summary>
    [NativeInterfaceID("90f732e2-5092-4606-a819-8651970baccd")]
    public interface IBoundsAdjustmentTransform
        : ITransformNode
    {
        /// <summary>
        /// Setting this replaces the output rectangle reported to downstream nodes, in pixels.
        /// </summary>
        RectInt32 OutputBounds { get; set; }
    }
}
