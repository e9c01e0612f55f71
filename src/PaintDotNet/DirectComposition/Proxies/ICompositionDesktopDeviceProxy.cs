/*
 * Wraps an ICompositionDesktopDevice. Each call first runs the disposal check on the proxy, then
 * forwards its arguments unchanged to InnerRef and returns that call's result as is. Surfaces,
 * targets, clips and visuals that InnerRef creates are not wrapped again here, and the class holds
 * no state of its own.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Dxgi;

namespace PaintDotNet.DirectComposition.Proxies;

///<inheritdoc cref="ICompositionDesktopDevice"/>
internal sealed class ICompositionDesktopDeviceProxy
    : ObjectRefProxy<ICompositionDesktopDevice>,
    ICompositionDesktopDevice
{
    ///<inheritdoc/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ICompositionDesktopDeviceProxy(
        ICompositionDesktopDevice objectRef,
        ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        // Checks the wrapped device rather than the proxy, after the base constructor has run.
        objectRef.VerifyNotDisposed();
    }

    ///<inheritdoc/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IObjectRef CreateSurfaceFromHwnd(nint hwnd)
    {
        // The check on the proxy comes before the forward, and the window handle is passed through
        // without validation here.
        this.VerifyNotDisposed();
        return InnerRef.CreateSurfaceFromHwnd(hwnd);
    }

    ///<inheritdoc/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ICompositionTarget CreateTargetForHwnd(nint hwnd, bool topmost)
    {
        // The handle and the topmost flag reach InnerRef unchanged, and this method does not wrap
        // the returned target.
        this.VerifyNotDisposed();
        return InnerRef.CreateTargetForHwnd(hwnd, topmost);
    }

    ///<inheritdoc/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void Commit()
    {
        // The commit is forwarded directly, and pairing it with WaitForCommitCompletion is left to
        // the caller.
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
        // Width, height, format and alpha mode are not range-checked in this method.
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
        this.VerifyNotDisposed();
        InnerRef.WaitForCommitCompletion();
    }
}
