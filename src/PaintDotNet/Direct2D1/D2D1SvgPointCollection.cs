/*
 * Wraps a native Direct2D SVG point collection behind ISvgPointCollection, exposing its point
 * count and ranged read, overwrite and trim operations. Point2Float spans are reinterpreted as
 * D2D_POINT_2F arrays, so no per-point conversion takes place. Each call takes a SelfHandle that
 * checks for disposal and keeps the wrapper alive while the native pointer is in use.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using PaintDotNet.Rendering;
// using PaintDotNet.Rendering.Imaging;  (no such namespace here: it would hide PaintDotNet.Imaging from the Rendering files that name Imaging.X)
using System;
using System.Runtime.CompilerServices;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using static PaintDotNet.Numerics.UnsafeNumericCasts;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Direct2D1
{
    [ComObjectRefImpl<ID2D1SvgPointCollection>]
    internal class D2D1SvgPointCollection
        : D2D1SvgAttribute, ISvgPointCollection
    {
        public unsafe D2D1SvgPointCollection(ID2D1SvgPointCollection* pObject)
            : base((ID2D1SvgAttribute*)(PID2D1SvgPointCollection)pObject)
        {
        }

        public unsafe int PointsCount
        {
            get
            {
                using var self = AcquireSelfHandle();

                // checked throws an OverflowException if the native count exceeds int.MaxValue.
                return checked((int)self.pD2D1SvgPointCollection->GetPointsCount());
            }
        }

        /// <summary>
        /// Reads points.Length points starting at startIndex; for example, a span of 4 with
        /// startIndex 1 reads points 1 through 4.
        /// </summary>
        public unsafe void GetPoints(
            Span<Point2Float> points,
            int startIndex = 0)
        {
            using var self = AcquireSelfHandle();

            fixed (Point2Float* pointsPtr = &points.GetPinnableReference())
            {
                // Casting the pinned pointer relies on Point2Float having the same two-float
                // layout as D2D_POINT_2F; a negative startIndex throws in the checked cast before
                // this call runs.
                self.pD2D1SvgPointCollection->GetPoints(
                    (D2D_POINT_2F*)pointsPtr,
                    checked((uint)points.Length),
                    checked((uint)startIndex)
                    ).ThrowOnError();
            }
        }

        /// <summary>
        /// Removes the given number of points from the end; a negative count throws an
        /// OverflowException from the checked cast.
        /// </summary>
        public unsafe void RemovePointsAtEnd(int pointsCount)
        {
            using var self = AcquireSelfHandle();

            self.pD2D1SvgPointCollection->RemovePointsAtEnd(checked((uint)pointsCount)).ThrowOnError();
        }

        /// <summary>
        /// Overwrites points from startIndex onward with the span contents; an empty span pins to a
        /// null pointer and passes a count of 0.
        /// </summary>
        public unsafe void UpdatePoints(
            ReadOnlySpan<Point2Float> points,
            int startIndex = 0)
        {
            using var self = AcquireSelfHandle();

            fixed (Point2Float* pointsPtr = &points.GetPinnableReference())
            {
                self.pD2D1SvgPointCollection->UpdatePoints(
                    (D2D_POINT_2F*)pointsPtr,
                    checked((uint)points.Length),
                    checked((uint)startIndex)
                    ).ThrowOnError();
            }
        }

        /// <summary>
        /// new hides the base Clone, so callers get the typed ISvgPointCollection interface.
        /// </summary>
        public new ISvgPointCollection Clone()
        {
            return base.Clone().CastOrTransferRef<ISvgPointCollection>();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        protected SelfHandle AcquireSelfHandle() => new SelfHandle(this);

        internal static unsafe D2D1SvgPointCollection Create(ID2D1SvgPointCollection* pObject)
        {
            return new D2D1SvgPointCollection(pObject);
        }

        internal static unsafe D2D1SvgPointCollection? TryCreate(IUnknown* pUnknown)
        {
            using var spSvgPointCollection = default(ComPtr<ID2D1SvgPointCollection>);
            // Returns null instead of throwing when the object does not answer QueryInterface for
            // ID2D1SvgPointCollection; the ComPtr is disposed on exit in either case.
            return pUnknown->QueryInterface(__uuidof<ID2D1SvgPointCollection>(), (void**)spSvgPointCollection.GetAddressOf()).SUCCEEDED ? Create(spSvgPointCollection) : null;
        }

        internal static unsafe IObjectRefProxy CreateProxy(IObjectRef innerRef, ID2D1SvgPointCollection* pObject, ObjectRefProxyOptions proxyOptions)
        {
            return new Proxies.D2D1SvgPointCollectionProxy(innerRef, pObject, proxyOptions);
        }

        internal static unsafe IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, IUnknown* pUnknown, ObjectRefProxyOptions proxyOptions)
        {
            using var spSvgPointCollection = default(ComPtr<ID2D1SvgPointCollection>);
            return pUnknown->QueryInterface(__uuidof<ID2D1SvgPointCollection>(), (void**)spSvgPointCollection.GetAddressOf()).SUCCEEDED ? CreateProxy(innerRef, spSvgPointCollection, proxyOptions) : null;
        }

        /// <summary>
        /// A ref struct, so it stays within the using block that acquires it; Dispose keeps the
        /// wrapper reachable until the native call through the raw pointer has returned.
        /// </summary>
        protected readonly ref struct SelfHandle
            : IDisposable
        {
            private readonly D2D1SvgPointCollection self;

            public unsafe ID2D1SvgPointCollection* pD2D1SvgPointCollection
            {
                [MethodImpl(MethodImplOptions.AggressiveInlining)]
                get => (ID2D1SvgPointCollection*)(PID2D1SvgPointCollection)self.DangerousGetNativeObjectNoAddRef();
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public SelfHandle(D2D1SvgPointCollection self)
            {
                self.VerifyNotDisposed();
                this.self = self;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Dispose()
            {
                GC.KeepAlive(self);
            }
        }
    }
}
