/*
 * Supplies a fixed palette of named 32-bit colors as static read-only properties, each built by
 * ColorBgra32.FromBgra with its components passed as blue, green, red, then alpha. The properties
 * share no state and hold no cache, so each read makes a new value and no call order matters.
 * Every entry except the three transparent ones uses alpha 255. The class is marked obsolete with
 * the error flag set, so any reference to it from other code fails to compile, and callers must
 * take colors from the classes the attribute message names.
 */
using System;
#pragma warning disable 0618

namespace PaintDotNet.Imaging
{
    /// <summary>
    /// Predefined colors set, from 
    /// http://www.w3.org/TR/SVG/types.html#ColorKeywords
    /// This matches perfectly what is used by XAML/WPF.
    /// </summary>
    [Obsolete("Use the SrgbColors class instead if you are rendering in sRGB color space (gamma ~2.2), or LinearColors if you are rendering in the linear scRGB color space (gamma 1.0). Most UI will use sRGB, as will most classic Effects (if you're using PaintDotNet.ColorBgra, that's sRGB). Newer effect plugins running on the GPU should prefer using colors from the LinearColors class unless they have specified non-linear rendering (e.g. sRGB) with a GpuEffectColorContext. Use the SrgbColor, SrgbColorA, LinearColor, and LinearColorA structs to cast to and from Color struct types, and for conversion between sRGB and linear gamma.", true)]
    public static class Colors
    {
        /// <summary>
        /// Returns the type's default value, whose fields are all zero, so blue, green, red and
        /// alpha are all 0: fully transparent black.
        /// </summary>
        public static ColorBgra32 Zero =>
            default;

        /// <summary>
        /// Unlike Zero, this keeps white color channels (255, 255, 255) with alpha 0, so anything
        /// that reads the color channels while ignoring alpha sees white here but black in Zero;
        /// the two are not interchangeable.
        /// </summary>
        public static ColorBgra32 Transparent =>
            ColorBgra32.FromBgra(255, 255, 255, 0);

        /// <summary>
        /// Forwards to Zero rather than repeating the value, so the two always return equal
        /// results.
        /// </summary>
        public static ColorBgra32 TransparentBlack =>
            Zero;

        /// <summary>
        /// From here on, each color passes its components in blue, green, red, alpha order, so
        /// AliceBlue's 255, 248, 240 reads as red 240, green 248, blue 255.
        /// </summary>
        public static ColorBgra32 AliceBlue =>
            ColorBgra32.FromBgra(255, 248, 240, 255);
        public static ColorBgra32 AntiqueWhite =>
            ColorBgra32.FromBgra(215, 235, 250, 255);
        /// <summary>
        /// Aqua has exactly the same components as Cyan below (blue 255, green 255, red 0), so both
        /// names give the same value.
        /// </summary>
        public static ColorBgra32 Aqua =>
            ColorBgra32.FromBgra(255, 255, 0, 255);
        public static ColorBgra32 Aquamarine =>
            ColorBgra32.FromBgra(212, 255, 127, 255);
        public static ColorBgra32 Azure =>
            ColorBgra32.FromBgra(255, 255, 240, 255);
        public static ColorBgra32 Beige =>
            ColorBgra32.FromBgra(220, 245, 245, 255);
        public static ColorBgra32 Bisque =>
            ColorBgra32.FromBgra(196, 228, 255, 255);
        /// <summary>
        /// Black differs from Zero and TransparentBlack only in alpha, which is 255 here and 0
        /// there.
        /// </summary>
        public static ColorBgra32 Black =>
            ColorBgra32.FromBgra(0, 0, 0, 255);
        public static ColorBgra32 BlanchedAlmond =>
            ColorBgra32.FromBgra(205, 235, 255, 255);
        /// <summary>
        /// Blue puts 255 in the first argument, the blue slot, and zero in green and red; Red
        /// further down mirrors this with 255 in the third slot.
        /// </summary>
        public static ColorBgra32 Blue =>
            ColorBgra32.FromBgra(255, 0, 0, 255);
        public static ColorBgra32 BlueViolet =>
            ColorBgra32.FromBgra(226, 43, 138, 255);
        public static ColorBgra32 Brown =>
            ColorBgra32.FromBgra(42, 42, 165, 255);
        public static ColorBgra32 BurlyWood =>
            ColorBgra32.FromBgra(135, 184, 222, 255);
        public static ColorBgra32 CadetBlue =>
            ColorBgra32.FromBgra(160, 158, 95, 255);
        /// <summary>
        /// Chartreuse has blue 0, green 255 and red 127, while SpringGreen below has the same three
        /// numbers with blue and red swapped, so slot order matters when editing.
        /// </summary>
        public static ColorBgra32 Chartreuse =>
            ColorBgra32.FromBgra(0, 255, 127, 255);
        public static ColorBgra32 Chocolate =>
            ColorBgra32.FromBgra(30, 105, 210, 255);
        public static ColorBgra32 Coral =>
            ColorBgra32.FromBgra(80, 127, 255, 255);
        public static ColorBgra32 CornflowerBlue =>
            ColorBgra32.FromBgra(237, 149, 100, 255);
        public static ColorBgra32 Cornsilk =>
            ColorBgra32.FromBgra(220, 248, 255, 255);
        public static ColorBgra32 Crimson =>
            ColorBgra32.FromBgra(60, 20, 220, 255);
        /// <summary>
        /// Has the same components as Aqua; changing one without the other makes the two names
        /// diverge.
        /// </summary>
        public static ColorBgra32 Cyan =>
            ColorBgra32.FromBgra(255, 255, 0, 255);

