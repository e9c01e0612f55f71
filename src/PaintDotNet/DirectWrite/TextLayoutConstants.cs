/*
 * Width and height bounds named as defaults for a text layout, 65535 each.
 */
namespace PaintDotNet.DirectWrite;

public static class TextLayoutConstants
{
    public const int DefaultMaxWidth = 65535;
    public const int DefaultMaxHeight = 65535;
}
