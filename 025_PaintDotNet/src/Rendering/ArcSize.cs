namespace PaintDotNet.Rendering
{
    /// <summary>
    /// Which of the two possible arcs between two points on an ellipse is meant: the one that spans
    /// less than 180 degrees, or the one that spans more. The values are those of
    /// <c>D2D1_ARC_SIZE</c>.
    /// </summary>
    public enum ArcSize
    {
        Small = 0,
        Large = 1,
    }
}