        public static ColorBgra32 DarkBlue =>
            ColorBgra32.FromBgra(139, 0, 0, 255);
        public static ColorBgra32 DarkCyan =>
            ColorBgra32.FromBgra(139, 139, 0, 255);
        public static ColorBgra32 DarkGoldenrod =>
            ColorBgra32.FromBgra(11, 134, 184, 255);
        /// <summary>
        /// DarkGray's channels of 169 are larger than Gray's 128, so this color is lighter than
        /// Gray despite its name; the values, not the names, set the brightness order.
        /// </summary>
        public static ColorBgra32 DarkGray =>
            ColorBgra32.FromBgra(169, 169, 169, 255);
        /// <summary>
        /// DarkGreen is green 100 with no red or blue, darker than Green at 128 and Lime at 255.
        /// </summary>
        public static ColorBgra32 DarkGreen =>
            ColorBgra32.FromBgra(0, 100, 0, 255);
        public static ColorBgra32 DarkKhaki =>
            ColorBgra32.FromBgra(107, 183, 189, 255);
        public static ColorBgra32 DarkMagenta =>
            ColorBgra32.FromBgra(139, 0, 139, 255);
        public static ColorBgra32 DarkOliveGreen =>
            ColorBgra32.FromBgra(47, 107, 85, 255);
        public static ColorBgra32 DarkOrange =>
            ColorBgra32.FromBgra(0, 140, 255, 255);
        public static ColorBgra32 DarkOrchid =>
            ColorBgra32.FromBgra(204, 50, 153, 255);
        public static ColorBgra32 DarkRed =>
            ColorBgra32.FromBgra(0, 0, 139, 255);
        public static ColorBgra32 DarkSalmon =>
            ColorBgra32.FromBgra(122, 150, 233, 255);
        public static ColorBgra32 DarkSeaGreen =>
            ColorBgra32.FromBgra(139, 188, 143, 255);
        public static ColorBgra32 DarkSlateBlue =>
            ColorBgra32.FromBgra(139, 61, 72, 255);
        public static ColorBgra32 DarkSlateGray =>
            ColorBgra32.FromBgra(79, 79, 47, 255);
        public static ColorBgra32 DarkTurquoise =>
            ColorBgra32.FromBgra(209, 206, 0, 255);
        public static ColorBgra32 DarkViolet =>
            ColorBgra32.FromBgra(211, 0, 148, 255);
        public static ColorBgra32 DeepPink =>
            ColorBgra32.FromBgra(147, 20, 255, 255);
        public static ColorBgra32 DeepSkyBlue =>
            ColorBgra32.FromBgra(255, 191, 0, 255);
        /// <summary>
        /// DimGray, at 105 per channel, is darker than both Gray (128) and DarkGray (169).
        /// </summary>
        public static ColorBgra32 DimGray =>
            ColorBgra32.FromBgra(105, 105, 105, 255);
        public static ColorBgra32 DodgerBlue =>
            ColorBgra32.FromBgra(255, 144, 30, 255);

