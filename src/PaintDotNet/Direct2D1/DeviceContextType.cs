namespace PaintDotNet.Direct2D1;

/// <summary>
/// Whether a device context renders with the GPU or on the CPU; the values are those of
/// <c>D2D1_RENDER_TARGET_TYPE</c>.
/// </summary>
public enum DeviceContextType
{
    /// <summary>
    /// Direct2D chooses: the GPU where it can, else the CPU.
    /// </summary>
    Default = 0,

    Software = 1,
    Hardware = 2,

    /// <summary>
    /// For a context that draws into a bitmap in memory: the bitmap's own kind decides, as with
    /// <see cref="Default"/>.
    /// </summary>
    Bitmap = Default,
}
