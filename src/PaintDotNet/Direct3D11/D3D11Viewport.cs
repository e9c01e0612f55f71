/*
 * Holds a viewport rectangle and depth range as six floats in the same order as D3D11_VIEWPORT;
 * the constructor copies each argument unchanged, with no check that width, height or the depth
 * range are valid.
 */
namespace PaintDotNet.Direct3D11;

internal struct D3D11Viewport
{
    public float TopLeftX { get; set; }

    public float TopLeftY { get; set; }

    public float Width { get; set; }

    public float Height { get; set; }

    public float MinDepth { get; set; }

    public float MaxDepth { get; set; }

    public D3D11Viewport(
        float topLeftX,
        float topLeftY,
        float width,
        float height,
        float minDepth,
        float maxDepth)
    {
        TopLeftX = topLeftX;
        TopLeftY = topLeftY;
        Width = width;
        Height = height;
        MinDepth = minDepth;
        MaxDepth = maxDepth;
    }
}
