namespace PaintDotNet.Direct3D11;

/// <summary>
/// The kind of resource an unordered-access view sees; values equal the native D3D11_UAV_DIMENSION.
/// </summary>
public enum D3D11UavDimension
{
    Unknown = 0,
    Buffer = 1,
    Texture1D = 2,
    Texture1DArray = 3,
    Texture2D = 4,
    Texture2DArray = 5,
    Texture3D = 8,
}
