namespace PaintDotNet.Direct2D1;

/// <summary>
/// Managed representation of <c>D2D1_MORPHOLOGY_MODE</c>.
/// </summary>
public enum MorphologyMode
{
    /// <summary>
    /// Erode shrinks bright regions and Dilate grows them.
    /// </summary>
    Erode = 0,
    Dilate = 1,
}
