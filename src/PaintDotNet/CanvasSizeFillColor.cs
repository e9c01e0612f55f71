/*
 * Colour choices for filling an enlarged canvas area.
 */
namespace PaintDotNet;

internal enum CanvasSizeFillColor
{
    Transparent,
    PrimaryColor,
    SecondaryColor,
    White,
    Black,
}