        public static ColorBgra32 Firebrick =>
            ColorBgra32.FromBgra(34, 34, 178, 255);
        public static ColorBgra32 FloralWhite =>
            ColorBgra32.FromBgra(240, 250, 255, 255);
        public static ColorBgra32 ForestGreen =>
            ColorBgra32.FromBgra(34, 139, 34, 255);
        /// <summary>
        /// Fuchsia and Magenta further down carry identical components (blue 255, green 0, red
        /// 255).
        /// </summary>
        public static ColorBgra32 Fuchsia =>
            ColorBgra32.FromBgra(255, 0, 255, 255);

        public static ColorBgra32 Gainsboro =>
            ColorBgra32.FromBgra(220, 220, 220, 255);
        public static ColorBgra32 GhostWhite =>
            ColorBgra32.FromBgra(255, 248, 248, 255);
        public static ColorBgra32 Gold =>
            ColorBgra32.FromBgra(0, 215, 255, 255);
        public static ColorBgra32 Goldenrod =>
            ColorBgra32.FromBgra(32, 165, 218, 255);
        /// <summary>
        /// Gray uses 128 in every color channel; equal blue, green and red values keep a color
        /// neutral, as in Gainsboro, Silver, LightGray and WhiteSmoke.
        /// </summary>
        public static ColorBgra32 Gray =>
            ColorBgra32.FromBgra(128, 128, 128, 255);
        /// <summary>
        /// Green is half-intensity green at 128, not 255; the entry with the green channel at 255
        /// and nothing else is Lime.
        /// </summary>
        public static ColorBgra32 Green =>
            ColorBgra32.FromBgra(0, 128, 0, 255);
        public static ColorBgra32 GreenYellow =>
            ColorBgra32.FromBgra(47, 255, 173, 255);

        public static ColorBgra32 Honeydew =>
            ColorBgra32.FromBgra(240, 255, 240, 255);
        public static ColorBgra32 HotPink =>
            ColorBgra32.FromBgra(180, 105, 255, 255);

        public static ColorBgra32 IndianRed =>
            ColorBgra32.FromBgra(92, 92, 205, 255);
        public static ColorBgra32 Indigo =>
            ColorBgra32.FromBgra(130, 0, 75, 255);
        public static ColorBgra32 Ivory =>
            ColorBgra32.FromBgra(240, 255, 255, 255);

        public static ColorBgra32 Khaki =>
            ColorBgra32.FromBgra(140, 230, 240, 255);

        public static ColorBgra32 Lavender =>
            ColorBgra32.FromBgra(250, 230, 230, 255);
        public static ColorBgra32 LavenderBlush =>
            ColorBgra32.FromBgra(245, 240, 255, 255);
        public static ColorBgra32 LawnGreen =>
            ColorBgra32.FromBgra(0, 252, 124, 255);
        public static ColorBgra32 LemonChiffon =>
            ColorBgra32.FromBgra(205, 250, 255, 255);
        public static ColorBgra32 LightBlue =>
            ColorBgra32.FromBgra(230, 216, 173, 255);
        public static ColorBgra32 LightCoral =>
            ColorBgra32.FromBgra(128, 128, 240, 255);
        public static ColorBgra32 LightCyan =>
            ColorBgra32.FromBgra(255, 255, 224, 255);
        public static ColorBgra32 LightGoldenrodYellow =>
            ColorBgra32.FromBgra(210, 250, 250, 255);
        public static ColorBgra32 LightGreen =>
            ColorBgra32.FromBgra(144, 238, 144, 255);
        public static ColorBgra32 LightGray =>
            ColorBgra32.FromBgra(211, 211, 211, 255);
        public static ColorBgra32 LightPink =>
            ColorBgra32.FromBgra(193, 182, 255, 255);
        public static ColorBgra32 LightSalmon =>
            ColorBgra32.FromBgra(122, 160, 255, 255);
        public static ColorBgra32 LightSeaGreen =>
            ColorBgra32.FromBgra(170, 178, 32, 255);
        public static ColorBgra32 LightSkyBlue =>
            ColorBgra32.FromBgra(250, 206, 135, 255);
        public static ColorBgra32 LightSlateGray =>
            ColorBgra32.FromBgra(153, 136, 119, 255);
        public static ColorBgra32 LightSteelBlue =>
            ColorBgra32.FromBgra(222, 196, 176, 255);
        public static ColorBgra32 LightYellow =>
            ColorBgra32.FromBgra(224, 255, 255, 255);
        /// <summary>
        /// Lime sets green to 255 and the other two color channels to 0.
        /// </summary>
        public static ColorBgra32 Lime =>
            ColorBgra32.FromBgra(0, 255, 0, 255);
        public static ColorBgra32 LimeGreen =>
            ColorBgra32.FromBgra(50, 205, 50, 255);
        public static ColorBgra32 Linen =>
            ColorBgra32.FromBgra(230, 240, 250, 255);

