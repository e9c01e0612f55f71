/*
 * Selection drawing: normal, fixed aspect ratio, or fixed size.
 */
namespace PaintDotNet;

internal enum SelectionDrawMode
{
    Normal,
    FixedRatio,
    FixedSize
}
