/*
 * Text alignment: left, center, or right.
 */
namespace PaintDotNet;

internal enum TextAlignment
{
    Left,
    Center,
    Right
}
