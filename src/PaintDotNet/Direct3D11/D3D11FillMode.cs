namespace PaintDotNet.Direct3D11;

/// <summary>
/// How triangles are filled when rasterized; values equal the native D3D11_FILL_MODE.
/// </summary>
public enum D3D11FillMode
{
    Wireframe = 2,
    Solid = 3,
}
