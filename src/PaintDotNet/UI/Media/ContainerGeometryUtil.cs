/*
 * ContainerGeometryUtil unwraps nested container geometries down to the innermost geometry that is
 * not a container. It returns that geometry together with the product of every wrapper's transform
 * along the way.
 */
using PaintDotNet.Diagnostics;
using PaintDotNet.Rendering;
using System.Numerics;

namespace PaintDotNet.UI.Media
{
    internal static class ContainerGeometryUtil
    {
        public static (Geometry, Matrix3x2Double) GetInnerGeometry(Geometry geometry)
        {
            Validate.IsNotNull(geometry, nameof(geometry));

            if (geometry is IContainerGeometry containerGeometry)
            {
                Matrix3x2Double transform = geometry.Transform.Value;
                Geometry innerGeometry;
                Matrix3x2Double innerTransform;

                (innerGeometry, innerTransform) = GetInnerGeometry(containerGeometry.Geometry);
                // The inner result goes on the left and this wrapper's transform on the right. For
                // A wrapping B wrapping a leaf, the result is B.Transform × A.Transform. The
                // leaf's own Transform is not included, because the leaf case returns Identity.
                innerTransform = innerTransform * transform;

                return (innerGeometry, innerTransform);
            }
            else
            {
                return (geometry, Matrix3x2Double.Identity);
            }
        }
    }
}
