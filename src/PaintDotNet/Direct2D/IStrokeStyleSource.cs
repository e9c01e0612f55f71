namespace PaintDotNet.Direct2D
{
    /// <summary>
    /// Describes a stroke style (caps, join, dashes): its CreateResource makes an <see cref="IStrokeStyle"/>, which a drawing context
    /// looks up in its resource cache before creating it again.
    /// </summary>
    public interface IStrokeStyleSource
        : IDirect2DResourceSource
    {
    }
}
