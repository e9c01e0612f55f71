/*
 * Sets a compile-time contract for named colours: each implementing type must supply every
 * property below as a static member, and generic code constrained on IPredefinedColors<TColor>
 * reads one as T.Red. Static abstract members are reached only through a type parameter or an
 * implementing type, never through an instance, and adding or renaming a property breaks every
 * implementer until it supplies the new one.
 */
namespace PaintDotNet.Imaging;

/// <summary>
/// The named colours (the CSS/X11 set that System.Drawing also names), each as a
/// <typeparamref name="TColor"/>: a static class of them per colour space (sRGB, linear, managed)
/// lets generic code read a named colour through a constrained type parameter.
/// </summary>
internal interface IPredefinedColors<TColor>
{
    /// <summary>
    /// The members are in alphabetical order, which has no effect on implementers, so a new name
    /// can go in its alphabetical place.
    /// </summary>
    static abstract TColor AliceBlue { get; }

    static abstract TColor AntiqueWhite { get; }

    /// <summary>
    /// In the CSS set, and in System.Drawing, Aqua and Cyan share one value (full green and full
    /// blue, no red); Cyan repeats it under its X11 name.
    /// </summary>
    static abstract TColor Aqua { get; }

    static abstract TColor Aquamarine { get; }

    static abstract TColor Azure { get; }

    static abstract TColor Beige { get; }

    static abstract TColor Bisque { get; }

    /// <summary>
    /// Black is 0 on every channel in the CSS set, below DimGray, the darkest of the neutral greys
    /// named here.
    /// </summary>
    static abstract TColor Black { get; }

    static abstract TColor BlanchedAlmond { get; }

    static abstract TColor Blue { get; }

    static abstract TColor BlueViolet { get; }

    static abstract TColor Brown { get; }

    static abstract TColor BurlyWood { get; }

    static abstract TColor CadetBlue { get; }

    static abstract TColor Chartreuse { get; }

    static abstract TColor Chocolate { get; }

    static abstract TColor Coral { get; }

    static abstract TColor CornflowerBlue { get; }

    static abstract TColor Cornsilk { get; }

    static abstract TColor Crimson { get; }

    /// <summary>
    /// Same value as Aqua in the CSS set.
    /// </summary>
    static abstract TColor Cyan { get; }

    static abstract TColor DarkBlue { get; }

    static abstract TColor DarkCyan { get; }

    static abstract TColor DarkGoldenrod { get; }

    /// <summary>
    /// In the CSS set DarkGray is 169 per channel and Gray is 128, so DarkGray is the lighter of
    /// the two; don't order greys by their names.
    /// </summary>
    static abstract TColor DarkGray { get; }

    static abstract TColor DarkGreen { get; }

    static abstract TColor DarkKhaki { get; }

    static abstract TColor DarkMagenta { get; }

    static abstract TColor DarkOliveGreen { get; }

    static abstract TColor DarkOrange { get; }

    static abstract TColor DarkOrchid { get; }

    static abstract TColor DarkRed { get; }

    static abstract TColor DarkSalmon { get; }

    static abstract TColor DarkSeaGreen { get; }

    static abstract TColor DarkSlateBlue { get; }

    static abstract TColor DarkSlateGray { get; }

    static abstract TColor DarkTurquoise { get; }

    static abstract TColor DarkViolet { get; }

    static abstract TColor DeepPink { get; }

    static abstract TColor DeepSkyBlue { get; }

    /// <summary>
    /// In the CSS set DimGray is 105 per channel, the darkest of the neutral greys named here apart
    /// from Black.
    /// </summary>
    static abstract TColor DimGray { get; }

    static abstract TColor DodgerBlue { get; }

    static abstract TColor Firebrick { get; }

    static abstract TColor FloralWhite { get; }

    static abstract TColor ForestGreen { get; }

    /// <summary>
    /// In the CSS set Fuchsia and Magenta share one value (full red and full blue, no green).
    /// </summary>
    static abstract TColor Fuchsia { get; }

    static abstract TColor Gainsboro { get; }

    static abstract TColor GhostWhite { get; }

    static abstract TColor Gold { get; }

    static abstract TColor Goldenrod { get; }

    /// <summary>
    /// Gray is 128 per channel in the CSS set, lighter than DimGray (105) and darker than DarkGray
    /// (169).
    /// </summary>
    static abstract TColor Gray { get; }

    /// <summary>
    /// In the CSS set Green is only half-bright green (0, 128, 0); the full-intensity green is
    /// Lime.
    /// </summary>
    static abstract TColor Green { get; }

    static abstract TColor GreenYellow { get; }

