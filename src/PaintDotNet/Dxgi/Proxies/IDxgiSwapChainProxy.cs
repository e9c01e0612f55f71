/*
 * Proxies an IDxgiSwapChain object reference, forwarding description, buffer access, presentation
 * and buffer resizing to InnerRef. Each member calls VerifyNotDisposed on the proxy before the
 * inner call, and arguments pass through unchecked, so this class applies no limits of its own to
 * buffer indices, sync intervals or sizes.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Dxgi.Proxies;

[EditorBrowsable(EditorBrowsableState.Never)]
internal sealed class IDxgiSwapChainProxy
    : ObjectRefProxy<IDxgiSwapChain>,
        IDxgiSwapChain
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IDxgiSwapChainProxy(IDxgiSwapChain objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        // Checks the wrapped swap chain after the base constructor runs, rather than checking the
        // proxy.
        objectRef.VerifyNotDisposed();
    }

    public DxgiSwapChainDescription Description
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();

            return InnerRef.Description;
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IObjectRef GetBuffer(int buffer, Type interfaceType)
    {
        VerifyNotDisposed();

        // The interface type is passed through unchanged, and the returned buffer reference comes
        // straight from InnerRef without further wrapping here.
        return InnerRef.GetBuffer(buffer, interfaceType);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void Present(int syncInterval, DxgiPresent flags)
    {
        VerifyNotDisposed();

        // Present and ResizeBuffers return nothing; any failure comes only from the inner call,
        // which runs after the proxy's own check.
        InnerRef.Present(syncInterval, flags);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void ResizeBuffers(int bufferCount, int width, int height, DxgiFormat newFormat, DxgiSwapChainFlags swapChainFlags)
    {
        VerifyNotDisposed();

        InnerRef.ResizeBuffers(bufferCount, width, height, newFormat, swapChainFlags);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IObjectRef GetDevice()
    {
        VerifyNotDisposed();

        return InnerRef.GetDevice();
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IObjectRef GetParent()
    {
        VerifyNotDisposed();

        return InnerRef.GetParent();
    }

    [Obsolete(Constants.InternalImplOnlyMsg, error: true)]
    void IInternalImpl.InternalImplementationOnly()
    {
        VerifyNotDisposed();

        ((IInternalImpl)InnerRef).InternalImplementationOnly();
    }
}
