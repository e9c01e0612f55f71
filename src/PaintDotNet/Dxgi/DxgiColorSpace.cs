/*
 * Mirrors the native DXGI_COLOR_SPACE_TYPE values under longer names, each cast to int so the
 * numbers match the native ones. Several members are second names for a single value, and because
 * they share a number Enum.ToString may print any of them, so code should compare values rather
 * than text.
 */
using static TerraFX.Interop.DirectX.DXGI_COLOR_SPACE_TYPE;
using DXGI_COLOR_SPACE_TYPE = TerraFX.Interop.DirectX.DXGI_COLOR_SPACE_TYPE;

namespace PaintDotNet.Dxgi;

public enum DxgiColorSpace
{
    /// <summary>
    /// Full-range RGB with gamma 2.2 and BT.709 primaries, which is sRGB; three other names in this
    /// enum share this value.
    /// </summary>
    RgbFullGamma22NoneP709 = (int)DXGI_COLOR_SPACE_RGB_FULL_G22_NONE_P709,
    // The older name that D2D1ColorContext1 uses for the same (sRGB) colour space.
    RgbFullGamma2p2None709 = RgbFullGamma22NoneP709,
    // An older name for the same colour space.
    RgbFullG22NoneP709 = RgbFullGamma22NoneP709,
    /// <summary>
    /// Linear (gamma 1.0) counterpart of the value above, reused at the end as scrgb.
    /// </summary>
    RgbFullGamma10NoneP709 = (int)DXGI_COLOR_SPACE_RGB_FULL_G10_NONE_P709,
    RgbStudioGamma22NoneP709 = (int)DXGI_COLOR_SPACE_RGB_STUDIO_G22_NONE_P709,
    RgbStudioGamma22NoneP2020 = (int)DXGI_COLOR_SPACE_RGB_STUDIO_G22_NONE_P2020,
    
    Reserved = (int)DXGI_COLOR_SPACE_RESERVED,
    YCbCrFullGamma22NoneP709X601 = (int)DXGI_COLOR_SPACE_YCBCR_FULL_G22_NONE_P709_X601,
    YCbCrStudioGamma22LeftP601 = (int)DXGI_COLOR_SPACE_YCBCR_STUDIO_G22_LEFT_P601,
    YCbCrFullGamma22LeftP601 = (int)DXGI_COLOR_SPACE_YCBCR_FULL_G22_LEFT_P601,
    YCbCrStudioG22LeftP709 = (int)DXGI_COLOR_SPACE_YCBCR_STUDIO_G22_LEFT_P709,
    YCbCrFullGamma22LeftP709 = (int)DXGI_COLOR_SPACE_YCBCR_FULL_G22_LEFT_P709,
    YCbCrStudioGamma22LeftP2020 = (int)DXGI_COLOR_SPACE_YCBCR_STUDIO_G22_LEFT_P2020,
    YCbCrFullGamma22LeftP2020 = (int)DXGI_COLOR_SPACE_YCBCR_FULL_G22_LEFT_P2020,
    
    /// <summary>
    /// The G2084 members use the PQ transfer curve of HDR10 content.
    /// </summary>
    RgbFullGamma2084NoneP2020 = (int)DXGI_COLOR_SPACE_RGB_FULL_G2084_NONE_P2020,
    YCbCrStudioGamma2084LeftP2020 = (int)DXGI_COLOR_SPACE_YCBCR_STUDIO_G2084_LEFT_P2020,
    RgbStudioGamma2084NoneP2020 = (int)DXGI_COLOR_SPACE_RGB_STUDIO_G2084_NONE_P2020,
    YCbCrStudioGamma22TopLeftP2020 = (int)DXGI_COLOR_SPACE_YCBCR_STUDIO_G22_TOPLEFT_P2020,
    YCbCrStudioGamma2084TopLeftP2020 = (int)DXGI_COLOR_SPACE_YCBCR_STUDIO_G2084_TOPLEFT_P2020,
    
    RgbFullGamma22NoneP2020 = (int)DXGI_COLOR_SPACE_RGB_FULL_G22_NONE_P2020,
    YCbCrStudioGammaHlgTopLeftP2020 = (int)DXGI_COLOR_SPACE_YCBCR_STUDIO_GHLG_TOPLEFT_P2020,
    YCbCrFullGammaHlgTopLeftP2020 = (int)DXGI_COLOR_SPACE_YCBCR_FULL_GHLG_TOPLEFT_P2020,
    
    RgbStudioGamma24NoneP709 = (int)DXGI_COLOR_SPACE_RGB_STUDIO_G24_NONE_P709,
    RgbStudioGamma24NoneP2020 = (int)DXGI_COLOR_SPACE_RGB_STUDIO_G24_NONE_P2020,
    YCbCrStudioGamma24LeftP709 = (int)DXGI_COLOR_SPACE_YCBCR_STUDIO_G24_LEFT_P709,
    YCbCrStudioGamma24LeftP2020 = (int)DXGI_COLOR_SPACE_YCBCR_STUDIO_G24_LEFT_P2020,
    YCbCrStudioGamma24TopLeft2020 = (int)DXGI_COLOR_SPACE_YCBCR_STUDIO_G24_TOPLEFT_P2020,
    
    /// <summary>
    /// The cast is unchecked so a native value outside the int range wraps to a negative int
    /// instead of stopping compilation.
    /// </summary>
    Custom = unchecked((int)DXGI_COLOR_SPACE_CUSTOM),

    // Older names, as the device colour context helpers use them.
    srgb = RgbFullGamma22NoneP709,
    /// <summary>
    /// Shares its value with RgbFullGamma10NoneP709; like srgb, it is a second name and not a
    /// separate space.
    /// </summary>
    scrgb = RgbFullGamma10NoneP709
}
