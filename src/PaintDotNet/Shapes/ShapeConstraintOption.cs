/*
 * Constraint while drawing a shape: none, aspect ratio, or 15-degree angle steps.
 */
namespace PaintDotNet.Shapes;

internal enum ShapeConstraintOption
{
    None,
    AxisAlignedAspectRatio,
    HypotenuseMultipleOf15Degrees,
}
