namespace PaintDotNet.Imaging;

/// <summary>
/// Specifies the level of support for raw processing operations.
/// </summary>
public enum RawCapabilities
{
    /// <summary>
    /// The values rise with the level of support (0, 1, 2), so comparisons such as &gt;=
    /// GetSupported work.
    /// </summary>
    NotSupported,
    GetSupported,
    FullySupported,
}