        /// <summary>
        /// Duplicates Fuchsia's components, so both names return equal values.
        /// </summary>
        public static ColorBgra32 Magenta =>
            ColorBgra32.FromBgra(255, 0, 255, 255);
        public static ColorBgra32 Maroon =>
            ColorBgra32.FromBgra(0, 0, 128, 255);
        public static ColorBgra32 MediumAquamarine =>
            ColorBgra32.FromBgra(170, 205, 102, 255);
        public static ColorBgra32 MediumBlue =>
            ColorBgra32.FromBgra(205, 0, 0, 255);
        public static ColorBgra32 MediumOrchid =>
            ColorBgra32.FromBgra(211, 85, 186, 255);
        public static ColorBgra32 MediumPurple =>
            ColorBgra32.FromBgra(219, 112, 147, 255);
        public static ColorBgra32 MediumSeaGreen =>
            ColorBgra32.FromBgra(113, 179, 60, 255);
        public static ColorBgra32 MediumSlateBlue =>
            ColorBgra32.FromBgra(238, 104, 123, 255);
        public static ColorBgra32 MediumSpringGreen =>
            ColorBgra32.FromBgra(154, 250, 0, 255);
        public static ColorBgra32 MediumTurquoise =>
            ColorBgra32.FromBgra(204, 209, 72, 255);
        public static ColorBgra32 MediumVioletRed =>
            ColorBgra32.FromBgra(133, 21, 199, 255);
        public static ColorBgra32 MidnightBlue =>
            ColorBgra32.FromBgra(112, 25, 25, 255);
        public static ColorBgra32 MintCream =>
            ColorBgra32.FromBgra(250, 255, 245, 255);
        public static ColorBgra32 MistyRose =>
            ColorBgra32.FromBgra(225, 228, 255, 255);
        public static ColorBgra32 Moccasin =>
            ColorBgra32.FromBgra(181, 228, 255, 255);

        public static ColorBgra32 NavajoWhite =>
            ColorBgra32.FromBgra(173, 222, 255, 255);
        /// <summary>
        /// Navy and Maroon above are the half-intensity counterparts of Blue and Red, with 128 in
        /// the blue or red slot and 0 elsewhere.
        /// </summary>
        public static ColorBgra32 Navy =>
            ColorBgra32.FromBgra(128, 0, 0, 255);

        public static ColorBgra32 OldLace =>
            ColorBgra32.FromBgra(230, 245, 253, 255);
        /// <summary>
        /// Olive fills green and red with 128, the half-intensity form of Yellow near the end of
        /// the list, which puts 255 in those same two slots.
        /// </summary>
        public static ColorBgra32 Olive =>
            ColorBgra32.FromBgra(0, 128, 128, 255);
        public static ColorBgra32 OliveDrab =>
            ColorBgra32.FromBgra(35, 142, 107, 255);
        public static ColorBgra32 Orange =>
            ColorBgra32.FromBgra(0, 165, 255, 255);
        public static ColorBgra32 OrangeRed =>
            ColorBgra32.FromBgra(0, 69, 255, 255);
        public static ColorBgra32 Orchid =>
            ColorBgra32.FromBgra(214, 112, 218, 255);

        public static ColorBgra32 PaleGoldenrod =>
            ColorBgra32.FromBgra(170, 232, 238, 255);
        public static ColorBgra32 PaleGreen =>
            ColorBgra32.FromBgra(152, 251, 152, 255);
        public static ColorBgra32 PaleTurquoise =>
            ColorBgra32.FromBgra(238, 238, 175, 255);
        public static ColorBgra32 PaleVioletRed =>
            ColorBgra32.FromBgra(147, 112, 219, 255);
        public static ColorBgra32 PapayaWhip =>
            ColorBgra32.FromBgra(213, 239, 255, 255);
        public static ColorBgra32 PeachPuff =>
            ColorBgra32.FromBgra(185, 218, 255, 255);
        public static ColorBgra32 Peru =>
            ColorBgra32.FromBgra(63, 133, 205, 255);
        public static ColorBgra32 Pink =>
            ColorBgra32.FromBgra(203, 192, 255, 255);
        public static ColorBgra32 Plum =>
            ColorBgra32.FromBgra(221, 160, 221, 255);
        public static ColorBgra32 PowderBlue =>
            ColorBgra32.FromBgra(230, 224, 176, 255);
        public static ColorBgra32 Purple =>
            ColorBgra32.FromBgra(128, 0, 128, 255);

