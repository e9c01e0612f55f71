/*
 * Exposes a fixed set of named colors typed as LinearColor, plus a Transparent entry typed as
 * LinearColorA. No color data is stored here. Each color is read from the SrgbColors member of the
 * same name, so a value changed in SrgbColors changes here too. The class cannot be instantiated
 * and is used only through its static properties. Their two result types match the type arguments
 * given to IPredefinedColorsA.
 */
namespace PaintDotNet.Imaging;

public sealed class LinearColors
    : IPredefinedColorsA<LinearColor, LinearColorA>
{
    /// <summary>
    /// This private constructor is the class's only constructor, so no instance can be created from
    /// outside; every member is static.
    /// </summary>
    private LinearColors() { }

    /// <summary>
    /// Each color property is expression-bodied, so it keeps no cached value and reads SrgbColors
    /// on every access. Where the SrgbColors member has a different type, C# must find an implicit
    /// conversion to LinearColor, and that conversion runs on every read. A color added here needs
    /// a member of the same name in SrgbColors, or this file does not compile.
    /// </summary>
    public static LinearColor AliceBlue => SrgbColors.AliceBlue;
    public static LinearColor AntiqueWhite => SrgbColors.AntiqueWhite;
    public static LinearColor Aqua => SrgbColors.Aqua;
    public static LinearColor Aquamarine => SrgbColors.Aquamarine;
    public static LinearColor Azure => SrgbColors.Azure;
    public static LinearColor Beige => SrgbColors.Beige;
    public static LinearColor Bisque => SrgbColors.Bisque;
    public static LinearColor Black => SrgbColors.Black;
    public static LinearColor BlanchedAlmond => SrgbColors.BlanchedAlmond;
    public static LinearColor Blue => SrgbColors.Blue;
    public static LinearColor BlueViolet => SrgbColors.BlueViolet;
    public static LinearColor Brown => SrgbColors.Brown;
    public static LinearColor BurlyWood => SrgbColors.BurlyWood;
    public static LinearColor CadetBlue => SrgbColors.CadetBlue;
    public static LinearColor Chartreuse => SrgbColors.Chartreuse;
    public static LinearColor Chocolate => SrgbColors.Chocolate;
    public static LinearColor Coral => SrgbColors.Coral;
    public static LinearColor CornflowerBlue => SrgbColors.CornflowerBlue;
    public static LinearColor Cornsilk => SrgbColors.Cornsilk;
    public static LinearColor Crimson => SrgbColors.Crimson;
    /// <summary>
    /// Cyan and Aqua, like Magenta and Fuchsia, are separate properties that forward to separate
    /// SrgbColors members. Whether each pair yields equal values is decided by SrgbColors alone.
    /// </summary>
    public static LinearColor Cyan => SrgbColors.Cyan;
    public static LinearColor DarkBlue => SrgbColors.DarkBlue;
    public static LinearColor DarkCyan => SrgbColors.DarkCyan;
    public static LinearColor DarkGoldenrod => SrgbColors.DarkGoldenrod;
    public static LinearColor DarkGray => SrgbColors.DarkGray;
    public static LinearColor DarkGreen => SrgbColors.DarkGreen;
    public static LinearColor DarkKhaki => SrgbColors.DarkKhaki;
    public static LinearColor DarkMagenta => SrgbColors.DarkMagenta;
    public static LinearColor DarkOliveGreen => SrgbColors.DarkOliveGreen;
    public static LinearColor DarkOrange => SrgbColors.DarkOrange;
    public static LinearColor DarkOrchid => SrgbColors.DarkOrchid;
    public static LinearColor DarkRed => SrgbColors.DarkRed;
    public static LinearColor DarkSalmon => SrgbColors.DarkSalmon;
    public static LinearColor DarkSeaGreen => SrgbColors.DarkSeaGreen;
    public static LinearColor DarkSlateBlue => SrgbColors.DarkSlateBlue;
    public static LinearColor DarkSlateGray => SrgbColors.DarkSlateGray;
    public static LinearColor DarkTurquoise => SrgbColors.DarkTurquoise;
    public static LinearColor DarkViolet => SrgbColors.DarkViolet;
    public static LinearColor DeepPink => SrgbColors.DeepPink;
    public static LinearColor DeepSkyBlue => SrgbColors.DeepSkyBlue;
    public static LinearColor DimGray => SrgbColors.DimGray;
    public static LinearColor DodgerBlue => SrgbColors.DodgerBlue;
    public static LinearColor Firebrick => SrgbColors.Firebrick;
    public static LinearColor FloralWhite => SrgbColors.FloralWhite;
    public static LinearColor ForestGreen => SrgbColors.ForestGreen;
    public static LinearColor Fuchsia => SrgbColors.Fuchsia;
    public static LinearColor Gainsboro => SrgbColors.Gainsboro;
    public static LinearColor GhostWhite => SrgbColors.GhostWhite;
    public static LinearColor Gold => SrgbColors.Gold;
    public static LinearColor Goldenrod => SrgbColors.Goldenrod;
    public static LinearColor Gray => SrgbColors.Gray;
    public static LinearColor Green => SrgbColors.Green;
    public static LinearColor GreenYellow => SrgbColors.GreenYellow;
    public static LinearColor Honeydew => SrgbColors.Honeydew;
    public static LinearColor HotPink => SrgbColors.HotPink;
    public static LinearColor IndianRed => SrgbColors.IndianRed;
    public static LinearColor Indigo => SrgbColors.Indigo;
    public static LinearColor Ivory => SrgbColors.Ivory;
    public static LinearColor Khaki => SrgbColors.Khaki;
    public static LinearColor Lavender => SrgbColors.Lavender;
    public static LinearColor LavenderBlush => SrgbColors.LavenderBlush;
    public static LinearColor LawnGreen => SrgbColors.LawnGreen;
    public static LinearColor LemonChiffon => SrgbColors.LemonChiffon;
    public static LinearColor LightBlue => SrgbColors.LightBlue;
    public static LinearColor LightCoral => SrgbColors.LightCoral;
    public static LinearColor LightCyan => SrgbColors.LightCyan;
    public static LinearColor LightGoldenrodYellow => SrgbColors.LightGoldenrodYellow;
    public static LinearColor LightGray => SrgbColors.LightGray;
    public static LinearColor LightGreen => SrgbColors.LightGreen;
    public static LinearColor LightPink => SrgbColors.LightPink;
    public static LinearColor LightSalmon => SrgbColors.LightSalmon;
    public static LinearColor LightSeaGreen => SrgbColors.LightSeaGreen;
    public static LinearColor LightSkyBlue => SrgbColors.LightSkyBlue;
    public static LinearColor LightSlateGray => SrgbColors.LightSlateGray;
    public static LinearColor LightSteelBlue => SrgbColors.LightSteelBlue;
    public static LinearColor LightYellow => SrgbColors.LightYellow;
    public static LinearColor Lime => SrgbColors.Lime;
    public static LinearColor LimeGreen => SrgbColors.LimeGreen;
    public static LinearColor Linen => SrgbColors.Linen;
    public static LinearColor Magenta => SrgbColors.Magenta;
    public static LinearColor Maroon => SrgbColors.Maroon;
    public static LinearColor MediumAquamarine => SrgbColors.MediumAquamarine;
    public static LinearColor MediumBlue => SrgbColors.MediumBlue;
    public static LinearColor MediumOrchid => SrgbColors.MediumOrchid;
    public static LinearColor MediumPurple => SrgbColors.MediumPurple;
    public static LinearColor MediumSeaGreen => SrgbColors.MediumSeaGreen;
    public static LinearColor MediumSlateBlue => SrgbColors.MediumSlateBlue;
    public static LinearColor MediumSpringGreen => SrgbColors.MediumSpringGreen;
    public static LinearColor MediumTurquoise => SrgbColors.MediumTurquoise;
    public static LinearColor MediumVioletRed => SrgbColors.MediumVioletRed;
    public static LinearColor MidnightBlue => SrgbColors.MidnightBlue;
    public static LinearColor MintCream => SrgbColors.MintCream;
    public static LinearColor MistyRose => SrgbColors.MistyRose;
    public static LinearColor Moccasin => SrgbColors.Moccasin;
    public static LinearColor NavajoWhite => SrgbColors.NavajoWhite;
    public static LinearColor Navy => SrgbColors.Navy;
    public static LinearColor OldLace => SrgbColors.OldLace;
    public static LinearColor Olive => SrgbColors.Olive;
    public static LinearColor OliveDrab => SrgbColors.OliveDrab;
    public static LinearColor Orange => SrgbColors.Orange;
    public static LinearColor OrangeRed => SrgbColors.OrangeRed;
    public static LinearColor Orchid => SrgbColors.Orchid;
    public static LinearColor PaleGoldenrod => SrgbColors.PaleGoldenrod;
    public static LinearColor PaleGreen => SrgbColors.PaleGreen;
    public static LinearColor PaleTurquoise => SrgbColors.PaleTurquoise;
    public static LinearColor PaleVioletRed => SrgbColors.PaleVioletRed;
    public static LinearColor PapayaWhip => SrgbColors.PapayaWhip;
    public static LinearColor PeachPuff => SrgbColors.PeachPuff;
    public static LinearColor Peru => SrgbColors.Peru;
    public static LinearColor Pink => SrgbColors.Pink;
    public static LinearColor Plum => SrgbColors.Plum;
    public static LinearColor PowderBlue => SrgbColors.PowderBlue;
    public static LinearColor Purple => SrgbColors.Purple;
    public static LinearColor Red => SrgbColors.Red;
    public static LinearColor RosyBrown => SrgbColors.RosyBrown;
    public static LinearColor RoyalBlue => SrgbColors.RoyalBlue;
    public static LinearColor SaddleBrown => SrgbColors.SaddleBrown;
    public static LinearColor Salmon => SrgbColors.Salmon;
    public static LinearColor SandyBrown => SrgbColors.SandyBrown;
    public static LinearColor SeaGreen => SrgbColors.SeaGreen;
    public static LinearColor SeaShell => SrgbColors.SeaShell;
    public static LinearColor Sienna => SrgbColors.Sienna;
    public static LinearColor Silver => SrgbColors.Silver;
    public static LinearColor SkyBlue => SrgbColors.SkyBlue;
    public static LinearColor SlateBlue => SrgbColors.SlateBlue;
    public static LinearColor SlateGray => SrgbColors.SlateGray;
    public static LinearColor Snow => SrgbColors.Snow;
    public static LinearColor SpringGreen => SrgbColors.SpringGreen;
    public static LinearColor SteelBlue => SrgbColors.SteelBlue;
    public static LinearColor Tan => SrgbColors.Tan;
    public static LinearColor Teal => SrgbColors.Teal;
    public static LinearColor Thistle => SrgbColors.Thistle;
    public static LinearColor Tomato => SrgbColors.Tomato;
    /// <summary>
    /// Transparent is the only property typed LinearColorA rather than LinearColor, and the only
    /// one not taken from SrgbColors; it returns LinearColorA's default value. Like every other
    /// entry it sits in alphabetical order, between Tomato and Turquoise, and a new color keeps
    /// that order so the list stays searchable by name.
    /// </summary>
    public static LinearColorA Transparent => default;
    public static LinearColor Turquoise => SrgbColors.Turquoise;
    public static LinearColor Violet => SrgbColors.Violet;
    public static LinearColor Wheat => SrgbColors.Wheat;
    public static LinearColor White => SrgbColors.White;
    public static LinearColor WhiteSmoke => SrgbColors.WhiteSmoke;
    public static LinearColor Yellow => SrgbColors.Yellow;
    public static LinearColor YellowGreen => SrgbColors.YellowGreen;
}
