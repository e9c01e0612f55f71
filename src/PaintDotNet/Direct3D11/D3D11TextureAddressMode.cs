namespace PaintDotNet.Direct3D11;

/// <summary>
/// How texture coordinates outside [0, 1] are resolved; values equal the native D3D11_TEXTURE_ADDRESS_MODE.
/// </summary>
public enum D3D11TextureAddressMode
{
    Wrap = 1,
    Mirror = 2,
    Clamp = 3,
    Border = 4,
    MirrorOnce = 5,
}
