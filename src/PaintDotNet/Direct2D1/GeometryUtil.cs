/*
 * Makes independent copies of Direct2D geometries by rebuilding them with a given factory. The
 * public Clone probes the geometry for each supported geometry interface in turn and forwards it
 * to the matching private overload. Group and transformed geometries recurse through it for their
 * children, so nested structures are copied to any depth.
 */
using PaintDotNet.ComponentModel;
using System.Diagnostics;

namespace PaintDotNet.Direct2D1
{
    internal static class GeometryUtil
    {
        public static IGeometry Clone(IDirect2DFactory factory, IGeometry geometry)
        {
            // Each probe yields a temporary reference that its using block releases after the
            // clone is made. The first interface that matches decides the overload.
            using (var eg = geometry.TryCastOrCreateRefUnsafe<IEllipseGeometry>())
            {
                if (eg.HasRef)
                {
                    return Clone(factory, eg.Ref);
                }
            }

            using (var gg = geometry.TryCastOrCreateRefUnsafe<IGeometryGroup>())
            {
                if (gg.HasRef)
                {
                    return Clone(factory, gg.Ref);
                }
            }

            using (var pg = geometry.TryCastOrCreateRefUnsafe<IPathGeometry>())
            {
                if (pg.HasRef)
                {
                    return Clone(factory, pg.Ref);
                }
            }

            using (var rg = geometry.TryCastOrCreateRefUnsafe<IRectangleGeometry>())
            {
                if (rg.HasRef)
                {
                    return Clone(factory, rg.Ref);
                }
            }

            using (var rg = geometry.TryCastOrCreateRefUnsafe<IRoundedRectangleGeometry>())
            {
                if (rg.HasRef)
                {
                    return Clone(factory, rg.Ref);
                }
            }

            using (var tg = geometry.TryCastOrCreateRefUnsafe<ITransformedGeometry>())
            {
                if (tg.HasRef)
                {
                    return Clone(factory, tg.Ref);
                }
            }

            // A geometry that implements none of the six interfaces ends here.
            throw new UnreachableException();
        }

        private static IEllipseGeometry Clone(IDirect2DFactory factory, IEllipseGeometry geometry)
        {
            var clone = factory.CreateEllipseGeometry(geometry.Ellipse);
            return clone;
        }

        private static IGeometryGroup Clone(IDirect2DFactory factory, IGeometryGroup geometry)
        {
            // Children are cloned one by one, so a group of three paths yields three new path
            // geometries inside a new group with the original fill mode.
            var clonedGeometries = new IGeometry[geometry.SourceGeometries.Count];
            for (int i = 0; i < clonedGeometries.Length; ++i)
            {
                clonedGeometries[i] = Clone(factory, geometry.SourceGeometries[i])!;
            }

            var clone = factory.CreateGeometryGroup(geometry.FillMode, clonedGeometries);
            return clone;
        }

        private static IPathGeometry Clone(IDirect2DFactory factory, IPathGeometry geometry)
        {
            // The source replays its figures into the new path's sink, and Close finishes the
            // path.
            var clone = factory.CreatePathGeometry();
            using var sink = clone.Open();
            geometry.Stream(sink);
            sink.Close();

            return clone;
        }

        private static IRectangleGeometry Clone(IDirect2DFactory factory, IRectangleGeometry geometry)
        {
            var clone = factory.CreateRectangleGeometry(geometry.Rect);
            return clone;
        }

        private static IRoundedRectangleGeometry Clone(IDirect2DFactory factory, IRoundedRectangleGeometry geometry)
        {
            var clone = factory.CreateRoundedRectangleGeometry(geometry.RoundedRect);
            return clone;
        }

        private static ITransformedGeometry Clone(IDirect2DFactory factory, ITransformedGeometry geometry)
        {
            // The source geometry is cloned first and then wrapped with the same transform matrix.
            var clonedSource = Clone(factory, geometry.SourceGeometry)!;
            var clone = factory.CreateTransformedGeometry(clonedSource, geometry.Transform);
            return clone;
        }
    }
}
