/*
 * Declares a transform node that shifts its input by an Offset in whole pixels.
 */
using PaintDotNet.Interop;
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1
{
    [NativeInterfaceID("3fe6adea-7643-4f53-bd14-a0ce63f24042")]
    public interface IOffsetTransform
        : ITransformNode
    {
        Point2Int32 Offset { get; set; }
    }
}
