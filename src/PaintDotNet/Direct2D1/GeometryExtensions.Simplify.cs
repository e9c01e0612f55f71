using PaintDotNet.Diagnostics;

namespace PaintDotNet.Direct2D1;

public static partial class GeometryExtensions
{
    /// <summary>
    /// A new path geometry holding the geometry simplified (curves flattened into lines with the
    /// Lines option) at the given flattening tolerance. The caller owns the result.
    /// </summary>
    public static IGeometry Simplify(this IGeometry geometry, GeometrySimplificationOption simplificationOption, float tolerance)
    {
        Validate.IsNotNull(geometry, "geometry");

        IPathGeometry pathGeometry = geometry.Factory.CreatePathGeometry();

        using (IGeometrySink sink = pathGeometry.Open())
        {
            geometry.Simplify(sink, simplificationOption, worldTransform: null, flatteningTolerance: tolerance);
            sink.Close();
        }

        return pathGeometry;
    }
}
