/*
 * Supplies named sRGB colors as static properties. Each opaque color is built on every access by
 * calling ColorBgr24.FromBgr with its channels in blue, green, red order, and the result is
 * returned as SrgbColor. For example, Red passes (0, 0, 255) and Blue passes (255, 0, 0), so a
 * maintainer adding a color must write the red value last, not first. Some names share identical
 * values: Aqua and Cyan both pass (255, 255, 0), and Fuchsia and Magenta both pass (255, 0, 255).
 * Transparent alone is typed SrgbColorA and returns that type's default value instead of calling
 * FromBgr. The class fulfils IPredefinedColorsA<SrgbColor, SrgbColorA> with static members only,
 * since it declares no instance members.
 */
using System.Runtime.CompilerServices;

namespace PaintDotNet.Imaging;

/// <summary>
/// Provides a set of predefined colors as implied by <see cref="KnownColor"/>.
/// </summary>
/// <seealso cref="KnownColor"/>
public sealed class SrgbColors
    : IPredefinedColorsA<SrgbColor, SrgbColorA>
{
    /// <summary>
    /// The private constructor keeps code outside this class from creating instances. Because every
    /// color is a static property, callers read the colors through the type name, and an instance
    /// would carry no state.
    /// </summary>
    private SrgbColors()
    {
    }

    /// <inheritdoc cref="KnownColor.AliceBlue"/>
    public static SrgbColor AliceBlue => ColorBgr24.FromBgr(255, 248, 240);

    /// <inheritdoc cref="KnownColor.AntiqueWhite"/>
    public static SrgbColor AntiqueWhite => ColorBgr24.FromBgr(215, 235, 250);

    /// <inheritdoc cref="KnownColor.Aqua"/>
    public static SrgbColor Aqua => ColorBgr24.FromBgr(255, 255, 0);

    /// <inheritdoc cref="KnownColor.Aquamarine"/>
    public static SrgbColor Aquamarine => ColorBgr24.FromBgr(212, 255, 127);

    /// <inheritdoc cref="KnownColor.Azure"/>
    public static SrgbColor Azure => ColorBgr24.FromBgr(255, 255, 240);

    /// <inheritdoc cref="KnownColor.Beige"/>
    public static SrgbColor Beige => ColorBgr24.FromBgr(220, 245, 245);

    /// <inheritdoc cref="KnownColor.Bisque"/>
    public static SrgbColor Bisque => ColorBgr24.FromBgr(196, 228, 255);

    /// <inheritdoc cref="KnownColor.Black"/>
    public static SrgbColor Black => ColorBgr24.FromBgr(0, 0, 0);

    /// <inheritdoc cref="KnownColor.BlanchedAlmond"/>
    public static SrgbColor BlanchedAlmond => ColorBgr24.FromBgr(205, 235, 255);

    /// <inheritdoc cref="KnownColor.Blue"/>
    public static SrgbColor Blue => ColorBgr24.FromBgr(255, 0, 0);

    /// <inheritdoc cref="KnownColor.BlueViolet"/>
    public static SrgbColor BlueViolet => ColorBgr24.FromBgr(226, 43, 138);

    /// <inheritdoc cref="KnownColor.Brown"/>
    public static SrgbColor Brown => ColorBgr24.FromBgr(42, 42, 165);

    /// <inheritdoc cref="KnownColor.BurlyWood"/>
    public static SrgbColor BurlyWood => ColorBgr24.FromBgr(135, 184, 222);

    /// <inheritdoc cref="KnownColor.CadetBlue"/>
    public static SrgbColor CadetBlue => ColorBgr24.FromBgr(160, 158, 95);

    /// <inheritdoc cref="KnownColor.Chartreuse"/>
    public static SrgbColor Chartreuse => ColorBgr24.FromBgr(0, 255, 127);

    /// <inheritdoc cref="KnownColor.Chocolate"/>
    public static SrgbColor Chocolate => ColorBgr24.FromBgr(30, 105, 210);

    /// <inheritdoc cref="KnownColor.Coral"/>
    public static SrgbColor Coral => ColorBgr24.FromBgr(80, 127, 255);

    /// <inheritdoc cref="KnownColor.CornflowerBlue"/>
    public static SrgbColor CornflowerBlue => ColorBgr24.FromBgr(237, 149, 100);

    /// <inheritdoc cref="KnownColor.Cornsilk"/>
    public static SrgbColor Cornsilk => ColorBgr24.FromBgr(220, 248, 255);

    /// <inheritdoc cref="KnownColor.Crimson"/>
    public static SrgbColor Crimson => ColorBgr24.FromBgr(60, 20, 220);

    /// <inheritdoc cref="KnownColor.Cyan"/>
    public static SrgbColor Cyan => ColorBgr24.FromBgr(255, 255, 0);

    /// <inheritdoc cref="KnownColor.DarkBlue"/>
    public static SrgbColor DarkBlue => ColorBgr24.FromBgr(139, 0, 0);

    /// <inheritdoc cref="KnownColor.DarkCyan"/>
    public static SrgbColor DarkCyan => ColorBgr24.FromBgr(139, 139, 0);

    /// <inheritdoc cref="KnownColor.DarkGoldenrod"/>
    public static SrgbColor DarkGoldenrod => ColorBgr24.FromBgr(11, 134, 184);

    /// <inheritdoc cref="KnownColor.DarkGray"/>
    public static SrgbColor DarkGray => ColorBgr24.FromBgr(169, 169, 169);

    /// <inheritdoc cref="KnownColor.DarkGreen"/>
    public static SrgbColor DarkGreen => ColorBgr24.FromBgr(0, 100, 0);

    /// <inheritdoc cref="KnownColor.DarkKhaki"/>
    public static SrgbColor DarkKhaki => ColorBgr24.FromBgr(107, 183, 189);

    /// <inheritdoc cref="KnownColor.DarkMagenta"/>
    public static SrgbColor DarkMagenta => ColorBgr24.FromBgr(139, 0, 139);

    /// <inheritdoc cref="KnownColor.DarkOliveGreen"/>
    public static SrgbColor DarkOliveGreen => ColorBgr24.FromBgr(47, 107, 85);

    /// <inheritdoc cref="KnownColor.DarkOrange"/>
    public static SrgbColor DarkOrange => ColorBgr24.FromBgr(0, 140, 255);

    /// <inheritdoc cref="KnownColor.DarkOrchid"/>
    public static SrgbColor DarkOrchid => ColorBgr24.FromBgr(204, 50, 153);

    /// <inheritdoc cref="KnownColor.DarkRed"/>
    public static SrgbColor DarkRed => ColorBgr24.FromBgr(0, 0, 139);

    /// <inheritdoc cref="KnownColor.DarkSalmon"/>
    public static SrgbColor DarkSalmon => ColorBgr24.FromBgr(122, 150, 233);

    /// <inheritdoc cref="KnownColor.DarkSeaGreen"/>
    public static SrgbColor DarkSeaGreen => ColorBgr24.FromBgr(139, 188, 143);

    /// <inheritdoc cref="KnownColor.DarkSlateBlue"/>
    public static SrgbColor DarkSlateBlue => ColorBgr24.FromBgr(139, 61, 72);

    /// <inheritdoc cref="KnownColor.DarkSlateGray"/>
    public static SrgbColor DarkSlateGray => ColorBgr24.FromBgr(79, 79, 47);

    /// <inheritdoc cref="KnownColor.DarkTurquoise"/>
    public static SrgbColor DarkTurquoise => ColorBgr24.FromBgr(209, 206, 0);

    /// <inheritdoc cref="KnownColor.DarkViolet"/>
    public static SrgbColor DarkViolet => ColorBgr24.FromBgr(211, 0, 148);

    /// <inheritdoc cref="KnownColor.DeepPink"/>
    public static SrgbColor DeepPink => ColorBgr24.FromBgr(147, 20, 255);

    /// <inheritdoc cref="KnownColor.DeepSkyBlue"/>
    public static SrgbColor DeepSkyBlue => ColorBgr24.FromBgr(255, 191, 0);

    /// <inheritdoc cref="KnownColor.DimGray"/>
    public static SrgbColor DimGray => ColorBgr24.FromBgr(105, 105, 105);

    /// <inheritdoc cref="KnownColor.DodgerBlue"/>
    public static SrgbColor DodgerBlue => ColorBgr24.FromBgr(255, 144, 30);

    /// <inheritdoc cref="KnownColor.Firebrick"/>
    public static SrgbColor Firebrick => ColorBgr24.FromBgr(34, 34, 178);

    /// <inheritdoc cref="KnownColor.FloralWhite"/>
    public static SrgbColor FloralWhite => ColorBgr24.FromBgr(240, 250, 255);

    /// <inheritdoc cref="KnownColor.ForestGreen"/>
    public static SrgbColor ForestGreen => ColorBgr24.FromBgr(34, 139, 34);

    /// <inheritdoc cref="KnownColor.Fuchsia"/>
    public static SrgbColor Fuchsia => ColorBgr24.FromBgr(255, 0, 255);

    /// <inheritdoc cref="KnownColor.Gainsboro"/>
    public static SrgbColor Gainsboro => ColorBgr24.FromBgr(220, 220, 220);

    /// <inheritdoc cref="KnownColor.GhostWhite"/>
    public static SrgbColor GhostWhite => ColorBgr24.FromBgr(255, 248, 248);

    /// <inheritdoc cref="KnownColor.Gold"/>
    public static SrgbColor Gold => ColorBgr24.FromBgr(0, 215, 255);

    /// <inheritdoc cref="KnownColor.Goldenrod"/>
    public static SrgbColor Goldenrod => ColorBgr24.FromBgr(32, 165, 218);

    /// <inheritdoc cref="KnownColor.Gray"/>
    public static SrgbColor Gray => ColorBgr24.FromBgr(128, 128, 128);

    /// <inheritdoc cref="KnownColor.Green"/>
    public static SrgbColor Green => ColorBgr24.FromBgr(0, 128, 0);

    /// <inheritdoc cref="KnownColor.GreenYellow"/>
    public static SrgbColor GreenYellow => ColorBgr24.FromBgr(47, 255, 173);

    /// <inheritdoc cref="KnownColor.Honeydew"/>
    public static SrgbColor Honeydew => ColorBgr24.FromBgr(240, 255, 240);

    /// <inheritdoc cref="KnownColor.HotPink"/>
    public static SrgbColor HotPink => ColorBgr24.FromBgr(180, 105, 255);

    /// <inheritdoc cref="KnownColor.IndianRed"/>
    public static SrgbColor IndianRed => ColorBgr24.FromBgr(92, 92, 205);

    /// <inheritdoc cref="KnownColor.Indigo"/>
    public static SrgbColor Indigo => ColorBgr24.FromBgr(130, 0, 75);

    /// <inheritdoc cref="KnownColor.Ivory"/>
    public static SrgbColor Ivory => ColorBgr24.FromBgr(240, 255, 255);

    /// <inheritdoc cref="KnownColor.Khaki"/>
    public static SrgbColor Khaki => ColorBgr24.FromBgr(140, 230, 240);

    /// <inheritdoc cref="KnownColor.Lavender"/>
    public static SrgbColor Lavender => ColorBgr24.FromBgr(250, 230, 230);

    /// <inheritdoc cref="KnownColor.LavenderBlush"/>
    public static SrgbColor LavenderBlush => ColorBgr24.FromBgr(245, 240, 255);

    /// <inheritdoc cref="KnownColor.LawnGreen"/>
    public static SrgbColor LawnGreen => ColorBgr24.FromBgr(0, 252, 124);

    /// <inheritdoc cref="KnownColor.LemonChiffon"/>
    public static SrgbColor LemonChiffon => ColorBgr24.FromBgr(205, 250, 255);

    /// <inheritdoc cref="KnownColor.LightBlue"/>
    public static SrgbColor LightBlue => ColorBgr24.FromBgr(230, 216, 173);

    /// <inheritdoc cref="KnownColor.LightCoral"/>
    public static SrgbColor LightCoral => ColorBgr24.FromBgr(128, 128, 240);

    /// <inheritdoc cref="KnownColor.LightCyan"/>
    public static SrgbColor LightCyan => ColorBgr24.FromBgr(255, 255, 224);

    /// <inheritdoc cref="KnownColor.LightGoldenrodYellow"/>
    public static SrgbColor LightGoldenrodYellow => ColorBgr24.FromBgr(210, 250, 250);

    /// <inheritdoc cref="KnownColor.LightGreen"/>
    public static SrgbColor LightGreen => ColorBgr24.FromBgr(144, 238, 144);

    /// <inheritdoc cref="KnownColor.LightGray"/>
    public static SrgbColor LightGray => ColorBgr24.FromBgr(211, 211, 211);

    /// <inheritdoc cref="KnownColor.LightPink"/>
    public static SrgbColor LightPink => ColorBgr24.FromBgr(193, 182, 255);

    /// <inheritdoc cref="KnownColor.LightSalmon"/>
    public static SrgbColor LightSalmon => ColorBgr24.FromBgr(122, 160, 255);

    /// <inheritdoc cref="KnownColor.LightSeaGreen"/>
    public static SrgbColor LightSeaGreen => ColorBgr24.FromBgr(170, 178, 32);

    /// <inheritdoc cref="KnownColor.LightSkyBlue"/>
    public static SrgbColor LightSkyBlue => ColorBgr24.FromBgr(250, 206, 135);

    /// <inheritdoc cref="KnownColor.LightSlateGray"/>
    public static SrgbColor LightSlateGray => ColorBgr24.FromBgr(153, 136, 119);

    /// <inheritdoc cref="KnownColor.LightSteelBlue"/>
    public static SrgbColor LightSteelBlue => ColorBgr24.FromBgr(222, 196, 176);

    /// <inheritdoc cref="KnownColor.LightYellow"/>
    public static SrgbColor LightYellow => ColorBgr24.FromBgr(224, 255, 255);

    /// <inheritdoc cref="KnownColor.Lime"/>
    public static SrgbColor Lime => ColorBgr24.FromBgr(0, 255, 0);

    /// <inheritdoc cref="KnownColor.LimeGreen"/>
    public static SrgbColor LimeGreen => ColorBgr24.FromBgr(50, 205, 50);

    /// <inheritdoc cref="KnownColor.Linen"/>
    public static SrgbColor Linen => ColorBgr24.FromBgr(230, 240, 250);

    /// <inheritdoc cref="KnownColor.Magenta"/>
    public static SrgbColor Magenta => ColorBgr24.FromBgr(255, 0, 255);

    /// <inheritdoc cref="KnownColor.Maroon"/>
    public static SrgbColor Maroon => ColorBgr24.FromBgr(0, 0, 128);

    /// <inheritdoc cref="KnownColor.MediumAquamarine"/>
    public static SrgbColor MediumAquamarine => ColorBgr24.FromBgr(170, 205, 102);

    /// <inheritdoc cref="KnownColor.MediumBlue"/>
    public static SrgbColor MediumBlue => ColorBgr24.FromBgr(205, 0, 0);

    /// <inheritdoc cref="KnownColor.MediumOrchid"/>
    public static SrgbColor MediumOrchid => ColorBgr24.FromBgr(211, 85, 186);

    /// <inheritdoc cref="KnownColor.MediumPurple"/>
    public static SrgbColor MediumPurple => ColorBgr24.FromBgr(219, 112, 147);

    /// <inheritdoc cref="KnownColor.MediumSeaGreen"/>
    public static SrgbColor MediumSeaGreen => ColorBgr24.FromBgr(113, 179, 60);

    /// <inheritdoc cref="KnownColor.MediumSlateBlue"/>
    public static SrgbColor MediumSlateBlue => ColorBgr24.FromBgr(238, 104, 123);

    /// <inheritdoc cref="KnownColor.MediumSpringGreen"/>
    public static SrgbColor MediumSpringGreen => ColorBgr24.FromBgr(154, 250, 0);

    /// <inheritdoc cref="KnownColor.MediumTurquoise"/>
    public static SrgbColor MediumTurquoise => ColorBgr24.FromBgr(204, 209, 72);

    /// <inheritdoc cref="KnownColor.MediumVioletRed"/>
    public static SrgbColor MediumVioletRed => ColorBgr24.FromBgr(133, 21, 199);

    /// <inheritdoc cref="KnownColor.MidnightBlue"/>
    public static SrgbColor MidnightBlue => ColorBgr24.FromBgr(112, 25, 25);

    /// <inheritdoc cref="KnownColor.MintCream"/>
    public static SrgbColor MintCream => ColorBgr24.FromBgr(250, 255, 245);

    /// <inheritdoc cref="KnownColor.MistyRose"/>
    public static SrgbColor MistyRose => ColorBgr24.FromBgr(225, 228, 255);

    /// <inheritdoc cref="KnownColor.Moccasin"/>
    public static SrgbColor Moccasin => ColorBgr24.FromBgr(181, 228, 255);

    /// <inheritdoc cref="KnownColor.NavajoWhite"/>
    public static SrgbColor NavajoWhite => ColorBgr24.FromBgr(173, 222, 255);

    /// <inheritdoc cref="KnownColor.Navy"/>
    public static SrgbColor Navy => ColorBgr24.FromBgr(128, 0, 0);

    /// <inheritdoc cref="KnownColor.OldLace"/>
    public static SrgbColor OldLace => ColorBgr24.FromBgr(230, 245, 253);

    /// <inheritdoc cref="KnownColor.Olive"/>
    public static SrgbColor Olive => ColorBgr24.FromBgr(0, 128, 128);

    /// <inheritdoc cref="KnownColor.OliveDrab"/>
    public static SrgbColor OliveDrab => ColorBgr24.FromBgr(35, 142, 107);

    /// <inheritdoc cref="KnownColor.Orange"/>
    public static SrgbColor Orange => ColorBgr24.FromBgr(0, 165, 255);

    /// <inheritdoc cref="KnownColor.OrangeRed"/>
    public static SrgbColor OrangeRed => ColorBgr24.FromBgr(0, 69, 255);

    /// <inheritdoc cref="KnownColor.Orchid"/>
    public static SrgbColor Orchid => ColorBgr24.FromBgr(214, 112, 218);

    /// <inheritdoc cref="KnownColor.PaleGoldenrod"/>
    public static SrgbColor PaleGoldenrod => ColorBgr24.FromBgr(170, 232, 238);

    /// <inheritdoc cref="KnownColor.PaleGreen"/>
    public static SrgbColor PaleGreen => ColorBgr24.FromBgr(152, 251, 152);

    /// <inheritdoc cref="KnownColor.PaleTurquoise"/>
    public static SrgbColor PaleTurquoise => ColorBgr24.FromBgr(238, 238, 175);

    /// <inheritdoc cref="KnownColor.PaleVioletRed"/>
    public static SrgbColor PaleVioletRed => ColorBgr24.FromBgr(147, 112, 219);

    /// <inheritdoc cref="KnownColor.PapayaWhip"/>
    public static SrgbColor PapayaWhip => ColorBgr24.FromBgr(213, 239, 255);

    /// <inheritdoc cref="KnownColor.PeachPuff"/>
    public static SrgbColor PeachPuff => ColorBgr24.FromBgr(185, 218, 255);

    /// <inheritdoc cref="KnownColor.Peru"/>
    public static SrgbColor Peru => ColorBgr24.FromBgr(63, 133, 205);

    /// <inheritdoc cref="KnownColor.Pink"/>
    public static SrgbColor Pink => ColorBgr24.FromBgr(203, 192, 255);

    /// <inheritdoc cref="KnownColor.Plum"/>
    public static SrgbColor Plum => ColorBgr24.FromBgr(221, 160, 221);

    /// <inheritdoc cref="KnownColor.PowderBlue"/>
    public static SrgbColor PowderBlue => ColorBgr24.FromBgr(230, 224, 176);

    /// <inheritdoc cref="KnownColor.Purple"/>
    public static SrgbColor Purple => ColorBgr24.FromBgr(128, 0, 128);

    /// <inheritdoc cref="KnownColor.Red"/>
    public static SrgbColor Red => ColorBgr24.FromBgr(0, 0, 255);

    /// <inheritdoc cref="KnownColor.RosyBrown"/>
    public static SrgbColor RosyBrown => ColorBgr24.FromBgr(143, 143, 188);

    /// <inheritdoc cref="KnownColor.RoyalBlue"/>
    public static SrgbColor RoyalBlue => ColorBgr24.FromBgr(225, 105, 65);

    /// <inheritdoc cref="KnownColor.SaddleBrown"/>
    public static SrgbColor SaddleBrown => ColorBgr24.FromBgr(19, 69, 139);

    /// <inheritdoc cref="KnownColor.Salmon"/>
    public static SrgbColor Salmon => ColorBgr24.FromBgr(114, 128, 250);

    /// <inheritdoc cref="KnownColor.SandyBrown"/>
    public static SrgbColor SandyBrown => ColorBgr24.FromBgr(96, 164, 244);

    /// <inheritdoc cref="KnownColor.SeaGreen"/>
    public static SrgbColor SeaGreen => ColorBgr24.FromBgr(87, 139, 46);

    /// <inheritdoc cref="KnownColor.SeaShell"/>
    public static SrgbColor SeaShell => ColorBgr24.FromBgr(238, 245, 255);

    /// <inheritdoc cref="KnownColor.Sienna"/>
    public static SrgbColor Sienna => ColorBgr24.FromBgr(45, 82, 160);

    /// <inheritdoc cref="KnownColor.Silver"/>
    public static SrgbColor Silver => ColorBgr24.FromBgr(192, 192, 192);

    /// <inheritdoc cref="KnownColor.SkyBlue"/>
    public static SrgbColor SkyBlue => ColorBgr24.FromBgr(235, 206, 135);

    /// <inheritdoc cref="KnownColor.SlateBlue"/>
    public static SrgbColor SlateBlue => ColorBgr24.FromBgr(205, 90, 106);

    /// <inheritdoc cref="KnownColor.SlateGray"/>
    public static SrgbColor SlateGray => ColorBgr24.FromBgr(144, 128, 112);

    /// <inheritdoc cref="KnownColor.Snow"/>
    public static SrgbColor Snow => ColorBgr24.FromBgr(250, 250, 255);

    /// <inheritdoc cref="KnownColor.SpringGreen"/>
    public static SrgbColor SpringGreen => ColorBgr24.FromBgr(127, 255, 0);

    /// <inheritdoc cref="KnownColor.SteelBlue"/>
    public static SrgbColor SteelBlue => ColorBgr24.FromBgr(180, 130, 70);

    /// <inheritdoc cref="KnownColor.Tan"/>
    public static SrgbColor Tan => ColorBgr24.FromBgr(140, 180, 210);

    /// <inheritdoc cref="KnownColor.Teal"/>
    public static SrgbColor Teal => ColorBgr24.FromBgr(128, 128, 0);

    /// <inheritdoc cref="KnownColor.Thistle"/>
    public static SrgbColor Thistle => ColorBgr24.FromBgr(216, 191, 216);

    /// <inheritdoc cref="KnownColor.Tomato"/>
    public static SrgbColor Tomato => ColorBgr24.FromBgr(71, 99, 255);

    /// <inheritdoc cref="KnownColor.Transparent"/>
    public static SrgbColorA Transparent => default;

    /// <inheritdoc cref="KnownColor.Turquoise"/>
    public static SrgbColor Turquoise => ColorBgr24.FromBgr(208, 224, 64);

    /// <inheritdoc cref="KnownColor.Violet"/>
    public static SrgbColor Violet => ColorBgr24.FromBgr(238, 130, 238);

    /// <inheritdoc cref="KnownColor.Wheat"/>
    public static SrgbColor Wheat => ColorBgr24.FromBgr(179, 222, 245);

    /// <inheritdoc cref="KnownColor.White"/>
    public static SrgbColor White => ColorBgr24.FromBgr(255, 255, 255);

    /// <inheritdoc cref="KnownColor.WhiteSmoke"/>
    public static SrgbColor WhiteSmoke => ColorBgr24.FromBgr(245, 245, 245);

    /// <inheritdoc cref="KnownColor.Yellow"/>
    public static SrgbColor Yellow => ColorBgr24.FromBgr(0, 255, 255);

    /// <inheritdoc cref="KnownColor.YellowGreen"/>
    public static SrgbColor YellowGreen => ColorBgr24.FromBgr(50, 205, 154);
}
