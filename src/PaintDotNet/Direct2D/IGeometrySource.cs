namespace PaintDotNet.Direct2D
{
    /// <summary>
    /// Describes a geometry, on any factory: its CreateResource makes an <see cref="IGeometry"/>, which a drawing context
    /// looks up in its resource cache before creating it again.
    /// </summary>
    public interface IGeometrySource
        : IDirect2DResourceSource
    {
    }
}
