namespace PaintDotNet.Rendering
{
    /// <summary>
    /// The direction in which an arc is swept from its start point to its end point; the values are
    /// those of <c>D2D1_SWEEP_DIRECTION</c>.
    /// </summary>
    public enum SweepDirection
    {
        Counterclockwise = 0,
        Clockwise = 1,
    }
}
