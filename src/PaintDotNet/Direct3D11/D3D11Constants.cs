namespace PaintDotNet.Direct3D11;

/// <summary>
/// Limits defined in <c>d3d11.h</c> (the D3D11_* constants) that the resource descriptions are
/// checked against; imported by them with <c>using static</c>.
/// </summary>
internal static class D3D11Constants
{
    /// <summary>The largest MaxAnisotropy a sampler accepts (D3D11_MAX_MAXANISOTROPY).</summary>
    public const int MaxMaxAnisotropy = 16;

    /// <summary>The number of mip levels of a 16384-texel texture (D3D11_REQ_MIP_LEVELS).</summary>
    public const int RequiredMipLevels = 15;

    /// <summary>The largest width or height of a 2-D texture (D3D11_REQ_TEXTURE2D_U_OR_V_DIMENSION).</summary>
    public const int RequiredTexture2DUOrVDimension = 16384;
}
