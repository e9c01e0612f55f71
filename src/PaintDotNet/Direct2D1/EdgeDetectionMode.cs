namespace PaintDotNet.Direct2D1;

/// <summary>
/// The kernel of the edge detection effect; the values are those of <c>D2D1_EDGEDETECTION_MODE</c>.
/// </summary>
public enum EdgeDetectionMode
{
    Sobel = 0,
    Prewitt = 1,
}
