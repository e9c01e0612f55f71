namespace PaintDotNet.Direct2D
{
    /// <summary>
    /// Describes a layer: its CreateResource makes an <see cref="ILayer"/>, which a drawing context
    /// looks up in its resource cache before creating it again.
    /// </summary>
    public interface ILayerSource
        : IDirect2DResourceSource
    {
    }
}
