namespace PaintDotNet.Imaging;

/// <summary>
/// Describes the alpha mixture (transparency/translucency) of an image.
/// </summary>
internal enum ImageAlphaMixture
{
    /// <summary>
    /// All pixels are opaque (their alpha channel equals 255).
    /// </summary>
    AllOpaque,

    /// <summary>
    /// All pixels are the same size (32-bits), and are fully opaque (their alpha channel equals 255)
    /// or fully transparent (their alpha channel equals 0).
    /// </summary>
    AllOpaqueOrTransparent,

    /// <summary>
    /// None of the above.
    /// </summary>
    Other,
}
