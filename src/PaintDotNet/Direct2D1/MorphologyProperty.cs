/*
 * Property keys Mode, Width and Height, numbered 0 to 2 by declaration order.
 */
namespace PaintDotNet.Direct2D1;

public enum MorphologyProperty
{
    Mode,
    Width,
    Height,
}
