/*
 * Wraps a native ID2D1Resource and exposes the Direct2D factory that created it. The factory
 * wrapper is created on the first read of Factory and cached in a field. Dispose frees that field
 * before the base class disposes.
 */
using System;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Direct2D1;

[ComObjectRefImpl<ID2D1Resource>]
internal unsafe partial class D2D1Resource
    : ComObjectRef,
    IDirect2DResource,
    IFactoryProperty,
    IInternalImpl<IDirect2DResource>
{
    /// <summary>
    /// Null until Factory is first read; freed in Dispose.
    /// </summary>
    private IDirect2DFactory? factory;

    public D2D1Resource(ID2D1Resource* pObject)
        : base((IUnknown*)(PID2D1Resource)pObject)
    {
    }

    protected override void Dispose(bool disposing)
    {
        // Releases the cached factory wrapper, if one was created, before the base class disposes.
        DisposableUtil.Free(ref factory, disposing);
        base.Dispose(disposing);
    }

    public unsafe IDirect2DFactory Factory
    {
        get
        {
            using SelfHandle self = AcquireSelfHandle();

            // Later reads skip the native call and return the wrapper cached here.
            if (factory is null)
            {
                using ComPtr<ID2D1Factory> pFactory = default;
                // GetFactory returns a factory pointer with an added reference; the ComPtr
                // releases that reference at the end of the block, after CreateRef has built the
                // wrapper.
                self.pD2D1Resource->GetFactory(pFactory.GetAddressOf());
                factory = CreateRef<IDirect2DFactory>(pFactory.Get()).NotNull();
            }

            return factory;
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    protected SelfHandle AcquireSelfHandle() => new(this);

    protected readonly ref struct SelfHandle
        : IDisposable
    {
        private readonly D2D1Resource self;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public SelfHandle(D2D1Resource self)
        {
            self.VerifyNotDisposed();
            this.self = self;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Dispose()
        {
            GC.KeepAlive(self);
        }

        public unsafe ID2D1Resource* pD2D1Resource
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (ID2D1Resource*)self.DangerousGetNativeObjectNoAddRef();
        }
    }
}
