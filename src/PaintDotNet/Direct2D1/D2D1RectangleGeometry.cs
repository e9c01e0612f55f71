/*
 * Exposes the rectangle held by a native ID2D1RectangleGeometry and defines the SelfHandle used
 * for native calls. Acquiring a handle checks the wrapper isn't disposed, the handle gives out the
 * native pointer without adding a reference, and disposing it keeps the wrapper reachable until
 * the call ends.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using PaintDotNet.Rendering;
using System;
using System.Runtime.CompilerServices;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Direct2D1;

[ComObjectRefImpl<ID2D1RectangleGeometry>]
internal partial class D2D1RectangleGeometry
    : D2D1Geometry,
    IRectangleGeometry,
    IDirect2DResource,
    IFactoryProperty,
    IInternalImpl<IDirect2DResource>,
    IInternalImpl<IDirect2DFactory>
{
    public unsafe RectFloat Rect
    {
        get
        {
            using SelfHandle self = AcquireSelfHandle();

            D2D_RECT_F rect;
            // GetRect fills the stack-allocated rect, which is then converted to RectFloat through
            // CastOperators.
            self.pD2D1RectangleGeometry->GetRect(&rect);
            return (RectFloat)CastOperators.__cast(in rect);
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    protected SelfHandle AcquireSelfHandle() => new(this);

    protected readonly ref struct SelfHandle
        : IDisposable
    {
        private readonly D2D1RectangleGeometry self;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public SelfHandle(D2D1RectangleGeometry self)
        {
            self.VerifyNotDisposed();
            this.self = self;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Dispose()
        {
            // Keeps self reachable until the using scope ends, so the wrapper can't be collected
            // while the unreferenced pointer from pD2D1RectangleGeometry is still in use.
            GC.KeepAlive(self);
        }

        public unsafe ID2D1RectangleGeometry* pD2D1RectangleGeometry
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (ID2D1RectangleGeometry*)self.DangerousGetNativeObjectNoAddRef();
        }
    }
}
