using System.Windows.Media;
using PaintDotNet.Collections;
using PaintDotNet.Rendering;
using D2DFillMode = PaintDotNet.Direct2D1.FillMode;

namespace PaintDotNet.Direct2D1
{
    /// <summary>
    /// The two toolkit geometries made of other geometries: each child is converted, then joined
    /// the way the toolkit joins them, and the container's own Transform goes on last.
    /// </summary>
    internal static partial class WpfToDirect2DGeometryConverter
    {
        private static IGeometry ConvertImpl(
            IDirect2DFactory d2dFactory,
            CombinedGeometry combinedGeometry,
            float? flatteningTolerance)
        {
            using IGeometry geometry1 = Convert(d2dFactory, combinedGeometry.Geometry1 ?? Geometry.Empty, flatteningTolerance);
            using IGeometry geometry2 = Convert(d2dFactory, combinedGeometry.Geometry2 ?? Geometry.Empty, flatteningTolerance);

            // The toolkit's combine modes have Direct2D's values and order.
            IPathGeometry combined = d2dFactory.CreatePathGeometry();
            using (IGeometrySink geometrySink = combined.Open())
            {
                geometry1.CombineWithGeometry(
                    geometrySink,
                    geometry2,
                    (Rendering.GeometryCombineMode)combinedGeometry.GeometryCombineMode,
                    null,
                    flatteningTolerance);
                geometrySink.Close();
            }

            IGeometry result = combined;
            EnsureTransformed(d2dFactory, ref result, combinedGeometry.Transform);
            return result;
        }

        private static IGeometry ConvertImpl(
            IDirect2DFactory d2dFactory,
            GeometryGroup geometryGroup,
            float? flatteningTolerance)
        {
            GeometryCollection children = geometryGroup.Children;
            int count = children?.Count ?? 0;
            IGeometry[] converted = new IGeometry[count];
            try
            {
                for (int i = 0; i < count; ++i)
                {
                    converted[i] = Convert(d2dFactory, children![i], flatteningTolerance);
                }

                // The toolkit's fill rules have Direct2D's fill modes' values (EvenOdd is
                // Alternate, Nonzero is Winding).
                IGeometry result = d2dFactory.CreateGeometryGroup((D2DFillMode)geometryGroup.FillRule, converted);
                EnsureTransformed(d2dFactory, ref result, geometryGroup.Transform);
                return result;
            }
            finally
            {
                // The group holds its own references to its children.
                foreach (IGeometry? child in converted)
                {
                    child?.Dispose();
                }
            }
        }
    }
}
