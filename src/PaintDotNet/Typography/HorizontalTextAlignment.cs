/*
 * Enumerates the three horizontal text alignments: left, center and right.
 */
namespace PaintDotNet.Typography
{
    public enum HorizontalTextAlignment
    {
        Left,
        Center,
        Right
    }
}
