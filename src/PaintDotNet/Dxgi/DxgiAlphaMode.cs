/*
 * Sets how a surface's alpha is read: Premultiplied has colour already multiplied by alpha,
 * Straight keeps them separate, and Ignore treats every pixel as opaque.
 */
using TerraFX.Interop.DirectX;
using static TerraFX.Interop.DirectX.DXGI_ALPHA_MODE;

namespace PaintDotNet.Dxgi;

internal enum DxgiAlphaMode
{
    Unspecified = (int)DXGI_ALPHA_MODE_UNSPECIFIED,
    Premultiplied = (int)DXGI_ALPHA_MODE_PREMULTIPLIED,
    Straight = (int)DXGI_ALPHA_MODE_STRAIGHT,
    Ignore = (int)DXGI_ALPHA_MODE_IGNORE,
};
