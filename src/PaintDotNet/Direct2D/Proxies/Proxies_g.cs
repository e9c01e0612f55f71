using PaintDotNet;
using PaintDotNet.ComponentModel;
using PaintDotNet.Rendering;
using PaintDotNet.Direct2D;

namespace PaintDotNet.Direct2D.Proxies
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("ObjectRefCodeGen", "4.19.0.0")]
    internal sealed class SolidColorBrushProxyFactory
        : ObjectRefProxyFactory
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions) =>
            new SolidColorBrushProxy((ISolidColorBrush)objectRef, proxyOptions);
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("ObjectRefCodeGen", "4.19.0.0")]
    public class SolidColorBrushProxy
        : ObjectRefProxy<ISolidColorBrush>,
        ISolidColorBrush
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public SolidColorBrushProxy(ISolidColorBrush objectRef, ObjectRefProxyOptions proxyOptions) : base(objectRef, proxyOptions)
        {
        }

        public PaintDotNet.Imaging.ColorRgba128Float Color
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
            get => innerRefT.Color;
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
            set => innerRefT.Color = value;
        }
        public float Opacity
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
            get => innerRefT.Opacity;
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
            set => innerRefT.Opacity = value;
        }
        public PaintDotNet.Rendering.Matrix3x2Float Transform
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
            get => innerRefT.Transform;
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
            set => innerRefT.Transform = value;
        }
        public IDirect2DFactory Factory
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
            get => innerRefT.Factory;
        }
    }
    [System.CodeDom.Compiler.GeneratedCodeAttribute("ObjectRefCodeGen", "4.19.0.0")]
    internal sealed class StrokeStyleProxyFactory
        : ObjectRefProxyFactory
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions) =>
            new StrokeStyleProxy((IStrokeStyle)objectRef, proxyOptions);
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("ObjectRefCodeGen", "4.19.0.0")]
    internal sealed class TessellationSinkProxyFactory
        : ObjectRefProxyFactory
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions) =>
            new TessellationSinkProxy((ITessellationSink)objectRef, proxyOptions);
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("ObjectRefCodeGen", "4.19.0.0")]
    public class TessellationSinkProxy
        : ObjectRefProxy<ITessellationSink>,
        ITessellationSink
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public TessellationSinkProxy(ITessellationSink objectRef, ObjectRefProxyOptions proxyOptions) : base(objectRef, proxyOptions)
        {
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public void AddTriangles(System.Collections.Generic.IReadOnlyList<TriangleFloat> triangles, int startIndex, int length)
        {
            innerRefT.AddTriangles(triangles, startIndex, length);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public void Close()
        {
            innerRefT.Close();
        }
    }
    [System.CodeDom.Compiler.GeneratedCodeAttribute("ObjectRefCodeGen", "4.19.0.0")]
    internal sealed class TransformedGeometryProxyFactory
        : ObjectRefProxyFactory
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions) =>
            new TransformedGeometryProxy((ITransformedGeometry)objectRef, proxyOptions);
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("ObjectRefCodeGen", "4.19.0.0")]
    public class TransformedGeometryProxy
        : ObjectRefProxy<ITransformedGeometry>,
        ITransformedGeometry
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public TransformedGeometryProxy(ITransformedGeometry objectRef, ObjectRefProxyOptions proxyOptions) : base(objectRef, proxyOptions)
        {
        }

        public IGeometry SourceGeometry
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
            get => innerRefT.SourceGeometry;
        }
        public PaintDotNet.Rendering.Matrix3x2Float Transform
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
            get => innerRefT.Transform;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public void CombineWithGeometry(ISimplifiedGeometrySink geometrySink, IGeometry inputGeometry, GeometryCombineMode combineMode, System.Nullable<Matrix3x2Float> inputGeometryTransform, System.Nullable<float> flatteningTolerance)
        {
            ((IGeometry)this.innerRefT).CombineWithGeometry((ISimplifiedGeometrySink)geometrySink, (IGeometry)inputGeometry, (GeometryCombineMode)combineMode, (System.Nullable<Matrix3x2Float>)inputGeometryTransform, (System.Nullable<float>)flatteningTolerance);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public GeometryRelation CompareWithGeometry(IGeometry inputGeometry, System.Nullable<Matrix3x2Float> inputGeometryTransform, System.Nullable<float> flatteningTolerance)
        {
            return ((IGeometry)this.innerRefT).CompareWithGeometry((IGeometry)inputGeometry, (System.Nullable<Matrix3x2Float>)inputGeometryTransform, (System.Nullable<float>)flatteningTolerance);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public float ComputeArea(System.Nullable<Matrix3x2Float> worldTransform, System.Nullable<float> flatteningTolerance)
        {
            return ((IGeometry)this.innerRefT).ComputeArea((System.Nullable<Matrix3x2Float>)worldTransform, (System.Nullable<float>)flatteningTolerance);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public float ComputeLength(System.Nullable<Matrix3x2Float> worldTransform, System.Nullable<float> flatteningTolerance)
        {
            return ((IGeometry)this.innerRefT).ComputeLength((System.Nullable<Matrix3x2Float>)worldTransform, (System.Nullable<float>)flatteningTolerance);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public PointAndTangentFloat ComputePointAtLength(float length, System.Nullable<Matrix3x2Float> worldTransform, System.Nullable<float> flatteningTolerance)
        {
            return ((IGeometry)this.innerRefT).ComputePointAtLength((float)length, (System.Nullable<Matrix3x2Float>)worldTransform, (System.Nullable<float>)flatteningTolerance);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public bool FillContainsPoint(Point2Float point, System.Nullable<Matrix3x2Float> worldTransform, System.Nullable<float> flatteningTolerance)
        {
            return ((IGeometry)this.innerRefT).FillContainsPoint((Point2Float)point, (System.Nullable<Matrix3x2Float>)worldTransform, (System.Nullable<float>)flatteningTolerance);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public RectFloat GetBounds(System.Nullable<Matrix3x2Float> worldTransform)
        {
            return ((IGeometry)this.innerRefT).GetBounds((System.Nullable<Matrix3x2Float>)worldTransform);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public RectFloat GetWidenedBounds(float strokeWidth, IStrokeStyle strokeStyle, System.Nullable<Matrix3x2Float> worldTransform, System.Nullable<float> flatteningTolerance)
        {
            return ((IGeometry)this.innerRefT).GetWidenedBounds((float)strokeWidth, (IStrokeStyle)strokeStyle, (System.Nullable<Matrix3x2Float>)worldTransform, (System.Nullable<float>)flatteningTolerance);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public void Outline(ISimplifiedGeometrySink geometrySink, System.Nullable<Matrix3x2Float> worldTransform, System.Nullable<float> flatteningTolerance)
        {
            ((IGeometry)this.innerRefT).Outline((ISimplifiedGeometrySink)geometrySink, (System.Nullable<Matrix3x2Float>)worldTransform, (System.Nullable<float>)flatteningTolerance);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public void Simplify(ISimplifiedGeometrySink geometrySink, GeometrySimplificationOption simplificationOption, System.Nullable<Matrix3x2Float> worldTransform, System.Nullable<float> flatteningTolerance)
        {
            ((IGeometry)this.innerRefT).Simplify((ISimplifiedGeometrySink)geometrySink, (GeometrySimplificationOption)simplificationOption, (System.Nullable<Matrix3x2Float>)worldTransform, (System.Nullable<float>)flatteningTolerance);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public bool StrokeContainsPoint(Point2Float point, float strokeWidth, IStrokeStyle strokeStyle, System.Nullable<Matrix3x2Float> worldTransform, System.Nullable<float> flatteningTolerance)
        {
            return ((IGeometry)this.innerRefT).StrokeContainsPoint((Point2Float)point, (float)strokeWidth, (IStrokeStyle)strokeStyle, (System.Nullable<Matrix3x2Float>)worldTransform, (System.Nullable<float>)flatteningTolerance);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public void Tessellate(ITessellationSink tessellationSink, System.Nullable<Matrix3x2Float> worldTransform, System.Nullable<float> flatteningTolerance)
        {
            ((IGeometry)this.innerRefT).Tessellate((ITessellationSink)tessellationSink, (System.Nullable<Matrix3x2Float>)worldTransform, (System.Nullable<float>)flatteningTolerance);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public void Widen(ISimplifiedGeometrySink geometrySink, float strokeWidth, IStrokeStyle strokeStyle, System.Nullable<Matrix3x2Float> worldTransform, System.Nullable<float> flatteningTolerance)
        {
            ((IGeometry)this.innerRefT).Widen((ISimplifiedGeometrySink)geometrySink, (float)strokeWidth, (IStrokeStyle)strokeStyle, (System.Nullable<Matrix3x2Float>)worldTransform, (System.Nullable<float>)flatteningTolerance);
        }
        public IDirect2DFactory Factory
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
            get => innerRefT.Factory;
        }
    }
}
