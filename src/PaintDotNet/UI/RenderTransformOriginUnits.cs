namespace PaintDotNet.UI
{
    /// <summary>
    /// How an element's render transform origin is read: as a fraction of its size (0.5, 0.5 is
    /// the centre) or as a point in its own coordinates.
    /// </summary>
    internal enum RenderTransformOriginUnits
    {
        Proportional,
        Absolute
    }
}
