/*
 * Adds a static Transparent color, typed as the alpha-carrying color, to the predefined colors.
 */
namespace PaintDotNet.Imaging;

internal interface IPredefinedColorsA<TColor, TColorA> : IPredefinedColors<TColor>
{
    static abstract TColorA Transparent { get; }
}
