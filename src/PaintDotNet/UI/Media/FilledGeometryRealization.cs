/*
 * Turns a Geometry into a Direct2D filled geometry realization. The source geometry's Direct2D
 * resource comes from the resource cache, and the device context realizes it at the requested
 * flattening tolerance.
 */
using PaintDotNet.ObjectModel;
using System.Windows;

namespace PaintDotNet.UI.Media;

internal sealed class FilledGeometryRealization
    : GeometryRealization
{
    public FilledGeometryRealization()
    {
    }

    public FilledGeometryRealization(Geometry geometry)
    {
        Geometry = geometry;
    }

    protected override Freezable CreateInstanceCore()
    {
        return new FilledGeometryRealization();
    }

    protected override Direct2D1.IGeometryRealization CreateDirect2DResource(IServiceProvider services)
    {
        var deviceContext = services.GetRequiredService<Direct2D1.IDeviceContext>();
        var resourceCache = services.GetRequiredService<IResourceCache>();
        var resource = resourceCache.GetCachedOrCreateResource(Geometry);
        // Clamps the tolerance from below; for example, a FlatteningTolerance of 0 is raised to
        // Geometry.MinFlatteningTolerance.
        var flatteningTolerance = Math.Max(FlatteningTolerance, Geometry.MinFlatteningTolerance);
        var newGeometryRealization = deviceContext.CreateFilledGeometryRealization(
            resource,
            (float)flatteningTolerance);

        return newGeometryRealization;
    }
}
