/*
 * Wraps three DXGI display-mode enumerations: rotation, scaling and scanline order. Each member
 * takes its value straight from its native counterpart, so casts across the interop boundary need
 * no translation.
 */
using TerraFX.Interop.DirectX;
using static TerraFX.Interop.DirectX.DXGI_MODE_ROTATION;
using static TerraFX.Interop.DirectX.DXGI_MODE_SCALING;
using static TerraFX.Interop.DirectX.DXGI_MODE_SCANLINE_ORDER;


namespace PaintDotNet.Dxgi;

/// <summary>
/// Rotate90 and Rotate270 swap width and height between the back buffer and the display.
/// </summary>
internal enum DxgiModeRotation
{
    /// <summary>
    /// Unspecified is the native zero value in all three enums, so a default-initialized field of
    /// any of them reads as Unspecified.
    /// </summary>
    Unspecified = DXGI_MODE_ROTATION_UNSPECIFIED,
    Identity = DXGI_MODE_ROTATION_IDENTITY,
    Rotate90 = DXGI_MODE_ROTATION_ROTATE90,
    Rotate180 = DXGI_MODE_ROTATION_ROTATE180,
    Rotate270 = DXGI_MODE_ROTATION_ROTATE270
};

internal enum DxgiModeScaling
{
    Unspecified = DXGI_MODE_SCALING_UNSPECIFIED,
    Centered = DXGI_MODE_SCALING_CENTERED,
    Stretched = DXGI_MODE_SCALING_STRETCHED
};

internal enum DxgiModeScanlineOrder
{
    Unspecified = DXGI_MODE_SCANLINE_ORDER_UNSPECIFIED,
    Progressive = DXGI_MODE_SCANLINE_ORDER_PROGRESSIVE,
    UpperFieldFirst = DXGI_MODE_SCANLINE_ORDER_UPPER_FIELD_FIRST,
    LowerFieldFirst = DXGI_MODE_SCANLINE_ORDER_LOWER_FIELD_FIRST
};
