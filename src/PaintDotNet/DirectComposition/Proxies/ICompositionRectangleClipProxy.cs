using System.Numerics;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Rendering;

namespace PaintDotNet.DirectComposition.Proxies;

#if ALLOW_DRAW_AND_COPY_DEVICE_CONTEXT
internal sealed class ICompositionRectangleClipProxy
    : ObjectRefProxy<ICompositionRectangleClip>
    , ICompositionRectangleClip
{
    [MethodImpl (MethodImplOptions.AggressiveInlining)]
    public ICompositionRectangleClipProxy(
        ICompositionRectangleClip objectRef,
        ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        objectRef.VerifyNotDisposed();
    }

    [MethodImpl (MethodImplOptions.AggressiveInlining)]
    public void SetBottom(ICompositionAnimation animation)
    {
        this.VerifyNotDisposed();

        InnerRef.SetBottom(animation);
    }

    [MethodImpl (MethodImplOptions.AggressiveInlining)]
    public void SetBottom(float bottom)
    {
        this.VerifyNotDisposed();

        InnerRef.SetBottom(bottom);
    }

    [MethodImpl (MethodImplOptions.AggressiveInlining)]
    public void SetBottomLeftRadiusX(ICompositionAnimation animation)
    {
        this.VerifyNotDisposed();

        InnerRef.SetBottomLeftRadiusX(animation);
    }

    [MethodImpl (MethodImplOptions.AggressiveInlining)]
    public void SetBottomLeftRadiusX(float radius)
    {
        this.VerifyNotDisposed();

        InnerRef.SetBottomLeftRadiusX(radius);
    }

    [MethodImpl (MethodImplOptions.AggressiveInlining)]
    public void SetBottomLeftRadiusY(ICompositionAnimation animation)
    {
        this.VerifyNotDisposed();

        InnerRef.SetBottomLeftRadiusY(animation);
    }

    [MethodImpl (MethodImplOptions.AggressiveInlining)]
    public void SetBottomLeftRadiusY(float radius)
    {
        this.VerifyNotDisposed();

        InnerRef.SetBottomLeftRadiusY(radius);
    }

    [MethodImpl (MethodImplOptions.AggressiveInlining)]
    public void SetBottomRightRadiusX(ICompositionAnimation animation)
    {
        this.VerifyNotDisposed();

        InnerRef.SetBottomRightRadiusX(animation);
    }

    [MethodImpl (MethodImplOptions.AggressiveInlining)]
    public void SetBottomRightRadiusX(float radius)
    {
        this.VerifyNotDisposed();

        InnerRef.SetBottomRightRadiusX(radius);
    }

    [MethodImpl (MethodImplOptions.AggressiveInlining)]
    public void SetBottomRightRadiusY(ICompositionAnimation animation)
    {
        this.VerifyNotDisposed();

        InnerRef.SetBottomRightRadiusY(animation);
    }

    [MethodImpl (MethodImplOptions.AggressiveInlining)]
    public void SetBottomRightRadiusY(float radius)
    {
        this.VerifyNotDisposed();

        InnerRef.SetBottomRightRadiusY(radius);
    }

    [MethodImpl (MethodImplOptions.AggressiveInlining)]
    public void SetLeft(ICompositionAnimation animation)
    {
        this.VerifyNotDisposed();

        InnerRef.SetLeft(animation);
    }

    [MethodImpl (MethodImplOptions.AggressiveInlining)]
    public void SetLeft(float left)
    {
        this.VerifyNotDisposed();

        InnerRef.SetLeft(left);
    }

    [MethodImpl (MethodImplOptions.AggressiveInlining)]
    public void SetRight(ICompositionAnimation animation)
    {
        this.VerifyNotDisposed();

        InnerRef.SetRight(animation);
    }

    [MethodImpl (MethodImplOptions.AggressiveInlining)]
    public void SetRight(float right)
    {
        this.VerifyNotDisposed();

        InnerRef.SetRight(right);
    }

    [MethodImpl (MethodImplOptions.AggressiveInlining)]
    public void SetTop(ICompositionAnimation animation)
    {
        this.VerifyNotDisposed();

        InnerRef.SetTop(animation);
    }

    [MethodImpl (MethodImplOptions.AggressiveInlining)]
    public void SetTop(float top)
    {
        this.VerifyNotDisposed();

        InnerRef.SetTop(top);
    }

    [MethodImpl (MethodImplOptions.AggressiveInlining)]
    public void SetTopLeftRadiusX(ICompositionAnimation animation)
    {
        this.VerifyNotDisposed();

        InnerRef.SetTopLeftRadiusX(animation);
    }

    [MethodImpl (MethodImplOptions.AggressiveInlining)]
    public void SetTopLeftRadiusX(float radius)
    {
        this.VerifyNotDisposed();

        InnerRef.SetTopLeftRadiusX(radius);
    }

    [MethodImpl (MethodImplOptions.AggressiveInlining)]
    public void SetTopLeftRadiusY(ICompositionAnimation animation)
    {
        this.VerifyNotDisposed();

        InnerRef.SetTopLeftRadiusY(animation);
    }

    [MethodImpl (MethodImplOptions.AggressiveInlining)]
    public void SetTopLeftRadiusY(float radius)
    {
        this.VerifyNotDisposed();

        InnerRef.SetTopLeftRadiusY(radius);
    }

    [MethodImpl (MethodImplOptions.AggressiveInlining)]
    public void SetTopRightRadiusX(ICompositionAnimation animation)
    {
        this.VerifyNotDisposed();

        InnerRef.SetTopRightRadiusX(animation);
    }

    [MethodImpl (MethodImplOptions.AggressiveInlining)]
    public void SetTopRightRadiusX(float radius)
    {
        this.VerifyNotDisposed();

        InnerRef.SetTopRightRadiusX(radius);
    }

    [MethodImpl (MethodImplOptions.AggressiveInlining)]
    public void SetTopRightRadiusY(ICompositionAnimation animation)
    {
        this.VerifyNotDisposed();

        InnerRef.SetTopRightRadiusY(animation);
    }

    [MethodImpl (MethodImplOptions.AggressiveInlining)]
    public void SetTopRightRadiusY(float radius)
    {
        this.VerifyNotDisposed();

        InnerRef.SetTopRightRadiusY(radius);
    }
}
#endif
