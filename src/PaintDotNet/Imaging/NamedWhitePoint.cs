/*
 * Named white-balance presets for raw development, each a distinct single bit.
 */
using System;

namespace PaintDotNet.Imaging;

[Flags]
public enum NamedWhitePoint
{
    WhitePointDefault = 0x00000001,
    WhitePointDaylight = 0x00000002,
    WhitePointCloudy = 0x00000004,
    WhitePointShade = 0x00000008,
    WhitePointTungsten = 0x00000010,
    WhitePointFluorescent = 0x00000020,
    WhitePointFlash = 0x00000040,
    WhitePointUnderwater = 0x00000080,
    /// <summary>
    /// WhitePointCustom pairs with explicit Kelvin or RGB white-point settings.
    /// </summary>
    WhitePointCustom = 0x00000100,
    WhitePointAutoWhiteBalance = 0x00000200,
    /// <summary>
    /// Alias with the same value as WhitePointDefault, so the two are indistinguishable at runtime.
    /// </summary>
    WhitePointAsShot = WhitePointDefault,
}