        /// <summary>
        /// Red passes 255 in the third slot, the red channel, which shows that the argument order
        /// is not red-first.
        /// </summary>
        public static ColorBgra32 Red =>
            ColorBgra32.FromBgra(0, 0, 255, 255);
        public static ColorBgra32 RosyBrown =>
            ColorBgra32.FromBgra(143, 143, 188, 255);
        public static ColorBgra32 RoyalBlue =>
            ColorBgra32.FromBgra(225, 105, 65, 255);

        public static ColorBgra32 SaddleBrown =>
            ColorBgra32.FromBgra(19, 69, 139, 255);
        public static ColorBgra32 Salmon =>
            ColorBgra32.FromBgra(114, 128, 250, 255);
        public static ColorBgra32 SandyBrown =>
            ColorBgra32.FromBgra(96, 164, 244, 255);
        public static ColorBgra32 SeaGreen =>
            ColorBgra32.FromBgra(87, 139, 46, 255);
        public static ColorBgra32 SeaShell =>
            ColorBgra32.FromBgra(238, 245, 255, 255);
        public static ColorBgra32 Sienna =>
            ColorBgra32.FromBgra(45, 82, 160, 255);
        /// <summary>
        /// Silver uses 192 per channel, between Gray's 128 and Gainsboro's 220.
        /// </summary>
        public static ColorBgra32 Silver =>
            ColorBgra32.FromBgra(192, 192, 192, 255);
        public static ColorBgra32 SkyBlue =>
            ColorBgra32.FromBgra(235, 206, 135, 255);
        public static ColorBgra32 SlateBlue =>
            ColorBgra32.FromBgra(205, 90, 106, 255);
        public static ColorBgra32 SlateGray =>
            ColorBgra32.FromBgra(144, 128, 112, 255);
        public static ColorBgra32 Snow =>
            ColorBgra32.FromBgra(250, 250, 255, 255);
        public static ColorBgra32 SpringGreen =>
            ColorBgra32.FromBgra(127, 255, 0, 255);
        public static ColorBgra32 SteelBlue =>
            ColorBgra32.FromBgra(180, 130, 70, 255);

        public static ColorBgra32 Tan =>
            ColorBgra32.FromBgra(140, 180, 210, 255);
        /// <summary>
        /// Teal sets blue and green to 128 with red 0, the half-intensity form of Aqua and Cyan.
        /// </summary>
        public static ColorBgra32 Teal =>
            ColorBgra32.FromBgra(128, 128, 0, 255);
        public static ColorBgra32 Thistle =>
            ColorBgra32.FromBgra(216, 191, 216, 255);
        public static ColorBgra32 Tomato =>
            ColorBgra32.FromBgra(71, 99, 255, 255);
        public static ColorBgra32 Turquoise =>
            ColorBgra32.FromBgra(208, 224, 64, 255);

        public static ColorBgra32 Violet =>
            ColorBgra32.FromBgra(238, 130, 238, 255);
        public static ColorBgra32 Wheat =>
            ColorBgra32.FromBgra(179, 222, 245, 255);
        /// <summary>
        /// White is 255 in all four arguments, so it matches Transparent in every color channel and
        /// differs only in alpha.
        /// </summary>
        public static ColorBgra32 White =>
            ColorBgra32.FromBgra(255, 255, 255, 255);
        public static ColorBgra32 WhiteSmoke =>
            ColorBgra32.FromBgra(245, 245, 245, 255);
        /// <summary>
        /// Yellow leaves the blue slot at 0 and fills green and red with 255.
        /// </summary>
        public static ColorBgra32 Yellow =>
            ColorBgra32.FromBgra(0, 255, 255, 255);
        /// <summary>
        /// YellowGreen ends the list; new entries follow the same pattern of one expression-bodied
        /// property per name calling FromBgra with alpha 255 last.
        /// </summary>
        public static ColorBgra32 YellowGreen =>
            ColorBgra32.FromBgra(50, 205, 154, 255);
    }
}
