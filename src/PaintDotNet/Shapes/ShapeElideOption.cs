/*
 * When a degenerate shape is dropped: never, when both width and height are zero, or when either
 * is.
 */
namespace PaintDotNet.Shapes;

internal enum ShapeElideOption
{
    Never,
    ZeroWidthAndZeroHeight,
    ZeroWidthOrZeroHeight,
}
