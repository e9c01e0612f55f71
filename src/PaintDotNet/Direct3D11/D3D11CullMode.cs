namespace PaintDotNet.Direct3D11;

/// <summary>
/// Which triangles the rasterizer drops; values equal the native D3D11_CULL_MODE.
/// </summary>
public enum D3D11CullMode
{
    None = 1,
    Front = 2,
    Back = 3,
}
