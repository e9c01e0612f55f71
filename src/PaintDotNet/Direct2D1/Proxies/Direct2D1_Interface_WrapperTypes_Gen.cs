#pragma warning disable 1591 // CS1591: Missing XML comment for publicly visible type or member

using System;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Rendering;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Direct2D1.Proxies
{
    /// <summary>
    /// Proxy for a path geometry that implements IPathGeometry by delegation, so it can be handed
    /// out anywhere an IPathGeometry or IGeometry is expected. It is marked unsafe because
    /// GetFactory takes a raw ID2D1Factory7** pointer.
    /// </summary>
    internal sealed unsafe class IPathGeometryProxy : ObjectRefProxy<IPathGeometry>, IPathGeometry
    {

        /// <summary>
        /// The base constructor runs first and stores objectRef and proxyOptions, so InnerRef is
        /// available to every member afterwards.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IPathGeometryProxy(IPathGeometry objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
            // Checks the wrapped object, not the proxy, so a proxy cannot be built around an
            // object whose VerifyNotDisposed already fails.
            objectRef.VerifyNotDisposed();
        }

        /// <summary>
        /// Read-only pass-through, so the count is whatever the wrapped geometry reports at the
        /// moment of the call; the proxy keeps no cached copy.
        /// </summary>
        public int FigureCount
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.FigureCount;
            }
        }

        /// <summary>
        /// Like FigureCount, read live from the wrapped geometry on each access after the disposal
        /// check.
        /// </summary>
        public int SegmentCount
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.SegmentCount;
            }
        }

        /// <summary>
        /// The explicit interface version has no parameter defaults, so calls made through
        /// IPathGeometry supply every argument; it forwards to the public overload, which does the
        /// disposal check.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        PathPointDescription IPathGeometry.ComputePointAndSegmentAtLength(float length, int startSegment, in Matrix3x2Float? worldTransform, float? flatteningTolerance)
        {
            return ComputePointAndSegmentAtLength(
                length,
                startSegment,
                in worldTransform,
                flatteningTolerance);
        }

        /// <summary>
        /// The public overload adds defaults of null for the transform and the tolerance, so a
        /// caller holding the proxy can write ComputePointAndSegmentAtLength(10f, 0). Those nulls
        /// reach InnerRef unchanged, and it is InnerRef that decides what a null transform or
        /// tolerance means.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public PathPointDescription ComputePointAndSegmentAtLength(float length, int startSegment, in Matrix3x2Float? worldTransform = null, float? flatteningTolerance = null)
        {
            VerifyNotDisposed();
            return InnerRef.ComputePointAndSegmentAtLength(
                length,
                startSegment,
                in worldTransform,
                flatteningTolerance);
        }

        /// <summary>
        /// Returns the sink exactly as InnerRef produces it; the proxy does not wrap the returned
        /// IGeometrySink.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IGeometrySink Open()
        {
            VerifyNotDisposed();
            return InnerRef.Open();
        }

        /// <summary>
        /// Passes the caller's sink straight through; the proxy neither checks nor wraps
        /// geometrySink.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Stream(IGeometrySink geometrySink)
        {
            VerifyNotDisposed();
            InnerRef.Stream(geometrySink);
        }

        /// <summary>
        /// IGeometry members from here down are explicit implementations that forward to the public
        /// methods further down. Keeping the disposal check only in those public methods means each
        /// call path checks once.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        GeometryRelation IGeometry.CompareWithGeometry(IGeometry inputGeometry, in Matrix3x2Float? inputGeometryTransform, float? flatteningTolerance)
        {
            return CompareWithGeometry(
                inputGeometry,
                in inputGeometryTransform,
                flatteningTolerance);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        float IGeometry.ComputeArea(in Matrix3x2Float? worldTransform, float? flatteningTolerance)
        {
            return ComputeArea(
                in worldTransform,
                flatteningTolerance);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        float IGeometry.ComputeLength(in Matrix3x2Float? worldTransform, float? flatteningTolerance)
        {
            return ComputeLength(
                in worldTransform,
                flatteningTolerance);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        Point2Float IGeometry.ComputePointAtLength(float length, in Matrix3x2Float? worldTransform, float? flatteningTolerance, out Vector2Float unitTangentVector)
        {
            return ComputePointAtLength(
                length,
                in worldTransform,
                flatteningTolerance,
                out unitTangentVector);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        bool IGeometry.FillContainsPoint(Point2Float point, in Matrix3x2Float? worldTransform, float? flatteningTolerance)
        {
            return FillContainsPoint(
                point,
                in worldTransform,
                flatteningTolerance);
        }

        /// <summary>
        /// GetBounds takes no flattening tolerance, unlike the other geometry queries, so only the
        /// transform is forwarded.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        RectFloat IGeometry.GetBounds(in Matrix3x2Float? worldTransform)
        {
            return GetBounds(
                in worldTransform);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        RectFloat IGeometry.GetWidenedBounds(float strokeWidth, IStrokeStyle? strokeStyle, in Matrix3x2Float? worldTransform, float? flatteningTolerance)
        {
            return GetWidenedBounds(
                strokeWidth,
                strokeStyle,
                in worldTransform,
                flatteningTolerance);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        bool IGeometry.StrokeContainsPoint(Point2Float point, float strokeWidth, IStrokeStyle? strokeStyle, in Matrix3x2Float? worldTransform, float? flatteningTolerance)
        {
            return StrokeContainsPoint(
                point,
                strokeWidth,
                strokeStyle,
                in worldTransform,
                flatteningTolerance);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        void IGeometry.CombineWithGeometry(ISimplifiedGeometrySink geometrySink, IGeometry inputGeometry, GeometryCombineMode combineMode, in Matrix3x2Float? inputGeometryTransform, float? flatteningTolerance)
        {
            CombineWithGeometry(
                geometrySink,
                inputGeometry,
                combineMode,
                in inputGeometryTransform,
                flatteningTolerance);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        void IGeometry.Outline(ISimplifiedGeometrySink geometrySink, in Matrix3x2Float? worldTransform, float? flatteningTolerance)
        {
            Outline(
                geometrySink,
                in worldTransform,
                flatteningTolerance);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        void IGeometry.Simplify(ISimplifiedGeometrySink geometrySink, GeometrySimplificationOption simplificationOption, in Matrix3x2Float? worldTransform, float? flatteningTolerance)
        {
            Simplify(
                geometrySink,
                simplificationOption,
                in worldTransform,
                flatteningTolerance);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        void IGeometry.Tessellate(ITessellationSink tessellationSink, in Matrix3x2Float? worldTransform, float? flatteningTolerance)
        {
            Tessellate(
                tessellationSink,
                in worldTransform,
                flatteningTolerance);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        void IGeometry.Widen(ISimplifiedGeometrySink geometrySink, float strokeWidth, IStrokeStyle? strokeStyle, in Matrix3x2Float? worldTransform, float? flatteningTolerance)
        {
            Widen(
                geometrySink,
                strokeWidth,
                strokeStyle,
                in worldTransform,
                flatteningTolerance);
        }

        /// <summary>
        /// Public IGeometry methods start here, each with optional arguments the explicit versions
        /// lack. The transform parameters are in-parameters of a nullable struct, so they are
        /// passed on by reference rather than copied at each forwarding step.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public GeometryRelation CompareWithGeometry(IGeometry inputGeometry, in Matrix3x2Float? inputGeometryTransform = null, float? flatteningTolerance = null)
        {
            VerifyNotDisposed();
            return InnerRef.CompareWithGeometry(
                inputGeometry,
                in inputGeometryTransform,
                flatteningTolerance);
        }

        /// <summary>
        /// With both arguments left at null, ComputeArea() forwards (null, null) to InnerRef.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public float ComputeArea(in Matrix3x2Float? worldTransform = null, float? flatteningTolerance = null)
        {
            VerifyNotDisposed();
            return InnerRef.ComputeArea(
                in worldTransform,
                flatteningTolerance);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public float ComputeLength(in Matrix3x2Float? worldTransform = null, float? flatteningTolerance = null)
        {
            VerifyNotDisposed();
            return InnerRef.ComputeLength(
                in worldTransform,
                flatteningTolerance);
        }

        /// <summary>
        /// Unlike its neighbours, this method declares no defaults, so even callers holding the
        /// proxy must pass the transform and the tolerance explicitly. The out tangent is assigned
        /// by InnerRef and handed back through the same out parameter.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public Point2Float ComputePointAtLength(float length, in Matrix3x2Float? worldTransform, float? flatteningTolerance, out Vector2Float unitTangentVector)
        {
            VerifyNotDisposed();
            return InnerRef.ComputePointAtLength(
                length,
                in worldTransform,
                flatteningTolerance,
                out unitTangentVector);
        }

        /// <summary>
        /// The point is forwarded together with the optional transform and tolerance, and the bool
        /// result comes straight from InnerRef.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool FillContainsPoint(Point2Float point, in Matrix3x2Float? worldTransform = null, float? flatteningTolerance = null)
        {
            VerifyNotDisposed();
            return InnerRef.FillContainsPoint(
                point,
                in worldTransform,
                flatteningTolerance);
        }

        /// <summary>
        /// The only geometry query with a single optional argument, so GetBounds() on the proxy
        /// forwards a null transform.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public RectFloat GetBounds(in Matrix3x2Float? worldTransform = null)
        {
            VerifyNotDisposed();
            return InnerRef.GetBounds(
                in worldTransform);
        }

        /// <summary>
        /// The stroke style defaults to null alongside the transform and tolerance; only
        /// strokeWidth is required.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public RectFloat GetWidenedBounds(float strokeWidth, IStrokeStyle? strokeStyle = null, in Matrix3x2Float? worldTransform = null, float? flatteningTolerance = null)
        {
            VerifyNotDisposed();
            return InnerRef.GetWidenedBounds(
                strokeWidth,
                strokeStyle,
                in worldTransform,
                flatteningTolerance);
        }

        /// <summary>
        /// Like GetWidenedBounds, strokeWidth must be given, while the stroke style, transform and
        /// tolerance may be omitted and reach InnerRef as null.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool StrokeContainsPoint(Point2Float point, float strokeWidth, IStrokeStyle? strokeStyle = null, in Matrix3x2Float? worldTransform = null, float? flatteningTolerance = null)
        {
            VerifyNotDisposed();
            return InnerRef.StrokeContainsPoint(
                point,
                strokeWidth,
                strokeStyle,
                in worldTransform,
                flatteningTolerance);
        }

        /// <summary>
        /// Results go to the caller-supplied sink rather than a return value; combineMode has no
        /// default, so it must always be passed.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void CombineWithGeometry(ISimplifiedGeometrySink geometrySink, IGeometry inputGeometry, GeometryCombineMode combineMode, in Matrix3x2Float? inputGeometryTransform = null, float? flatteningTolerance = null)
        {
            VerifyNotDisposed();
            InnerRef.CombineWithGeometry(
                geometrySink,
                inputGeometry,
                combineMode,
                in inputGeometryTransform,
                flatteningTolerance);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Outline(ISimplifiedGeometrySink geometrySink, in Matrix3x2Float? worldTransform = null, float? flatteningTolerance = null)
        {
            VerifyNotDisposed();
            InnerRef.Outline(
                geometrySink,
                in worldTransform,
                flatteningTolerance);
        }

        /// <summary>
        /// The default simplification option here is GeometrySimplificationOption.Lines, so
        /// Simplify(sink) forwards Lines with null transform and tolerance.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Simplify(ISimplifiedGeometrySink geometrySink, GeometrySimplificationOption simplificationOption = GeometrySimplificationOption.Lines, in Matrix3x2Float? worldTransform = null, float? flatteningTolerance = null)
        {
            VerifyNotDisposed();
            InnerRef.Simplify(
                geometrySink,
                simplificationOption,
                in worldTransform,
                flatteningTolerance);
        }

        /// <summary>
        /// The tessellation sink is forwarded as given, together with the optional transform and
        /// tolerance.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Tessellate(ITessellationSink tessellationSink, in Matrix3x2Float? worldTransform = null, float? flatteningTolerance = null)
        {
            VerifyNotDisposed();
            InnerRef.Tessellate(
                tessellationSink,
                in worldTransform,
                flatteningTolerance);
        }

        /// <summary>
        /// Output goes to the caller's sink; the stroke parameters follow the same defaults as
        /// GetWidenedBounds.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Widen(ISimplifiedGeometrySink geometrySink, float strokeWidth, IStrokeStyle? strokeStyle = null, in Matrix3x2Float? worldTransform = null, float? flatteningTolerance = null)
        {
            VerifyNotDisposed();
            InnerRef.Widen(
                geometrySink,
                strokeWidth,
                strokeStyle,
                in worldTransform,
                flatteningTolerance);
        }

        /// <summary>
        /// Returns the wrapped object's factory as is; the proxy does not wrap it.
        /// </summary>
        public IDirect2DFactory Factory
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.Factory;
            }
        }

        /// <summary>
        /// The raw pointer is forwarded untouched and the HRESULT is returned unchanged, so any
        /// failure code reaches the caller for it to handle.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public HRESULT GetFactory(ID2D1Factory7** ppFactory7)
        {
            VerifyNotDisposed();
            return InnerRef.GetFactory(
                ppFactory7);
        }

        /// <summary>
        /// Marking the member obsolete with error set to true makes any direct call to it a compile
        /// error, while the explicit implementation still satisfies IInternalImpl. The body casts
        /// InnerRef, because the call is forwarded to the wrapped object's own implementation.
        /// </summary>
        [Obsolete("", true)]
        void IInternalImpl.InternalImplementationOnly()
        {
            VerifyNotDisposed();
            ((IInternalImpl)InnerRef).InternalImplementationOnly();
        }

    }

    /// <summary>
    /// Creates radial-gradient-brush proxies from an untyped reference through the CreateProxy
    /// override.
    /// </summary>
    internal sealed class IRadialGradientBrushProxyFactory : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            // The cast requires objectRef to implement IRadialGradientBrush; any other type makes
            // the cast throw InvalidCastException before a proxy is constructed.
            return new IRadialGradientBrushProxy((IRadialGradientBrush)objectRef, proxyOptions);
        }
    }

    /// <summary>
    /// Proxy for a radial gradient brush; unlike the geometry proxy it exposes settable properties,
    /// and each setter forwards the new value to the wrapped brush.
    /// </summary>
    internal sealed unsafe class IRadialGradientBrushProxy : ObjectRefProxy<IRadialGradientBrush>, IRadialGradientBrush
    {

        /// <summary>
        /// Built like the geometry proxy: the base stores the reference, then the wrapped brush's
        /// own VerifyNotDisposed runs.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IRadialGradientBrushProxy(IRadialGradientBrush objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
            objectRef.VerifyNotDisposed();
        }

        /// <summary>
        /// The getter and the setter each check the proxy first, so a write is forwarded to
        /// InnerRef only after the check has returned.
        /// </summary>
        public Point2Float Center
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.Center;
            }
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set
            {
                VerifyNotDisposed();
                InnerRef.Center = value;
            }
        }

        /// <summary>
        /// Stored and read only on the wrapped brush; the proxy keeps no copy, so a value set
        /// through one proxy is seen by anything else reading the same inner brush.
        /// </summary>
        public Point2Float GradientOriginOffset
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.GradientOriginOffset;
            }
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set
            {
                VerifyNotDisposed();
                InnerRef.GradientOriginOffset = value;
            }
        }

        /// <summary>
        /// RadiusX and RadiusY are forwarded separately and without any range check here; the
        /// values that are accepted depend on InnerRef.
        /// </summary>
        public float RadiusX
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.RadiusX;
            }
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set
            {
                VerifyNotDisposed();
                InnerRef.RadiusX = value;
            }
        }

        public float RadiusY
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.RadiusY;
            }
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set
            {
                VerifyNotDisposed();
                InnerRef.RadiusY = value;
            }
        }

        /// <summary>
        /// Read-only, and the stop collection comes back unwrapped from the inner brush.
        /// </summary>
        public IGradientStopCollection GradientStopCollection
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.GradientStopCollection;
            }
        }

        /// <summary>
        /// The value is passed through with no clamping by the proxy.
        /// </summary>
        public float Opacity
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.Opacity;
            }
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set
            {
                VerifyNotDisposed();
                InnerRef.Opacity = value;
            }
        }

        /// <summary>
        /// The matrix is returned by value from InnerRef, so changing the returned copy has no
        /// effect until it is assigned back through the setter.
        /// </summary>
        public Matrix3x2Float Transform
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.Transform;
            }
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set
            {
                VerifyNotDisposed();
                InnerRef.Transform = value;
            }
        }

        /// <summary>
        /// Same pass-through as the geometry proxy's Factory.
        /// </summary>
        public IDirect2DFactory Factory
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.Factory;
            }
        }

        /// <summary>
        /// Forwards the caller's pointer and returns InnerRef's HRESULT unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public HRESULT GetFactory(ID2D1Factory7** ppFactory7)
        {
            VerifyNotDisposed();
            return InnerRef.GetFactory(
                ppFactory7);
        }

        /// <summary>
        /// Hidden from direct calls in the same way as the geometry proxy's
        /// InternalImplementationOnly, and forwarded to the wrapped brush.
        /// </summary>
        [Obsolete("", true)]
        void IInternalImpl.InternalImplementationOnly()
        {
            VerifyNotDisposed();
            ((IInternalImpl)InnerRef).InternalImplementationOnly();
        }

    }

    /// <summary>
    /// Factory for rectangle-geometry proxies, following the same cast-then-construct pattern as
    /// the radial brush factory.
    /// </summary>
    internal sealed class IRectangleGeometryProxyFactory : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            // An objectRef that is not an IRectangleGeometry fails at this cast with
            // InvalidCastException.
            return new IRectangleGeometryProxy((IRectangleGeometry)objectRef, proxyOptions);
        }
    }

}
