using System;
using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;
using PaintDotNet.Rendering;
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D;

namespace PaintDotNet.Direct2D.Proxies
{
    [GeneratedCode("ObjectRefCodeGen", "4.19.0.0")]
    internal sealed class PathGeometry1ProxyFactory : ObjectRefProxyFactory
    {
        /// <param name="objectRef">The <see cref="IObjectRef"/> to wrap.</param>
        /// <param name="proxyOptions">The option flags for this proxy.</param>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            return new PathGeometry1Proxy((IPathGeometry1)objectRef, proxyOptions);
        }
    }

    [GeneratedCode("ObjectRefCodeGen", "4.19.0.0")]
    public class PathGeometry1Proxy
        : ObjectRefProxy<IPathGeometry1>
        , IPathGeometry1
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PathGeometry1Proxy"/> class.
        /// </summary>
        /// <param name="objectRef">The object reference to wrap.</param>
        /// <param name="proxyOptions">The option flags for this proxy.</param>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public PathGeometry1Proxy(IPathGeometry1 objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
        }

        #region IPathGeometry1 Interface
        #region Methods
        /// <summary>
        /// Computes the point that's a given distance along the path, as well as the index of the segment that contains that point.
        /// </summary>
        /// <param name="length">The length at which to compute the point and the segment.</param>
        /// <param name="startSegment">The index of the first segment to consider.</param>
        /// <param name="worldTransform">The optional transform to apply to the geometry.</param>
        /// <param name="flatteningTolerance">The flattening tolerance level. Makes Bezier segments closer to lines when flattened.</param>
        /// <returns>
        /// Returns information about the point and segment at the given length.
        /// </returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public PointDescriptionFloat ComputePointAndSegmentAtLength(Single length, Int32 startSegment, Matrix3x2Float? worldTransform, Single? flatteningTolerance)
        {
            return innerRefT.ComputePointAndSegmentAtLength(length, startSegment, worldTransform, flatteningTolerance);
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets the number of figures in the geometry.
        /// </summary>
        public Int32 FigureCount
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => innerRefT.FigureCount;
        }
        /// <summary>
        /// Gets the number of segments in the geometry.
        /// </summary>
        public Int32 SegmentCount
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => innerRefT.SegmentCount;
        }
        /// <summary>
        /// Gets the associated factory.
        /// </summary>
        public IDirect2DFactory Factory
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => innerRefT.Factory;
        }
        #endregion
        #endregion

        #region IPathGeometry Interface
        #region Methods
        /// <summary>
        /// Opens the geometry path to enable the caller to populate the path with geometric shapes.
        /// </summary>
        /// <returns>
        /// Returns null or a reference to the populated <see cref="IGeometrySink"/> instance.
        /// </returns>
        /// <remarks>
        /// The caller must call <see cref="IDisposable.Dispose"/> on the returned <see cref="IGeometrySink"/> object before calling any other object methods.
        /// </remarks>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IGeometrySink Open()
        {
            return innerRefT.Open();
        }
        /// <summary>
        /// Sends a description of the geometry to a geometry sink.
        /// </summary>
        /// <param name="geometrySink">
        /// The <see cref="IGeometrySink"/> instance which receives the geometry content.
        /// </param>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Stream(IGeometrySink geometrySink)
        {
            innerRefT.Stream(geometrySink);
        }
        #endregion
        #endregion

        #region IGeometry Interface
        #region Methods
        /// <summary>
        /// Computes the output geometry that results from combining this geometry with the specified <paramref name="inputGeometry"/> using the specified <paramref name="combineMode"/>.
        /// </summary>
        /// <param name="geometrySink">The receiver of the combined geometry.</param>
        /// <param name="inputGeometry">The input geometry to combine with this object.</param>
        /// <param name="combineMode">The <see cref="GeometryCombineMode"/> to apply to the input geometries.</param>
        /// <param name="inputGeometryTransform">The optional transform to apply to the input geometry.</param>
        /// <param name="flatteningTolerance">The flattening tolerance level. Makes Bezier segments closer to lines when flattened.</param>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void CombineWithGeometry(ISimplifiedGeometrySink geometrySink, IGeometry inputGeometry, GeometryCombineMode combineMode, Matrix3x2Float? inputGeometryTransform, Single? flatteningTolerance)
        {
            ((IGeometry)innerRefT).CombineWithGeometry(geometrySink, inputGeometry, combineMode, inputGeometryTransform, flatteningTolerance);
        }
        /// <summary>
        /// Gets the relationship between this geometry and the specified geometry.
        /// </summary>
        /// <param name="inputGeometry">The geometry to test against this geometry.</param>
        /// <param name="inputGeometryTransform">The optional transform to apply to input geometry.</param>
        /// <param name="flatteningTolerance">The flattening tolerance level. Makes Bezier segments closer to lines when flattened.</param>
        /// <returns>
        /// Returns <see cref="GeometryRelation.Unknown"/>, <see cref="GeometryRelation.Disjoint"/>, <see cref="GeometryRelation.Overlap"/>, <see cref="GeometryRelation.IsContainedWithin"/>, or <see cref="GeometryRelation.Contains"/>.
        /// </returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public GeometryRelation CompareWithGeometry(IGeometry inputGeometry, Matrix3x2Float? inputGeometryTransform, Single? flatteningTolerance)
        {
            return ((IGeometry)innerRefT).CompareWithGeometry(inputGeometry, inputGeometryTransform, flatteningTolerance);
        }
        /// <summary>
        /// Computes the area of the geometry.
        /// </summary>
        /// <param name="worldTransform">The optional transform to apply to the geometry.</param>
        /// <param name="flatteningTolerance">The flattening tolerance level. Makes Bezier segments closer to lines when flattened.</param>
        /// <returns>
        /// Returns the computed area.
        /// </returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public Single ComputeArea(Matrix3x2Float? worldTransform, Single? flatteningTolerance)
        {
            return ((IGeometry)innerRefT).ComputeArea(worldTransform, flatteningTolerance);
        }
        /// <summary>
        /// Computes the length of the geometry.
        /// </summary>
        /// <param name="worldTransform">The optional transform to apply to the geometry.</param>
        /// <param name="flatteningTolerance">The flattening tolerance level. Makes Bezier segments closer to lines when flattened.</param>
        /// <returns>
        /// Returns the computed length.
        /// </returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public Single ComputeLength(Matrix3x2Float? worldTransform, Single? flatteningTolerance)
        {
            return ((IGeometry)innerRefT).ComputeLength(worldTransform, flatteningTolerance);
        }
        /// <summary>
        /// Computes the point and the tangent vector at that point, at the given distance along the geometry.
        /// </summary>
        /// <param name="length">Specifies how far along the curve the returned point is. It is clamped between 0 and the length of the geometry.</param>
        /// <param name="worldTransform">The optional transform to apply to the geometry.</param>
        /// <param name="flatteningTolerance">The flattening tolerance level. Makes Bezier segments closer to lines when flattened.</param>
        /// <returns>
        /// Returns the point and tangent at the given length.
        /// </returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public PointAndTangentFloat ComputePointAtLength(Single length, Matrix3x2Float? worldTransform, Single? flatteningTolerance)
        {
            return ((IGeometry)innerRefT).ComputePointAtLength(length, worldTransform, flatteningTolerance);
        }
        /// <summary>
        /// Tests whether the given fill of this geometry would contain the given point.
        /// </summary>
        /// <param name="point">The point to test.</param>
        /// <param name="worldTransform">The optional transform to apply to the geometry.</param>
        /// <param name="flatteningTolerance">The flattening tolerance level. Makes Bezier segments closer to lines when flattened.</param>
        /// <returns>
        /// Returns true if the point was in the geometry, otherwise false.
        /// </returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public Boolean FillContainsPoint(Point2Float point, Matrix3x2Float? worldTransform, Single? flatteningTolerance)
        {
            return ((IGeometry)innerRefT).FillContainsPoint(point, worldTransform, flatteningTolerance);
        }
        /// <summary>
        /// Computes the bounds of this geometry.
        /// </summary>
        /// <param name="worldTransform">The optional transform to apply to this geometry.</param>
        /// <returns>
        /// Returns a <see cref="RectFloat"/> value containing the bounds of the geometry.
        /// </returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public RectFloat GetBounds(Matrix3x2Float? worldTransform)
        {
            return ((IGeometry)innerRefT).GetBounds(worldTransform);
        }
        /// <summary>
        /// Computes the bounds of the stroke of this geometry.
        /// </summary>
        /// <param name="strokeWidth">The stroke width in DIP units.</param>
        /// <param name="strokeStyle">The stroke style.</param>
        /// <param name="worldTransform">The optional transform to apply to the geometry.</param>
        /// <param name="flatteningTolerance">The flattening tolerance level. Makes Bezier segments closer to lines when flattened.</param>
        /// <returns>
        /// Returns a <see cref="RectFloat"/> value containing the bounds of the widened geometry.
        /// </returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public RectFloat GetWidenedBounds(Single strokeWidth, IStrokeStyle strokeStyle, Matrix3x2Float? worldTransform, Single? flatteningTolerance)
        {
            return ((IGeometry)innerRefT).GetWidenedBounds(strokeWidth, strokeStyle, worldTransform, flatteningTolerance);
        }
        /// <summary>
        /// Outputs the outline of the geometry using the specified sink.
        /// </summary>
        /// <param name="geometrySink">The receiver of the outlined geometry.</param>
        /// <param name="worldTransform">The optional transform to apply to the geometry.</param>
        /// <param name="flatteningTolerance">The flattening tolerance level. Makes Bezier segments closer to lines when flattened.</param>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Outline(ISimplifiedGeometrySink geometrySink, Matrix3x2Float? worldTransform, Single? flatteningTolerance)
        {
            ((IGeometry)innerRefT).Outline(geometrySink, worldTransform, flatteningTolerance);
        }
        /// <summary>
        /// Simplifies the geometry by converting arcs to Bezier segments and removing all hollow figures.
        /// </summary>
        /// <param name="geometrySink">The receiver of the simplified geometry.</param>
        /// <param name="simplificationOption">Specifies whether to simplify the geometry to contain only lines and Bezier segments, or only curves.</param>
        /// <param name="worldTransform">The optional transform to apply to the geometry.</param>
        /// <param name="flatteningTolerance">The flattening tolerance for the geometry.</param>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Simplify(ISimplifiedGeometrySink geometrySink, GeometrySimplificationOption simplificationOption, Matrix3x2Float? worldTransform, Single? flatteningTolerance)
        {
            ((IGeometry)innerRefT).Simplify(geometrySink, simplificationOption, worldTransform, flatteningTolerance);
        }
        /// <summary>
        /// Tests whether the given stroke of this geometry would contain the given point.
        /// </summary>
        /// <param name="point">The point to be tested.</param>
        /// <param name="strokeWidth">The stroke width in DIP units.</param>
        /// <param name="strokeStyle">The <see cref="IStrokeStyle"/> object that describes the stroke.</param>
        /// <param name="worldTransform">The optional transform to apply to the geometry.</param>
        /// <param name="flatteningTolerance">The flattening tolerance level. Makes Bezier segments closer to lines when flattened.</param>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public Boolean StrokeContainsPoint(Point2Float point, Single strokeWidth, IStrokeStyle strokeStyle, Matrix3x2Float? worldTransform, Single? flatteningTolerance)
        {
            return ((IGeometry)innerRefT).StrokeContainsPoint(point, strokeWidth, strokeStyle, worldTransform, flatteningTolerance);
        }
        /// <summary>
        /// Tessellates the geometry into a triangle mesh.
        /// </summary>
        /// <param name="tessellationSink">The sink that receives the data.</param>
        /// <param name="worldTransform">The optional transform to apply to the geometry.</param>
        /// <param name="flatteningTolerance">The flattening tolerance level. Makes Bezier segments closer to lines when flattened.</param>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Tessellate(ITessellationSink tessellationSink, Matrix3x2Float? worldTransform, Single? flatteningTolerance)
        {
            ((IGeometry)innerRefT).Tessellate(tessellationSink, worldTransform, flatteningTolerance);
        }
        /// <summary>
        /// Outputs the stroke of the geometry using the specified <paramref name="geometrySink"/>.
        /// </summary>
        /// <param name="geometrySink">The receiver of the widened geometry.</param>
        /// <param name="strokeWidth">The stroke width in DIP units.</param>
        /// <param name="strokeStyle">The <see cref="IStrokeStyle"/> object that describes the stroke.</param>
        /// <param name="worldTransform">The optional transform to apply to the geometry.</param>
        /// <param name="flatteningTolerance">The flattening tolerance level. Makes Bezier segments closer to lines when flattened.</param>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Widen(ISimplifiedGeometrySink geometrySink, Single strokeWidth, IStrokeStyle strokeStyle, Matrix3x2Float? worldTransform, Single? flatteningTolerance)
        {
            ((IGeometry)innerRefT).Widen(geometrySink, strokeWidth, strokeStyle, worldTransform, flatteningTolerance);
        }
        #endregion
        #endregion
    }

}
