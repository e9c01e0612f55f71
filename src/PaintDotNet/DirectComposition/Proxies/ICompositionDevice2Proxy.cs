/*
 * Wraps an ICompositionDevice2. Each call first runs the disposal check on the proxy, then
 * forwards its arguments unchanged to InnerRef and returns its result as is, without wrapping
 * created clips, surfaces or visuals. The class holds no state of its own.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Dxgi;

namespace PaintDotNet.DirectComposition.Proxies;

///<inheritdoc cref="ICompositionDevice2"/>
internal sealed class ICompositionDevice2Proxy
    : ObjectRefProxy<ICompositionDevice2>,
    ICompositionDevice2
{
    ///<inheritdoc/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ICompositionDevice2Proxy(
        ICompositionDevice2 objectRef,
        ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        // Checks the wrapped device after the base constructor has already run.
        objectRef.VerifyNotDisposed();
    }

    ///<inheritdoc/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void Commit()
    {
        // The commit is forwarded directly, so waiting for it to finish needs a separate
        // WaitForCommitCompletion call.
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
        // Sizes, format and alpha mode are passed through without range checks in this method.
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
        // The visual comes back typed as ICompositionVisual2, exactly as InnerRef returns it.
        this.VerifyNotDisposed();
        return InnerRef.CreateVisual();
    }

    ///<inheritdoc/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void WaitForCommitCompletion()
    {
        this.VerifyNotDisposed();
        InnerRef.WaitForCommitCompletion();
    }
}
