/*
 * A subset of DXGI_FORMAT, with each member equal to its native constant. Float stores
 * floating-point values, UNorm maps the integer range to 0..1, and the _Srgb variants read the
 * same bytes with sRGB decoding.
 */
using static TerraFX.Interop.DirectX.DXGI_FORMAT;
using DXGI_FORMAT = TerraFX.Interop.DirectX.DXGI_FORMAT;

namespace PaintDotNet.Dxgi;

public enum DxgiFormat
{
    Unknown = (int)DXGI_FORMAT_UNKNOWN,

    R32G32B32A32_Float = (int)DXGI_FORMAT_R32G32B32A32_FLOAT,

    R32G32B32_Float = (int)DXGI_FORMAT_R32G32B32_FLOAT,
    
    R16G16B16A16_Float = (int)DXGI_FORMAT_R16G16B16A16_FLOAT,

    R16G16B16A16_UNorm = (int)DXGI_FORMAT_R16G16B16A16_UNORM,
    
    R32G32_Float = (int)DXGI_FORMAT_R32G32_FLOAT,

    R10G10B10A2_UNorm = (int)DXGI_FORMAT_R10G10B10A2_UNORM,

    R8G8B8A8_UNorm = (int)DXGI_FORMAT_R8G8B8A8_UNORM,

    R8G8B8A8_UNorm_Srgb = (int)DXGI_FORMAT_R8G8B8A8_UNORM_SRGB,

    R32_Float = (int)DXGI_FORMAT_R32_FLOAT,
    
    D24_UNorm_S8_UInt = (int)DXGI_FORMAT_D24_UNORM_S8_UINT,

    R16_Float = (int)DXGI_FORMAT_R16_FLOAT,

    R16_UNorm = (int)DXGI_FORMAT_R16_UNORM,

    R8_UNorm = (int)DXGI_FORMAT_R8_UNORM,

    A8_UNorm = (int)DXGI_FORMAT_A8_UNORM,

    /// <summary>
    /// In the B8G8R8 layouts blue is the first byte, and the X variants keep an unused fourth byte
    /// instead of alpha.
    /// </summary>
    B8G8R8A8_UNorm = (int)DXGI_FORMAT_B8G8R8A8_UNORM,

    B8G8R8X8_UNorm = (int)DXGI_FORMAT_B8G8R8X8_UNORM,

    B8G8R8A8_UNorm_Srgb = (int)DXGI_FORMAT_B8G8R8A8_UNORM_SRGB,

    B8G8R8X8_UNorm_Srgb = (int)DXGI_FORMAT_B8G8R8X8_UNORM_SRGB
};
