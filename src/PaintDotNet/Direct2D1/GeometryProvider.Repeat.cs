/*
 * Records a Direct2D geometry tree as a flat CommandBuffer of tagged commands, so it can be saved
 * to a stream, loaded back behind a type cookie, and replayed into a new geometry through any
 * factory. WriteGeometry picks a command by testing the geometry against each supported interface.
 * It recurses into the children of groups and into the source of transformed geometries, so a tree
 * is written depth-first. Path geometries are streamed into a GeometrySinkBuffer and stored as one
 * byte blob. As a resource provider, its version is fixed at 0 and it refuses updates, so a cached
 * geometry is only ever created.
 */
using System;
using System.IO;
using PaintDotNet.Collections;
using PaintDotNet.ComponentModel;
using PaintDotNet.IO;
using PaintDotNet.ObjectModel;
using PaintDotNet.Rendering;
using UI = PaintDotNet.UI.Media;

namespace PaintDotNet.Direct2D1
{
    internal sealed partial class GeometryProvider
        : RefTrackedObject
        , IResourceProvider<IGeometry>
    {
        /// <summary>
        /// The geometry is encoded right away; the provider keeps only the command buffer, not the
        /// source object.
        /// </summary>
        public static GeometryProvider Create(IGeometry geometry)
        {
            var buffer = new CommandBuffer<GeometryType>();
            WriteGeometry(buffer, geometry);
            return new GeometryProvider(buffer);
        }

        public static GeometryProvider Create(UI.Geometry geometry)
        {
            // The cached Direct2D geometry is held only while it is encoded and is disposed when
            // this method returns.
            using var geometryRef = geometry.GetCachedDirect2DGeometry();
            return Create(geometryRef);
        }

        private CommandBuffer<GeometryType> buffer;
        private readonly ResourceID resourceID = ResourceID.Generate();

        private GeometryProvider(CommandBuffer<GeometryType> buffer)
            : base()
        {
            this.buffer = buffer;
        }

        protected override void Dispose(bool disposing)
        {
            this.buffer.FreeRef(ref this.buffer, disposing);
            base.Dispose(disposing);
        }

        public IGeometry ToDirect2DGeometry()
        {
            return this.ToDirect2DGeometry(Direct2DFactory.PerThread);
        }

        public IGeometry ToDirect2DGeometry(IDirect2DFactory factory)
        {
            // A fresh enumerator is taken on each call, so the same buffer can be replayed many
            // times and each call builds a new geometry.
            var reader = this.buffer.GetEnumerator();
            return ReadGeometry(factory, ref reader);
        }

        public static GeometryProvider Load(Stream input)
        {
            // The cookie is read before the buffer; a short stream or a different cookie raises
            // FormatException, so data written by another type is rejected.
            var readTypeCookie = input.TryReadValue<UInt128>();
            if (readTypeCookie is null || readTypeCookie.Value != TypeCookie)
            {
                throw new FormatException();
            }

            CommandBuffer<GeometryType> buffer = CommandBuffer<GeometryType>.Load(input);
            return new GeometryProvider(buffer);
        }

        public void Save(Stream output)
        {
            // The cookie goes first, matching the order in which Load reads it back.
            output.WriteValue(TypeCookie);
            this.buffer.Save(output);
        }

        /// <summary>
        /// Derived from this type's name with HashCodeUtil, so the value is the same for every
        /// stream this type writes.
        /// </summary>
        private static readonly UInt128 TypeCookie = HashCodeUtil.GetTypeNameCookie<GeometryProvider>();

        /// <summary>
        /// Tags that identify each command in the buffer and choose how its payload is read.
        /// </summary>
        private enum GeometryType
        {
            Ellipse,
            Group,
            Path,
            Rectangle,
            RoundedRectangle,
            Transformed,
        }

        /// <summary>
        /// Each interface is tried in turn and the first cast that succeeds decides the command;
        /// each handle is disposed when the method returns. A geometry that matches none of the six
        /// raises ArgumentException.
        /// </summary>
        private static void WriteGeometry(CommandBuffer<GeometryType> buffer, IGeometry geometry)
        {
            using ByRefHandle<IEllipseGeometry> ellipseGeometry = geometry.TryCastOrCreateRefUnsafe<IEllipseGeometry>();
            if (ellipseGeometry.Ref is not null)
            {
                WriteEllipseGeometry(buffer, ellipseGeometry.Ref);
                return;
            }

            using ByRefHandle<IGeometryGroup> geometryGroup = geometry.TryCastOrCreateRefUnsafe<IGeometryGroup>();
            if (geometryGroup.Ref is not null)
            {
                WriteGeometryGroup(buffer, geometryGroup.Ref);
                return;
            }

            using ByRefHandle<IPathGeometry> pathGeometry= geometry.TryCastOrCreateRefUnsafe<IPathGeometry>();
            if (pathGeometry.Ref is not null)
            {
                WritePathGeometry(buffer, pathGeometry.Ref);
                return;
            }

            using ByRefHandle<IRectangleGeometry> rectangleGeometry = geometry.TryCastOrCreateRefUnsafe<IRectangleGeometry>();
            if (rectangleGeometry.Ref is not null)
            {
                WriteRectangleGeometry(buffer, rectangleGeometry.Ref);
                return;
            }

            using ByRefHandle<IRoundedRectangleGeometry> roundedRectangleGeometry = geometry.TryCastOrCreateRefUnsafe<IRoundedRectangleGeometry>();
            if (roundedRectangleGeometry.Ref is not null)
            {
                WriteRoundedRectangleGeometry(buffer, roundedRectangleGeometry.Ref);
                return;
            }

            using ByRefHandle<ITransformedGeometry> transformedGeometry = geometry.TryCastOrCreateRefUnsafe<ITransformedGeometry>();
            if (transformedGeometry.Ref is not null)
            {
                WriteTransformedGeometry(buffer, transformedGeometry.Ref);
                return;
            }

            throw new ArgumentException("unrecognized geometry type '" + geometry.GetType().FullName + "'", nameof(geometry));
        }

        private static void WriteEllipseGeometry(CommandBuffer<GeometryType> buffer, IEllipseGeometry ellipseGeometry)
        {
            buffer.AddCommand(GeometryType.Ellipse, ellipseGeometry.Ellipse);
        }

        private static void WriteGeometryGroup(CommandBuffer<GeometryType> buffer, IGeometryGroup geometryGroup)
        {
            // The group command stores the fill mode and child count, followed by the children
            // written one after another, e.g. a group of two rectangles gives Group(fillMode, 2),
            // Rectangle, Rectangle.
            int count = geometryGroup.SourceGeometries.Count;
            var groupCommand = (geometryGroup.FillMode, count);
            buffer.AddCommand(GeometryType.Group, groupCommand);

            for (int i = 0; i < count; ++i)
            {
                WriteGeometry(buffer, geometryGroup.SourceGeometries[i]);
            }
        }

        private static void WritePathGeometry(CommandBuffer<GeometryType> buffer, IPathGeometry pathGeometry)
        {
            using GeometrySinkBuffer geometrySinkBuffer = new GeometrySinkBuffer(true);

            pathGeometry.Stream(geometrySinkBuffer);
            // The sink is closed before Save, so the recorded path is complete.
            geometrySinkBuffer.Close();

            using MemoryStream memoryStream = new MemoryStream();
            geometrySinkBuffer.Save(memoryStream);

            // The blob is passed as a span, whose length must fit in an int.
            if (memoryStream.Length > int.MaxValue)
            {
                throw new OverflowException();
            }

            // GetBuffer returns the stream's backing array, which can be longer than the data
            // written, so it is sliced to Length.
            ReadOnlySpan<byte> data = new ReadOnlySpan<byte>(memoryStream.GetBuffer()).Slice(0, checked((int)memoryStream.Length));
            buffer.AddCommand(GeometryType.Path, data);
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
            // The transform is written before its source, so a reader meets the matrix first and
            // then exactly one nested geometry.
            buffer.AddCommand(GeometryType.Transformed, transformedGeometry.Transform);
            WriteGeometry(buffer, transformedGeometry.SourceGeometry);
        }

        ResourceID IResourceProvider.ResourceID => this.resourceID;

        /// <summary>
        /// The content cannot change after construction, so the version stays at 0.
        /// </summary>
        long IResourceProvider.ResourceVersion => 0;

        IObjectRef IResourceProvider.CreateResource(IServiceProvider services)
        {
            var factory = services.GetRequiredService<IDirect2DFactory>();
            return this.ToDirect2DGeometry(factory);
        }

        bool IResourceProvider.CanUpdateResource(IObjectRef resource, long oldVersion)
        {
            // Because updates are refused, a cached resource is recreated rather than updated, and
            // UpdateResource is not expected to be reached.
            return false;
        }

        void IResourceProvider.UpdateResource(IServiceProvider services, IObjectRef resource, long oldVersion)
        {
            throw new InvalidOperationException();
        }
    }
}
