/*
 * Maps a point given in screen coordinates into the receiver's local coordinate space.
 */
using PaintDotNet.Rendering;

namespace PaintDotNet.Input
{
    internal interface IPointerPointTransform
    {
        Point2Double TransformScreenToLocal(Point2Double screenPoint);
    }
}
