using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1
{
    public static partial class GeometryExtensions
    {
        /// <summary>
        /// The combination of this geometry with inputGeometry (inputGeometryTransform applied to
        /// the latter first) as a new path geometry of the factory that created this one, which the
        /// caller owns; neither source is changed.
        /// </summary>
        public static IPathGeometry CombineWithGeometry(
            this IGeometry geometry,
            IGeometry inputGeometry,
            GeometryCombineMode combineMode,
            in Matrix3x2Float? inputGeometryTransform = null,
            float? flatteningTolerance = null)
        {
            IPathGeometry result = geometry.Factory.CreatePathGeometry();
            using (IGeometrySink geometrySink = result.Open())
            {
                geometry.CombineWithGeometry(geometrySink, inputGeometry, combineMode, in inputGeometryTransform, flatteningTolerance);
                geometrySink.Close();
            }

            return result;
        }
    }
}
