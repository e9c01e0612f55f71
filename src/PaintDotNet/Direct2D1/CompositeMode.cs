namespace PaintDotNet.Direct2D1;

/// <summary>
/// How a source image is composited onto the target; the values are those of
/// <c>D2D1_COMPOSITE_MODE</c>, so a value passes to the native call by a plain cast.
/// </summary>
public enum CompositeMode
{
    SourceOver = 0,
    DestinationOver = 1,
    SourceIn = 2,
    DestinationIn = 3,
    SourceOut = 4,
    DestinationOut = 5,
    SourceAtop = 6,
    DestinationAtop = 7,
    Xor = 8,
    Plus = 9,
    SourceCopy = 10,
    /// <summary>
    /// Like <see cref="SourceCopy"/>, but only inside the bounds of the source image.
    /// </summary>
    BoundedSourceCopy = 11,
    MaskInvert = 12,
}
