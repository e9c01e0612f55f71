namespace PaintDotNet.Direct2D
{
    /// <summary>
    /// Describes a brush (solid colour, gradient or bitmap brush): its CreateResource makes an <see cref="IBrush"/>, which a drawing context
    /// looks up in its resource cache before creating it again.
    /// </summary>
    public interface IBrushSource
        : IDirect2DResourceSource
    {
    }
}
