/*
 * Wraps a native ID2D1ResourceTexture and routes IResourceTexture.Update to the class's own Update
 * member. Native access goes through SelfHandle, which checks on acquisition that the object isn't
 * disposed. The handle gives out the native pointer without adding a reference and keeps the
 * wrapper reachable until it is disposed.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using System;
using System.Runtime.CompilerServices;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Direct2D1;

[ComObjectRefImpl<ID2D1ResourceTexture>]
internal unsafe partial class D2D1ResourceTexture
    : D2D1ThreadUnsafeObject,
    IResourceTexture
{
    public D2D1ResourceTexture(ID2D1ResourceTexture* pObject)
        : base((IUnknown*)(PID2D1ResourceTexture)pObject)
    {
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    protected SelfHandle AcquireSelfHandle() => new(this);

    protected readonly ref struct SelfHandle
        : IDisposable
    {
        private readonly D2D1ResourceTexture self;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public SelfHandle(D2D1ResourceTexture self)
        {
            self.VerifyNotDisposed();
            this.self = self;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Dispose()
        {
            // Keeps self reachable until the using scope ends, so the unreferenced pointer from
            // pD2D1ResourceTexture stays usable throughout.
            GC.KeepAlive(self);
        }

        public unsafe ID2D1ResourceTexture* pD2D1ResourceTexture
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (ID2D1ResourceTexture*)self.DangerousGetNativeObjectNoAddRef();
        }
    }

    void IResourceTexture.Update(
        int dimensions,
        in ResourceTextureExtents? extents,
        ExtentPtr<byte> data,
        ResourceTextureStrides dataStrides)
    {
        // Explicit interface members aren't visible through the class type, so this call binds to
        // the class's Update rather than recursing.
        Update(dimensions, in extents, data, dataStrides);
    }
}
