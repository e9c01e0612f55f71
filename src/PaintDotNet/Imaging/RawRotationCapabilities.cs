namespace PaintDotNet.Imaging;

/// <summary>
/// How far a raw codec can rotate an image; values equal the native WICRawRotationCapabilities.
/// </summary>
public enum RawRotationCapabilities
{
    NotSupported = 0,
    GetSupported = 1,
    NinetyDegreesSupported = 2,
    FullySupported = 3,
}
