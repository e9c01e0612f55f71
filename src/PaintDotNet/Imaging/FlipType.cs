/*
 * Flip direction: horizontal or vertical.
 */
namespace PaintDotNet.Imaging;

internal enum FlipType
{
    Horizontal,
    Vertical
}
