using System.Runtime.CompilerServices;

#pragma warning disable // if not disabled, there will be lots of useless warnings

namespace PaintDotNet.Direct2D.Proxies
{
    [System.CodeDom.Compiler.GeneratedCode("ObjectRefCodeGen", "4.19.0.0")]
    public class GeometryProxy : PaintDotNet.ComponentModel.ObjectRefProxy<IGeometry>, PaintDotNet.Direct2D.IGeometry
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public GeometryProxy(PaintDotNet.Direct2D.IGeometry objectRef, PaintDotNet.ComponentModel.ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void CombineWithGeometry(PaintDotNet.Direct2D.ISimplifiedGeometrySink geometrySink, PaintDotNet.Direct2D.IGeometry inputGeometry, PaintDotNet.Rendering.GeometryCombineMode combineMode, PaintDotNet.Rendering.Matrix3x2Float? inputGeometryTransform, float? flatteningTolerance)
        {
            innerRefT.CombineWithGeometry(geometrySink, inputGeometry, combineMode, inputGeometryTransform, flatteningTolerance);
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public GeometryRelation CompareWithGeometry(PaintDotNet.Direct2D.IGeometry inputGeometry, PaintDotNet.Rendering.Matrix3x2Float? inputGeometryTransform, float? flatteningTolerance)
        {
            return innerRefT.CompareWithGeometry(inputGeometry, inputGeometryTransform, flatteningTolerance);
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public float ComputeArea(PaintDotNet.Rendering.Matrix3x2Float? worldTransform, float? flatteningTolerance)
        {
            return innerRefT.ComputeArea(worldTransform, flatteningTolerance);
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public float ComputeLength(PaintDotNet.Rendering.Matrix3x2Float? worldTransform, float? flatteningTolerance)
        {
            return innerRefT.ComputeLength(worldTransform, flatteningTolerance);
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public PointAndTangentFloat ComputePointAtLength(float length, PaintDotNet.Rendering.Matrix3x2Float? worldTransform, float? flatteningTolerance)
        {
            return innerRefT.ComputePointAtLength(length, worldTransform, flatteningTolerance);
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool FillContainsPoint(PaintDotNet.Rendering.Point2Float point, PaintDotNet.Rendering.Matrix3x2Float? worldTransform, float? flatteningTolerance)
        {
            return innerRefT.FillContainsPoint(point, worldTransform, flatteningTolerance);
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public PaintDotNet.Rendering.RectFloat GetBounds(PaintDotNet.Rendering.Matrix3x2Float? worldTransform)
        {
            return innerRefT.GetBounds(worldTransform);
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public PaintDotNet.Rendering.RectFloat GetWidenedBounds(float strokeWidth, PaintDotNet.Direct2D.IStrokeStyle strokeStyle, PaintDotNet.Rendering.Matrix3x2Float? worldTransform, float? flatteningTolerance)
        {
            return innerRefT.GetWidenedBounds(strokeWidth, strokeStyle, worldTransform, flatteningTolerance);
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Outline(PaintDotNet.Direct2D.ISimplifiedGeometrySink geometrySink, PaintDotNet.Rendering.Matrix3x2Float? worldTransform, float? flatteningTolerance)
        {
            innerRefT.Outline(geometrySink, worldTransform, flatteningTolerance);
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Simplify(PaintDotNet.Direct2D.ISimplifiedGeometrySink geometrySink, GeometrySimplificationOption simplificationOption, PaintDotNet.Rendering.Matrix3x2Float? worldTransform, float? flatteningTolerance)
        {
            innerRefT.Simplify(geometrySink, simplificationOption, worldTransform, flatteningTolerance);
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool StrokeContainsPoint(PaintDotNet.Rendering.Point2Float point, float strokeWidth, PaintDotNet.Direct2D.IStrokeStyle strokeStyle, PaintDotNet.Rendering.Matrix3x2Float? worldTransform, float? flatteningTolerance)
        {
            return innerRefT.StrokeContainsPoint(point, strokeWidth, strokeStyle, worldTransform, flatteningTolerance);
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Tessellate(PaintDotNet.Direct2D.ITessellationSink tessellationSink, PaintDotNet.Rendering.Matrix3x2Float? worldTransform, float? flatteningTolerance)
        {
            innerRefT.Tessellate(tessellationSink, worldTransform, flatteningTolerance);
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Widen(PaintDotNet.Direct2D.ISimplifiedGeometrySink geometrySink, float strokeWidth, PaintDotNet.Direct2D.IStrokeStyle strokeStyle, PaintDotNet.Rendering.Matrix3x2Float? worldTransform, float? flatteningTolerance)
        {
            innerRefT.Widen(geometrySink, strokeWidth, strokeStyle, worldTransform, flatteningTolerance);
        }

        public IDirect2DFactory Factory
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => innerRefT.Factory;
        }
    }
}
