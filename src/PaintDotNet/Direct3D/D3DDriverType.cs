namespace PaintDotNet.Direct3D;

/// <summary>
/// The kind of driver a Direct3D device is created on; values equal the native D3D_DRIVER_TYPE.
/// Unknown is required when an adapter is given explicitly.
/// </summary>
public enum D3DDriverType
{
    Unknown = 0,
    Hardware = 1,
    Reference = 2,
    Null = 3,
    Software = 4,
    Warp = 5,
}
