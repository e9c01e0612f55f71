#nullable enable
using PaintDotNet;
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D;
using PaintDotNet.Rendering;
using System;
using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;
namespace PaintDotNet.Direct2D.Proxies
{
    [GeneratedCode("ObjectRefCodeGen", "4.19.0.0")]
    internal sealed class RoundedRectangleGeometryProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            return new RoundedRectangleGeometryProxy((IRoundedRectangleGeometry)objectRef, proxyOptions);
        }
    }

    [GeneratedCode("ObjectRefCodeGen", "4.19.0.0")]
    public class RoundedRectangleGeometryProxy
        : ObjectRefProxy<IRoundedRectangleGeometry>,
            IRoundedRectangleGeometry,
            IGeometry,
            IDirect2DResource,
            IDirect2DObject,
            IObjectRef,
            IDisposable,
            IIsDisposed
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public RoundedRectangleGeometryProxy(IRoundedRectangleGeometry objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
        }

        public RoundedRectFloat RoundedRect
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => this.innerRefT.RoundedRect;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void CombineWithGeometry(ISimplifiedGeometrySink? geometrySink, IGeometry? inputGeometry, GeometryCombineMode combineMode, Matrix3x2Float? inputGeometryTransform, float? flatteningTolerance)
            => ((IGeometry)this.innerRefT).CombineWithGeometry(geometrySink, inputGeometry, combineMode, inputGeometryTransform, flatteningTolerance);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public GeometryRelation CompareWithGeometry(IGeometry? inputGeometry, Matrix3x2Float? inputGeometryTransform, float? flatteningTolerance)
            => ((IGeometry)this.innerRefT).CompareWithGeometry(inputGeometry, inputGeometryTransform, flatteningTolerance);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public float ComputeArea(Matrix3x2Float? worldTransform, float? flatteningTolerance)
            => ((IGeometry)this.innerRefT).ComputeArea(worldTransform, flatteningTolerance);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public float ComputeLength(Matrix3x2Float? worldTransform, float? flatteningTolerance)
            => ((IGeometry)this.innerRefT).ComputeLength(worldTransform, flatteningTolerance);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public PointAndTangentFloat ComputePointAtLength(float length, Matrix3x2Float? worldTransform, float? flatteningTolerance)
            => ((IGeometry)this.innerRefT).ComputePointAtLength(length, worldTransform, flatteningTolerance);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool FillContainsPoint(Point2Float point, Matrix3x2Float? worldTransform, float? flatteningTolerance)
            => ((IGeometry)this.innerRefT).FillContainsPoint(point, worldTransform, flatteningTolerance);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public RectFloat GetBounds(Matrix3x2Float? worldTransform)
            => ((IGeometry)this.innerRefT).GetBounds(worldTransform);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public RectFloat GetWidenedBounds(float strokeWidth, IStrokeStyle? strokeStyle, Matrix3x2Float? worldTransform, float? flatteningTolerance)
            => ((IGeometry)this.innerRefT).GetWidenedBounds(strokeWidth, strokeStyle, worldTransform, flatteningTolerance);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Outline(ISimplifiedGeometrySink? geometrySink, Matrix3x2Float? worldTransform, float? flatteningTolerance)
            => ((IGeometry)this.innerRefT).Outline(geometrySink, worldTransform, flatteningTolerance);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Simplify(ISimplifiedGeometrySink? geometrySink, GeometrySimplificationOption simplificationOption, Matrix3x2Float? worldTransform, float? flatteningTolerance)
            => ((IGeometry)this.innerRefT).Simplify(geometrySink, simplificationOption, worldTransform, flatteningTolerance);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool StrokeContainsPoint(Point2Float point, float strokeWidth, IStrokeStyle? strokeStyle, Matrix3x2Float? worldTransform, float? flatteningTolerance)
            => ((IGeometry)this.innerRefT).StrokeContainsPoint(point, strokeWidth, strokeStyle, worldTransform, flatteningTolerance);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Tessellate(ITessellationSink? tessellationSink, Matrix3x2Float? worldTransform, float? flatteningTolerance)
            => ((IGeometry)this.innerRefT).Tessellate(tessellationSink, worldTransform, flatteningTolerance);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Widen(ISimplifiedGeometrySink? geometrySink, float strokeWidth, IStrokeStyle? strokeStyle, Matrix3x2Float? worldTransform, float? flatteningTolerance)
            => ((IGeometry)this.innerRefT).Widen(geometrySink, strokeWidth, strokeStyle, worldTransform, flatteningTolerance);

        public IDirect2DFactory Factory
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => this.innerRefT.Factory;
        }
    }

}
