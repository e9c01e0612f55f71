using PaintDotNet.Interop;
using PaintDotNet.Rendering;
using System;
using System.Runtime.CompilerServices;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Dxgi;

internal unsafe partial class DxgiSurface
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    protected new SelfHandle AcquireSelfHandle() => new(this);

    /// <summary>
    /// Scoped access to the native pointer for the length of one call: the constructor throws if
    /// the wrapper is disposed, and Dispose keeps the wrapper reachable until the call is done.
    /// </summary>
    protected new readonly ref struct SelfHandle
        : IDisposable
    {
        private readonly DxgiSurface self;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public SelfHandle(DxgiSurface self)
        {
            self.VerifyNotDisposed();
            this.self = self;
        }

        /// <summary>
        /// No reference is added, so the pointer is valid only while the handle is alive.
        /// </summary>
        public IDXGISurface* pDXGISurface
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (IDXGISurface*)self.DangerousGetNativeObjectNoAddRef();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Dispose()
        {
            GC.KeepAlive(self);
        }
    }
}

internal unsafe partial class DxgiSurface1
{
    /// <summary>
    /// A GDI device context for drawing on the surface, which must be GDI-compatible; with discard
    /// the old content is undefined and the whole surface has to be redrawn. Every GetDC is paired
    /// with a ReleaseDC before the surface is used by Direct3D again.
    /// </summary>
    public nint GetDC(bool discard)
    {
        using SelfHandle self = AcquireSelfHandle();
        HDC hdc;
        self.pDXGISurface1->GetDC(discard, &hdc).ThrowOnError();
        return (nint)hdc.Value;
    }

    /// <summary>
    /// Gives the device context back; the dirty rectangle (none for null) is what GDI drew on.
    /// </summary>
    public void ReleaseDC(RectInt32? dirtyRect = null)
    {
        using SelfHandle self = AcquireSelfHandle();
        if (dirtyRect is RectInt32 rect)
        {
            RECT nativeRect = new RECT(rect.Left, rect.Top, rect.Right, rect.Bottom);
            self.pDXGISurface1->ReleaseDC(&nativeRect).ThrowOnError();
        }
        else
        {
            self.pDXGISurface1->ReleaseDC(null).ThrowOnError();
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    protected new SelfHandle AcquireSelfHandle() => new(this);

    protected new readonly ref struct SelfHandle
        : IDisposable
    {
        private readonly DxgiSurface1 self;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public SelfHandle(DxgiSurface1 self)
        {
            self.VerifyNotDisposed();
            this.self = self;
        }

        public IDXGISurface1* pDXGISurface1
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (IDXGISurface1*)self.DangerousGetNativeObjectNoAddRef();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Dispose()
        {
            GC.KeepAlive(self);
        }
    }
}
