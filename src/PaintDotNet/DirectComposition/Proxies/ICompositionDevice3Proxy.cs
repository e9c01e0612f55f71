/*
 * Wraps an ICompositionDevice3 and exposes the same members as the Device2 proxy. Each member runs
 * the disposal check on the proxy, then passes its arguments straight to InnerRef and returns that
 * result unwrapped. No fields are kept beyond what the base holds.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Dxgi;

namespace PaintDotNet.DirectComposition.Proxies;

///<inheritdoc cref="ICompositionDevice3"/>
internal sealed class ICompositionDevice3Proxy
    : ObjectRefProxy<ICompositionDevice3>,
    ICompositionDevice3
{
    ///<inheritdoc/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ICompositionDevice3Proxy(
        ICompositionDevice3 objectRef,
        ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        // Verifies the wrapped device only after the base constructor has finished.
        objectRef.VerifyNotDisposed();
    }

    ///<inheritdoc/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void Commit()
    {
        // The check comes before the forward, and the order of commits relative to other calls is
        // left to the caller.
        this.VerifyNotDisposed();
        InnerRef.Commit();
    }

    ///<inheritdoc/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ICompositionRectangleClip CreateRectangleClip()
    {
        this.VerifyNotDisposed();
        return InnerRef.CreateRectangleClip();
    }

    ///<inheritdoc/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ICompositionSurface CreateSurface(int width, int height, DxgiFormat pixelFormat, DxgiAlphaMode alphaMode)
    {
        // Width, height, format and alpha mode are not validated in this method.
        this.VerifyNotDisposed();
        return InnerRef.CreateSurface(width, height, pixelFormat, alphaMode);
    }

    ///<inheritdoc/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ICompositionVirtualSurface CreateVirtualSurface(
        int initialWidth,
        int initialHeight,
        DxgiFormat pixelFormat,
        DxgiAlphaMode alphaMode)
    {
        this.VerifyNotDisposed();
        return InnerRef.CreateVirtualSurface(initialWidth, initialHeight, pixelFormat, alphaMode);
    }

    ///<inheritdoc/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ICompositionVisual2 CreateVisual()
    {
        this.VerifyNotDisposed();
        return InnerRef.CreateVisual();
    }

    ///<inheritdoc/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void WaitForCommitCompletion()
    {
        // The wait is forwarded unchanged, and the proxy adds no timeout or state of its own.
        this.VerifyNotDisposed();
        InnerRef.WaitForCommitCompletion();
    }
}
