/*
 * How a shape can be transformed: not at all, by its endpoints only, or fully.
 */
namespace PaintDotNet.Shapes;

internal enum ShapeTransformOption
{
    None,
    MoveStartAndEndPoints,
    FullTransform
}
