/*
 * Wraps an IDXGISwapChain4 on top of DxgiSwapChain3. Besides the constructor, it declares only its
 * own SelfHandle, which performs the disposed check and then exposes the native pointer typed as
 * IDXGISwapChain4.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using System;
using System.Runtime.CompilerServices;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Dxgi;

[ComObjectRefImpl<IDXGISwapChain4>]
internal unsafe partial class DxgiSwapChain4
    : DxgiSwapChain3
    , IDxgiSwapChain4
{
    /// <summary>
    /// IDXGISwapChain4 derives from IDXGISwapChain3, so the same pointer is passed down the wrapper
    /// chain, cast to each base interface in turn.
    /// </summary>
    public DxgiSwapChain4(IDXGISwapChain4* pObject)
        : base((IDXGISwapChain3*)pObject)
    {
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    protected SelfHandle AcquireSelfHandle() => new(this);

    protected readonly ref struct SelfHandle
        : IDisposable
    {
        private readonly DxgiSwapChain4 self;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public SelfHandle(DxgiSwapChain4 self)
        {
            self.VerifyNotDisposed();
            this.self = self;
        }

        public IDXGISwapChain4* pDXGISwapChain4
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (IDXGISwapChain4*)self.DangerousGetNativeObjectNoAddRef();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Dispose() => GC.KeepAlive(self);
    }
}
