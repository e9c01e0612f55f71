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
    Unspecified = (int)DXGI_MODE_ROTATION_UNSPECIFIED,
    Identity = (int)DXGI_MODE_ROTATION_IDENTITY,
    Rotate90 = (int)DXGI_MODE_ROTATION_ROTATE90,
    Rotate180 = (int)DXGI_MODE_ROTATION_ROTATE180,
    Rotate270 = (int)DXGI_MODE_ROTATION_ROTATE270
};

internal enum DxgiModeScaling
{
    Unspecified = (int)DXGI_MODE_SCALING_UNSPECIFIED,
    Centered = (int)DXGI_MODE_SCALING_CENTERED,
    Stretched = (int)DXGI_MODE_SCALING_STRETCHED
};

internal enum DxgiModeScanlineOrder
{
    Unspecified = (int)DXGI_MODE_SCANLINE_ORDER_UNSPECIFIED,
    Progressive = (int)DXGI_MODE_SCANLINE_ORDER_PROGRESSIVE,
    UpperFieldFirst = (int)DXGI_MODE_SCANLINE_ORDER_UPPER_FIELD_FIRST,
    LowerFieldFirst = (int)DXGI_MODE_SCANLINE_ORDER_LOWER_FIELD_FIRST
};
