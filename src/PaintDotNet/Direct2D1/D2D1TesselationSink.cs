/*
 * Wraps a native Direct2D tessellation sink so managed code can feed it triangles and then close
 * it. Each call first acquires a SelfHandle, which checks that the wrapper is not disposed and
 * keeps it reachable until the handle is disposed at the end of the call, so the borrowed
 * interface pointer stays valid during native use.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using System.Runtime.CompilerServices;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Direct2D1
{
    [ComObjectRefImpl<TerraFX.Interop.DirectX.ID2D1TessellationSink>]
    internal unsafe partial class D2D1TesselationSink
        : ComObjectRef
        , ITessellationSink
    {
        public D2D1TesselationSink(TerraFX.Interop.DirectX.ID2D1TessellationSink* pObject) 
            : base((TerraFX.Interop.Windows.IUnknown*)pObject)
        {
        }

        public void AddTriangles(ReadOnlySpan<Triangle> triangles)
        {
            // Empty input returns early, so an empty span is never pinned and the native sink is
            // not called, even when the wrapper is disposed.
            if (triangles.Length == 0)
            {
                return;
            }

            using var selfHandle = AcquireSelfHandle();

            // The early return above guarantees a non-empty span, so the pinned pointer always
            // refers to at least one triangle.
            fixed (Triangle* pTriangles = &triangles.GetPinnableReference())
            {
                // The native AddTriangles returns no HRESULT, so failures are not reported here.
                selfHandle.pD2D1TessellationSink->AddTriangles((TerraFX.Interop.DirectX.D2D1_TRIANGLE*)pTriangles, (uint)triangles.Length);
            }
        }

        public void Close()
        {
            using SelfHandle selfHandle = AcquireSelfHandle();
            using ExceptionTunnel exceptionTunnel = new();

            // The tunnel is opened before the native call so its ThrowOnError can surface an
            // exception stored through ExceptionTunnel during Close, not only the HRESULT.
            HRESULT result = selfHandle.pD2D1TessellationSink->Close();
            exceptionTunnel.ThrowOnError(result);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        protected new SelfHandle AcquireSelfHandle()
        {
            return new SelfHandle(this);
        }

        protected readonly ref struct SelfHandle
            : IDisposable
        {
            private readonly D2D1TesselationSink self;

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public SelfHandle(D2D1TesselationSink self)
            {
                // Checked at acquisition, so a disposed wrapper throws before any native pointer
                // is read.
                self.VerifyNotDisposed();

                this.self = self;
            }

            public TerraFX.Interop.DirectX.ID2D1TessellationSink* pD2D1TessellationSink
            {
                [MethodImpl(MethodImplOptions.AggressiveInlining)]
                get => (TerraFX.Interop.DirectX.ID2D1TessellationSink*)self.DangerousGetNativeObjectNoAddRef();
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Dispose()
            {
                // Without this, the GC could finalize the wrapper mid-call.
                GC.KeepAlive(self);
            }
        }
    }
}
