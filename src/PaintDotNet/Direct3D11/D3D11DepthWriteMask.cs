namespace PaintDotNet.Direct3D11;

/// <summary>
/// Whether the depth test writes the depth buffer; values equal the native D3D11_DEPTH_WRITE_MASK.
/// </summary>
public enum D3D11DepthWriteMask
{
    Zero = 0,
    All = 1,
}
