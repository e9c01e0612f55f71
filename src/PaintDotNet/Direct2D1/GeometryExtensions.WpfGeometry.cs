/*
 * Extension that converts a Direct2D geometry into a WPF geometry, rejecting null before handing
 * the work to Direct2DToWpfGeometryConverter.
 */
using PaintDotNet.Diagnostics;
using System;

namespace PaintDotNet.Direct2D1
{
    public static partial class GeometryExtensions
    {
        public static System.Windows.Media.Geometry ToWpfGeometry(this IGeometry geometry)
        {
            Validate.IsNotNull(geometry);
            return Direct2DToWpfGeometryConverter.Convert(geometry);
        }
    }
}
