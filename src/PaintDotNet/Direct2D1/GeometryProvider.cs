/*
 * Turns a Direct2D geometry tree into a flat command buffer of tagged records, which can be saved
 * to a stream, loaded back, and rebuilt into a new geometry on a chosen factory. Writing is
 * depth-first: a group record carries its child count and is followed by each child's records, and
 * a transformed record is followed by its source's records. Paths are stored as the saved bytes of
 * a geometry sink buffer. Save writes a type cookie ahead of the buffer, and Load checks that
 * cookie before reading anything else. As a resource provider it reports version 0 and never
 * updates a resource in place.
 */
using System;
using PaintDotNet.ComponentModel;
using PaintDotNet.IO;
using PaintDotNet.ObjectModel;

namespace PaintDotNet.Direct2D1
{
    internal sealed partial class GeometryProvider
        : RefTrackedObject, IResourceProvider<IGeometry>
    {
        /// <summary>
        /// Owned by this instance and freed in Dispose; holds the records in the order
        /// WriteGeometry emitted them.
        /// </summary>
        private CommandBuffer<GeometryType> buffer;

        /// <summary>
        /// For example, a transformed ellipse produces two records: Transformed(matrix), then
        /// Ellipse(ellipse).
        /// </summary>
        public static GeometryProvider Create(IGeometry geometry)
        {
            var buffer = new CommandBuffer<GeometryType>();
            WriteGeometry(buffer, geometry);

            return new GeometryProvider(buffer);
        }

        public static GeometryProvider Create(PaintDotNet.UI.Media.Geometry geometry)
        {
            // The cached Direct2D geometry is released when this method returns; by then Create
            // has copied its contents into the buffer.
            using var direct2DGeometry = geometry.GetCachedDirect2DGeometry();
            return Create(direct2DGeometry);
        }

        /// <summary>
        /// Generated once per instance, so two providers built from the same geometry still have
        /// different resource IDs.
        /// </summary>
        private readonly ResourceID resourceID = ResourceID.Generate();

        private GeometryProvider(CommandBuffer<GeometryType> buffer)
        {
            this.buffer = buffer;
        }

        protected override void Dispose(bool disposing)
        {
            DisposableUtil.Free(ref this.buffer, disposing);

            base.Dispose(disposing);
        }

        public IGeometry ToDirect2DGeometry()
        {
            return ToDirect2DGeometry(Direct2DFactory1.PerThread);
        }

        public IGeometry ToDirect2DGeometry(IDirect2DFactory1 factory)
        {
            // A fresh enumerator starts at the first record; it is passed by ref so ReadGeometry
            // advances one shared position.
            var enumerator = this.buffer.GetEnumerator();
            return ReadGeometry(factory, ref enumerator);
        }

        /// <summary>
        /// Derived from the type name. Save writes it first and Load requires it, so a stream saved
        /// by another type is rejected.
        /// </summary>
        private static readonly uint typeCookie = HashCodeUtil.GetTypeNameCookie<GeometryProvider>();

        public static GeometryProvider Load(System.IO.Stream input)
        {
            uint? cookie = input.TryReadUInt32();
            // A missing cookie or one that does not match throws FormatException before any buffer
            // data is read.
            if (cookie is null || cookie.Value != typeCookie)
            {
                throw new FormatException();
            }

            var buffer = CommandBuffer<GeometryType>.Load(input);
            return new GeometryProvider(buffer);
        }

        public void Save(System.IO.Stream output)
        {
            output.WriteUInt32(typeCookie);
            this.buffer.Save(output);
        }

        /// <summary>
        /// Each member tags one kind of record in the command buffer, and Save writes that buffer
        /// to the stream.
        /// </summary>
        enum GeometryType
            : int
        {
            Ellipse,
            Group,
            Path,
            Rectangle,
            RoundedRectangle,
            Transformed
        }

        /// <summary>
        /// Each interface is tried in turn, and the first match writes its records and returns.
        /// Each cast reference is disposed at the end of its using block. A geometry that matches
        /// none of the six interfaces throws ArgumentException.
        /// </summary>
        private static void WriteGeometry(CommandBuffer<GeometryType> buffer, IGeometry geometry)
        {
            using (var ero = geometry.TryCastOrCreateRef<IEllipseGeometry>())
            {
                if (ero.Ref is not null)
                {
                    WriteEllipseGeometry(buffer, ero.Ref);
                    return;
                }
            }

            using (var ero = geometry.TryCastOrCreateRef<IGeometryGroup>())
            {
                if (ero.Ref is not null)
                {
                    WriteGeometryGroup(buffer, ero.Ref);
                    return;
                }
            }

            using (var ero = geometry.TryCastOrCreateRef<IPathGeometry>())
            {
                if (ero.Ref is not null)
                {
                    WritePathGeometry(buffer, ero.Ref);
                    return;
                }
            }

            using (var ero = geometry.TryCastOrCreateRef<IRectangleGeometry>())
            {
                if (ero.Ref is not null)
                {
                    WriteRectangleGeometry(buffer, ero.Ref);
                    return;
                }
            }

            using (var ero = geometry.TryCastOrCreateRef<IRoundedRectangleGeometry>())
            {
                if (ero.Ref is not null)
                {
                    WriteRoundedRectangleGeometry(buffer, ero.Ref);
                    return;
                }
            }

            using (var ero = geometry.TryCastOrCreateRef<ITransformedGeometry>())
            {
                if (ero.Ref is not null)
                {
                    WriteTransformedGeometry(buffer, ero.Ref);
                    return;
                }
            }

            throw new ArgumentException();
        }

        private static void WriteEllipseGeometry(CommandBuffer<GeometryType> buffer, IEllipseGeometry ellipseGeometry)
        {
            buffer.AddCommand(GeometryType.Ellipse, ellipseGeometry.Ellipse);
        }

        private static void WriteGeometryGroup(CommandBuffer<GeometryType> buffer, IGeometryGroup geometryGroup)
        {
            // The count is written before the children so that a reader knows how many child
            // records follow. For example, a group holding a rectangle and an ellipse is written
            // as Group(fillMode, 2), Rectangle, Ellipse.
            int sourceGeometryCount = geometryGroup.SourceGeometries.Count;
            buffer.AddCommand(GeometryType.Group, (geometryGroup.FillMode, sourceGeometryCount));

            for (int i = 0; i < sourceGeometryCount; ++i)
            {
                WriteGeometry(buffer, geometryGroup.SourceGeometries[i]);
            }
        }

        private static void WritePathGeometry(CommandBuffer<GeometryType> buffer, IPathGeometry pathGeometry)
        {
            // Stream replays the path into the sink, and Close completes it; both must happen
            // before the sink can be saved.
            using var geometrySinkBuffer = new GeometrySinkBuffer(true);
            pathGeometry.Stream(geometrySinkBuffer);
            geometrySinkBuffer.Close();

            using var ms = new System.IO.MemoryStream();
            geometrySinkBuffer.Save(ms);

            // The MemoryStream's internal array can be longer than the bytes written. The span is
            // therefore cut to ms.Length, and this check guarantees that the cast to int succeeds.
            if (ms.Length > int.MaxValue)
            {
                throw new OverflowException();
            }

            // Caution: we ensured above that ms.Length will fit within an int type.
            var span = new ReadOnlySpan<byte>(ms.GetBuffer()).Slice(0, checked((int)ms.Length));
            buffer.AddCommand(GeometryType.Path, span);
        }

        private static void WriteRectangleGeometry(CommandBuffer<GeometryType> buffer, IRectangleGeometry rectangleGeometry)
        {
            buffer.AddCommand(GeometryType.Rectangle, rectangleGeometry.Rect);
        }

        private static void WriteRoundedRectangleGeometry(CommandBuffer<GeometryType> buffer, IRoundedRectangleGeometry roundedRectangleGeometry)
        {
            buffer.AddCommand(GeometryType.RoundedRectangle, roundedRectangleGeometry.RoundedRect);
        }

        private static void WriteTransformedGeometry(CommandBuffer<GeometryType> buffer, ITransformedGeometry transformedGeometry)
        {
            // The matrix is written before the source geometry, so a reader takes the transform
            // first and then exactly one nested geometry.
            buffer.AddCommand(GeometryType.Transformed, transformedGeometry.Transform);
            WriteGeometry(buffer, transformedGeometry.SourceGeometry);
        }

        #region Implementation of IResourceProvider
        ResourceID IResourceProvider.ResourceID => this.resourceID;
        /// <summary>
        /// The version never changes, and CanUpdateResource always returns false, so UpdateResource
        /// is not expected to run and throws if it is called.
        /// </summary>
        long IResourceProvider.ResourceVersion => 0;

        IObjectRef IResourceProvider.CreateResource(IServiceProvider services)
        {
            // Each call builds a new geometry from the buffer, using the factory that the services
            // supply.
            var factory = services.GetService<IDirect2DFactory1>();
            return ToDirect2DGeometry(factory);
        }

        bool IResourceProvider.CanUpdateResource(IObjectRef resource, long oldVersion)
        {
            return false;
        }

        void IResourceProvider.UpdateResource(IServiceProvider services, IObjectRef resource, long oldVersion)
        {
            throw new InvalidOperationException();
        }
        #endregion
    }
}
