/*
 * Wraps an IDeviceInk so that each property and method checks the proxy's disposal state and then
 * forwards to the wrapped ink. The factory class casts a general object reference to IDeviceInk
 * and builds the proxy, and the constructor runs the wrapped ink's own check as well. Methods with
 * in or optional parameters appear twice: the public versions carry the null defaults, and the
 * explicit IDeviceInk versions at the end call back into them. This lets calls made through the
 * interface take the same checked path. The proxy stores no data itself; segment counts, the start
 * point and segment contents are always read from or written to the inner ink.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Rendering;
using System;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Direct2D1.Proxies
{
    internal sealed class IDeviceInkProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(
            IObjectRef objectRef,
            ObjectRefProxyOptions proxyOptions)
        {
            // A reference of any other type fails at this cast with an InvalidCastException.
            return new IDeviceInkProxy((IDeviceInk)objectRef, proxyOptions);
        }
    }

    internal sealed class IDeviceInkProxy
        : ObjectRefProxy<IDeviceInk>
        , IDeviceInk
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IDeviceInkProxy(IDeviceInk objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
            // This checks the wrapped ink as well as the proxy, after the base constructor has
            // run.
            objectRef.VerifyNotDisposed();
        }

        public int SegmentCount
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                // SegmentCount is read from the inner ink on every call, so it reflects segments
                // added or removed through any holder of that ink.
                VerifyNotDisposed();
                return InnerRef.SegmentCount;
            }
        }

        public InkPoint StartPoint
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.StartPoint;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set
            {
                VerifyNotDisposed();
                // The setter writes straight through; the proxy keeps no copy of the start point
                // to fall out of step.
                InnerRef.StartPoint = value;
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void AddSegments(ReadOnlySpan<InkBezierSegment> segments)
        {
            VerifyNotDisposed();
            // The span is handed on without copying, and an empty span reaches the inner ink
            // unchanged.
            InnerRef.AddSegments(segments);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public RectFloat GetBounds(
            IDeviceInkStyle inkStyle,
            in Matrix3x2Float? worldTransform = null)
        {
            VerifyNotDisposed();
            // worldTransform is passed by readonly reference, and its default of null is forwarded
            // as null for the inner ink to handle.
            return InnerRef.GetBounds(inkStyle, in worldTransform);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void GetSegments(int startSegment, Span<InkBezierSegment> segments)
        {
            VerifyNotDisposed();
            // startSegment and the destination span's length go through unchanged; the proxy does
            // no range checking of its own.
            InnerRef.GetSegments(startSegment, segments);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void RemoveSegmentsAtEnd(int segmentsCount)
        {
            VerifyNotDisposed();
            // The count is forwarded as given; the proxy does not compare it with SegmentCount
            // first.
            InnerRef.RemoveSegmentsAtEnd(segmentsCount);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetSegmentAtEnd(in InkBezierSegment segment)
        {
            VerifyNotDisposed();
            InnerRef.SetSegmentAtEnd(in segment);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetSegments(int startSegment, ReadOnlySpan<InkBezierSegment> segments)
        {
            VerifyNotDisposed();
            InnerRef.SetSegments(startSegment, segments);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void StreamAsGeometry(
            ISimplifiedGeometrySink geometrySink,
            IDeviceInkStyle inkStyle,
            in Matrix3x2Float? worldTransform = null,
            float? flatteningTolerance = null)
        {
            VerifyNotDisposed();
            // Both optional arguments default to null on this public method and are forwarded as
            // given, together with the sink that receives the output.
            InnerRef.StreamAsGeometry(geometrySink, inkStyle, in worldTransform, flatteningTolerance);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe TerraFX.Interop.Windows.HRESULT GetFactory(TerraFX.Interop.DirectX.ID2D1Factory7** ppFactory7)
        {
            VerifyNotDisposed();
            return InnerRef.GetFactory(ppFactory7);
        }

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
        /// With error set to true, any direct call is a compile error; the method exists to satisfy
        /// the interface.
        /// </summary>
        [Obsolete("", true)]
        void IInternalImpl.InternalImplementationOnly()
        {
            VerifyNotDisposed();
            ((IInternalImpl)InnerRef).InternalImplementationOnly();
        }

        /// <summary>
        /// These explicit members call the public methods above, so interface callers also pass the
        /// disposal check. They receive the caller's values, including any null, with no defaults
        /// of their own.
        /// </summary>
        void IDeviceInk.SetSegmentAtEnd(in InkBezierSegment segment) => SetSegmentAtEnd(in segment);

        void IDeviceInk.StreamAsGeometry(
            ISimplifiedGeometrySink geometrySink,
            IDeviceInkStyle inkStyle,
            in Matrix3x2Float? worldTransform,
            float? flatteningTolerance) => StreamAsGeometry(geometrySink, inkStyle, in worldTransform, flatteningTolerance);

        RectFloat IDeviceInk.GetBounds(
            IDeviceInkStyle inkStyle,
            in Matrix3x2Float? worldTransform) => GetBounds(inkStyle, in worldTransform);
    }
}
