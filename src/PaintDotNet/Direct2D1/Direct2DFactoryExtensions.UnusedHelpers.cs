using System;
using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;
using PaintDotNet.DirectWrite;
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1
{
    /// <summary>
    /// Extensions specific to/related to working with <see cref="IDirect2DFactory"/>.
    /// </summary>
    public static partial class Direct2DFactoryExtensions
    {
        /// <summary>
        /// Two wrappers are the same factory if they share the underlying COM object. Otherwise the
        /// test falls back to comparing the innermost references.
        /// </summary>
        internal static bool IsSameFactory(this IDirect2DFactory factory1, IDirect2DFactory? factory2)
        {
            using var d2dFactory1ComRef = factory1.TryCastOrCreateRefUnsafe<Interop.IComObjectRef>();

            if (d2dFactory1ComRef.Ref is not null)
            {
                // The second factory is probed only when the first is COM-backed, since comparing
                // COM identity needs both.
                using var d2dFactory2ComRef = factory2.TryCastOrCreateRefUnsafe<Interop.IComObjectRef>();

                if (d2dFactory2ComRef.Ref is not null)
                {
                    return Interop.ComObjectRefExtensions.IsSameComObject(
                        d2dFactory1ComRef.Ref,
                        d2dFactory2ComRef.Ref);
                }
            }

            return factory1.InnermostRefEquals(factory2);
        }

        /// <summary>
        /// Combines a <see cref="IGeometry"/> with another <see cref="IGeometry"/> respecting
        /// any transforms on <paramref name="inputGeometryTransform"/>.
        /// </summary>
        /// <param name="factory">The factory to create the new piece geometry with.</param>
        /// <param name="sourceGeometry">The source geometry to combine with the <paramref name="inputGeometry"/>.</param>
        /// <param name="inputGeometry">The geometry to combine with the source.</param>
        /// <param name="combineMode">The combine mode to apply when combining.</param>
        /// <param name="inputGeometryTransform">The transform to apply to the input geometry; pass null to have no transform applied.</param>
        /// <param name="flatteningTolerance">
        /// The maximum allowed distance (measured in DIPs) between any point on the curve and any point on
        /// the flattened line segments. A smaller flattening tolerance will result in smoother curves, but
        /// more line segments.
        /// </param>
        public static IPathGeometry CombineGeometries(
            this IDirect2DFactory factory,
            IGeometry sourceGeometry,
            IGeometry inputGeometry,
            GeometryCombineMode combineMode,
            in Matrix3x2Float? inputGeometryTransform = null,
            float? flatteningTolerance = null)
        {
            Validate.Begin()
                .IsNotNull(factory)
                .IsNotNull(sourceGeometry)
                .Check();

            // The returned geometry is owned by the caller; the sink is only used while it is
            // being populated.
            var combinedGeometry = factory.CreatePathGeometry();

            using (var geometrySink = combinedGeometry.Open())
            {
                // A null transform applies no transform to the input geometry. A null tolerance
                // leaves the default flattening tolerance in effect.
                sourceGeometry.CombineWithGeometry(geometrySink,
                                                   inputGeometry,
                                                   combineMode,
                                                   in inputGeometryTransform,
                                                   flatteningTolerance);
                // Close must be called before the sink is disposed for the geometry to be
                // finalized. Disposal alone, reached through an exception, leaves it unclosed.
                geometrySink.Close();
            }

            return combinedGeometry;
        }

        public static IGeometry CreateGeometryFromTextLayout(
            this IDirect2DFactory factory,
            ITextLayout textLayout,
            float originX = 0f,
            float originY = 0f,
            bool isPixelSnappingDisabled = false,
            in Matrix3x2Float? transform = null,
            float pixelsPerDip = 1f)
        {
            // The scalar origin is packed into a point and forwarded; all other arguments pass
            // through unchanged.
            return CreateGeometryFromTextLayout(factory, textLayout, new Point2Float(originX, originY), isPixelSnappingDisabled, in transform, pixelsPerDip);
        }

        /// <summary>
        /// Creates a new <see cref="IPathGeometry"/> and then invokes the given,
        /// callback which may populate the geometry sink via
        /// <see cref="IPathGeometry.Open"/>.
        /// </summary>
        internal static IPathGeometry CreatePathGeometry(this IDirect2DFactory factory, Action<IGeometrySink> sinkCallback)
        {
            var geometry = factory.CreatePathGeometry();

            using (var sink = geometry.Open())
            {
                // If the callback throws, the sink is still disposed but not closed, and the
                // geometry is not returned.
                sinkCallback(sink);
                sink.Close();
            }

            return geometry;
        }
    }
}