    static abstract TColor Honeydew { get; }

    static abstract TColor HotPink { get; }

    static abstract TColor IndianRed { get; }

    static abstract TColor Indigo { get; }

    static abstract TColor Ivory { get; }

    static abstract TColor Khaki { get; }

    static abstract TColor Lavender { get; }

    static abstract TColor LavenderBlush { get; }

    static abstract TColor LawnGreen { get; }

    static abstract TColor LemonChiffon { get; }

    static abstract TColor LightBlue { get; }

    static abstract TColor LightCoral { get; }

    static abstract TColor LightCyan { get; }

    static abstract TColor LightGoldenrodYellow { get; }

    static abstract TColor LightGray { get; }

    static abstract TColor LightGreen { get; }

    static abstract TColor LightPink { get; }

    static abstract TColor LightSalmon { get; }

    static abstract TColor LightSeaGreen { get; }

    static abstract TColor LightSkyBlue { get; }

    static abstract TColor LightSlateGray { get; }

    static abstract TColor LightSteelBlue { get; }

    static abstract TColor LightYellow { get; }

    /// <summary>
    /// Lime is full green (0, 255, 0) in the CSS set, unlike Green.
    /// </summary>
    static abstract TColor Lime { get; }

    static abstract TColor LimeGreen { get; }

    static abstract TColor Linen { get; }

    /// <summary>
    /// Same value as Fuchsia in the CSS set.
    /// </summary>
    static abstract TColor Magenta { get; }

    /// <summary>
    /// In the CSS set and in System.Drawing, Maroon is 128, 0, 0 and Purple is 128, 0, 128; the X11
    /// colours with those names differ.
    /// </summary>
    static abstract TColor Maroon { get; }

    static abstract TColor MediumAquamarine { get; }

    static abstract TColor MediumBlue { get; }

    static abstract TColor MediumOrchid { get; }

    static abstract TColor MediumPurple { get; }

    static abstract TColor MediumSeaGreen { get; }

    static abstract TColor MediumSlateBlue { get; }

    static abstract TColor MediumSpringGreen { get; }

    static abstract TColor MediumTurquoise { get; }

    static abstract TColor MediumVioletRed { get; }

    static abstract TColor MidnightBlue { get; }

    static abstract TColor MintCream { get; }

    static abstract TColor MistyRose { get; }

    static abstract TColor Moccasin { get; }

    static abstract TColor NavajoWhite { get; }

    static abstract TColor Navy { get; }

    static abstract TColor OldLace { get; }

    static abstract TColor Olive { get; }

    static abstract TColor OliveDrab { get; }

    static abstract TColor Orange { get; }

    static abstract TColor OrangeRed { get; }

    static abstract TColor Orchid { get; }

    static abstract TColor PaleGoldenrod { get; }

    static abstract TColor PaleGreen { get; }

    static abstract TColor PaleTurquoise { get; }

    static abstract TColor PaleVioletRed { get; }

    static abstract TColor PapayaWhip { get; }

    static abstract TColor PeachPuff { get; }

    static abstract TColor Peru { get; }

    static abstract TColor Pink { get; }

    static abstract TColor Plum { get; }

    static abstract TColor PowderBlue { get; }

    static abstract TColor Purple { get; }

    static abstract TColor Red { get; }

    static abstract TColor RosyBrown { get; }

    static abstract TColor RoyalBlue { get; }

    static abstract TColor SaddleBrown { get; }

    static abstract TColor Salmon { get; }

    static abstract TColor SandyBrown { get; }

    static abstract TColor SeaGreen { get; }

    static abstract TColor SeaShell { get; }

    static abstract TColor Sienna { get; }

    /// <summary>
    /// Silver is 192 per channel in the CSS set, between DarkGray (169) and LightGray (211).
    /// </summary>
    static abstract TColor Silver { get; }

    static abstract TColor SkyBlue { get; }

    static abstract TColor SlateBlue { get; }

    static abstract TColor SlateGray { get; }

    static abstract TColor Snow { get; }

    static abstract TColor SpringGreen { get; }

    static abstract TColor SteelBlue { get; }

    static abstract TColor Tan { get; }

    static abstract TColor Teal { get; }

    static abstract TColor Thistle { get; }

    static abstract TColor Tomato { get; }

    static abstract TColor Turquoise { get; }

    static abstract TColor Violet { get; }

    static abstract TColor Wheat { get; }

    static abstract TColor White { get; }

    static abstract TColor WhiteSmoke { get; }

    static abstract TColor Yellow { get; }

    static abstract TColor YellowGreen { get; }
}
