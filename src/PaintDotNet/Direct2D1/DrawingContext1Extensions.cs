/*
 * Adds a DrawGeometryRealization overload that takes resource providers. The drawing context first
 * turns each provider into a concrete realization and brush, then calls the IDrawingContext1
 * method that takes those objects.
 */
using PaintDotNet.Imaging;
using PaintDotNet.ObjectModel;
using System.Numerics;
using PaintDotNet.Direct2D;

namespace PaintDotNet.Direct2D1
{
    internal static class DrawingContext1Extensions
    {
        public static void DrawGeometryRealization(this IDrawingContext1 dc, IResourceProvider<IGeometryRealization> geometryRealization, IResourceProvider<IBrush> brush)
        {
            IGeometryRealization geometryRealizationRef = dc.GetCachedOrCreateResource(geometryRealization);
            IBrush brushRef = dc.GetCachedOrCreateResource(brush);
            dc.DrawGeometryRealization(geometryRealizationRef, brushRef);
        }
    }
}
