/*
 * Exposes a native Direct2D stroke style through IStrokeStyle as read-only properties, each of
 * which acquires a SelfHandle and converts the native enum or value to the managed type by a
 * direct cast. Dashes is the only property that keeps state: it reads the dash array from the
 * native object once and caches it in a field, so later reads return that same array without
 * native calls. Static factories wrap a raw pointer or query an IUnknown, returning null when the
 * interface is missing.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Rendering;
using PaintDotNet.Interop;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;
using TerraFX.Interop.DirectX;
using BF = System.Reflection.BindingFlags;
using PaintDotNet.Direct2D1.Proxies;
using PaintDotNet.Direct2D;

namespace PaintDotNet.Direct2D1
{
    [ComObjectRefImpl<ID2D1StrokeStyle1>]
    internal unsafe class D2D1StrokeStyle1
        : D2D1Resource,
        IStrokeStyle
    {
        public D2D1StrokeStyle1(ID2D1StrokeStyle1* pObject)
            : base((ID2D1Resource*)pObject)
        {
        }

        public CapStyle DashCap
        {
            get
            {
                using var self = AcquireSelfHandle();
                // The enum cast does no range check, so a native value with no managed name passes
                // through unchanged.
                return (CapStyle)self.pD2D1StrokeStyle1->GetDashCap();
            }
        }

        /// <summary>
        /// Filled on the first read of Dashes and returned as-is by every later read.
        /// </summary>
        private float[]? dashes;
        public IReadOnlyList<float> Dashes
        {
            get
            {
                // The handle is acquired even when the array is cached, so reading Dashes on a
                // disposed object still throws.
                using var self = AcquireSelfHandle();
                
                if (dashes is null)
                {
                    uint dashesCount = self.pD2D1StrokeStyle1->GetDashesCount();
                    // A count of 0 gives an empty array and skips GetDashes; otherwise the count
                    // is cast to int to size the array.
                    float[] newDashes = dashesCount is 0
                        ? []
                        : new float[(int)dashesCount];

                    if (dashesCount > 0)
                    {
                        // Pinning lets the native call write the dash lengths straight into the
                        // managed array.
                        fixed (float* pDashes = newDashes)
                        {
                            self.pD2D1StrokeStyle1->GetDashes(pDashes, dashesCount);
                        }
                    }

                    dashes = newDashes;
                }

                return dashes;
            }
        }

        public float DashOffset
        {
            get
            {
                using var self = AcquireSelfHandle();
                return self.pD2D1StrokeStyle1->GetDashOffset();
            }
        }

        public DashStyle DashStyle
        {
            get
            {
                using var self = AcquireSelfHandle();
                return (DashStyle)self.pD2D1StrokeStyle1->GetDashStyle();
            }
        }

        public CapStyle EndCap
        {
            get
            {
                using var self = AcquireSelfHandle();
                return (CapStyle)self.pD2D1StrokeStyle1->GetEndCap();
            }
        }

        public LineJoin LineJoin
        {
            get
            {
                using var self = AcquireSelfHandle();
                return (LineJoin)self.pD2D1StrokeStyle1->GetLineJoin();
            }
        }

        public float MiterLimit
        {
            get
            {
                using var self = AcquireSelfHandle();
                return self.pD2D1StrokeStyle1->GetMiterLimit();
            }
        }

        public CapStyle StartCap
        {
            get
            {
                using var self = AcquireSelfHandle();
                return (CapStyle)self.pD2D1StrokeStyle1->GetStartCap();
            }
        }

        public StrokeTransformType StrokeTransformType
        {
            get
            {
                using var self = AcquireSelfHandle();
                return (StrokeTransformType)self.pD2D1StrokeStyle1->GetStrokeTransformType();
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        protected SelfHandle AcquireSelfHandle() => new(this);

        /// <summary>
        /// Stack-only handle: the constructor throws if disposed, the pointer is borrowed without
        /// AddRef, and Dispose keeps the wrapper alive until the using scope ends.
        /// </summary>
        protected readonly ref struct SelfHandle
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public SelfHandle(D2D1StrokeStyle1 self)
            {
                self.VerifyNotDisposed();
                this.self = self;
            }

            public ID2D1StrokeStyle1* pD2D1StrokeStyle1
            {
                [MethodImpl(MethodImplOptions.AggressiveInlining)]
                get => (ID2D1StrokeStyle1*)self.DangerousGetNativeObjectNoAddRef();
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Dispose()
            {
                GC.KeepAlive(self);
            }

            private readonly D2D1StrokeStyle1 self;
        }

        internal static D2D1StrokeStyle1 Create(ID2D1StrokeStyle1* pObject) => new(pObject);

        /// <summary>
        /// Disposing the ComPtr on return releases the reference QueryInterface added; a failed
        /// query returns null.
        /// </summary>
        internal static D2D1StrokeStyle1? TryCreate(IUnknown* pUnknown)
        {
            using var pD2D1StrokeStyle1 = new ComPtr<ID2D1StrokeStyle1>();
            return pUnknown->QueryInterface(__uuidof<ID2D1StrokeStyle1>(), (void**)pD2D1StrokeStyle1.GetAddressOf()).SUCCEEDED
                ? Create(pD2D1StrokeStyle1.Get())
                : null;
        }

        internal static IObjectRefProxy CreateProxy(IObjectRef innerRef, ID2D1StrokeStyle1* pObject, ObjectRefProxyOptions proxyOptions)
            => new D2D1StrokeStyle1Proxy(innerRef, pObject, proxyOptions);

        internal static IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, IUnknown* pUnknown, ObjectRefProxyOptions proxyOptions)
        {
            using var pD2D1StrokeStyle1 = new ComPtr<ID2D1StrokeStyle1>();
            return pUnknown->QueryInterface(__uuidof<ID2D1StrokeStyle1>(), (void**)pD2D1StrokeStyle1.GetAddressOf()).SUCCEEDED
                ? CreateProxy(innerRef, pD2D1StrokeStyle1.Get(), proxyOptions)
                : null;
        }
    }
}
