namespace PaintDotNet.Direct2D
{
    /// <summary>
    /// Describes a geometry realization on the drawing context's device: its CreateResource makes an <see cref="IGeometryRealization"/>, which a drawing context
    /// looks up in its resource cache before creating it again.
    /// </summary>
    public interface IGeometryRealizationSource
        : IDirect2DResourceSource
    {
    }
}
