using System;
using PaintDotNet.Interop;
using PaintDotNet.Rendering;
using TerraFX.Interop.Windows;
using static PaintDotNet.Interop.CastOperators;
using System.Runtime.CompilerServices;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.Direct2D1;

// ReleaseDC, which IGdiInteropDeviceContext.ReleaseDC forwards to, and the scoped native-pointer
// access of D2D1GdiInteropRenderTarget, as the other wrappers have it: it hides the base
// class's AcquireSelfHandle so the members get the pointer of their own interface.
internal unsafe partial class D2D1GdiInteropRenderTarget
{
    /// <summary>
    /// Gives back the device context that GetDC handed out; the rectangle is the part GDI changed
    /// (null: the whole target). A failed HRESULT throws.
    /// </summary>
    public void ReleaseDC(in RectInt32? update)
    {
        using var self = AcquireSelfHandle();

        RECT updateNative = update.HasValue ? (RECT)__cast(update.GetValueOrDefault()) : default;
        self.pD2D1GdiInteropRenderTarget->ReleaseDC(update.HasValue ? &updateNative : null).ThrowOnError();
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    protected new SelfHandle AcquireSelfHandle() => new(this);

    /// <summary>
    /// Creating it throws if this wrapper is disposed; Dispose keeps the wrapper reachable until
    /// the scope ends, so it is not collected while the raw pointer is in use.
    /// </summary>
    protected new readonly ref struct SelfHandle
        : IDisposable
    {
        private readonly D2D1GdiInteropRenderTarget self;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public SelfHandle(D2D1GdiInteropRenderTarget self)
        {
            self.VerifyNotDisposed();
            this.self = self;
        }

        /// <summary>
        /// The pointer carries no added reference. It is valid only while this handle is in scope.
        /// </summary>
        public ID2D1GdiInteropRenderTarget* pD2D1GdiInteropRenderTarget
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (ID2D1GdiInteropRenderTarget*)self.DangerousGetNativeObjectNoAddRef();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Dispose() => GC.KeepAlive(self);
    }
}
