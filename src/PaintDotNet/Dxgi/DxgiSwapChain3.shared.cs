/*
 * Wraps an IDXGISwapChain3 on top of DxgiSwapChain2 and adds the current back buffer index,
 * color-space support checks and color-space selection. It declares its own SelfHandle, which
 * hides the base one, so members here get a pointer typed as IDXGISwapChain3 after the same
 * disposed check.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using System;
using System.Runtime.CompilerServices;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Dxgi;

[ComObjectRefImpl<IDXGISwapChain3>]
internal unsafe partial class DxgiSwapChain3
    : DxgiSwapChain2
    , IDxgiSwapChain3
{
    public DxgiSwapChain3(IDXGISwapChain3* pObject)
        : base((IDXGISwapChain2*)pObject)
    {
    }

    public int CurrentBackBufferIndex
    {
        get
        {
            using var self = this.AcquireSelfHandle();
            return (int)self.pDXGISwapChain3->GetCurrentBackBufferIndex();
        }
    }

    public DxgiSwapChainColorSpaceSupportFlags CheckColorSpaceSupport(DxgiColorSpace colorSpace)
    {
        using var self = this.AcquireSelfHandle();

        uint flags = 0;
        // DxgiColorSpace is cast straight to DXGI_COLOR_SPACE_TYPE, so its values must share the
        // native numbering; the returned support bits are cast to the flags enum in the same way.
        self.pDXGISwapChain3->CheckColorSpaceSupport((DXGI_COLOR_SPACE_TYPE)colorSpace, &flags).ThrowOnError();
        return (DxgiSwapChainColorSpaceSupportFlags)flags;
    }

    public void SetColorSpace(DxgiColorSpace colorSpace)
    {
        using var self = this.AcquireSelfHandle();

        // Any failing HRESULT from SetColorSpace1 is thrown as an exception by ThrowOnError.
        self.pDXGISwapChain3->SetColorSpace1((DXGI_COLOR_SPACE_TYPE)colorSpace).ThrowOnError();
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    protected SelfHandle AcquireSelfHandle() => new(this);

    protected readonly ref struct SelfHandle
        : IDisposable
    {
        private readonly DxgiSwapChain3 self;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public SelfHandle(DxgiSwapChain3 self)
        {
            self.VerifyNotDisposed();
            this.self = self;
        }

        public IDXGISwapChain3* pDXGISwapChain3
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (IDXGISwapChain3*)self.DangerousGetNativeObjectNoAddRef();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Dispose() => GC.KeepAlive(self);
    }
}
