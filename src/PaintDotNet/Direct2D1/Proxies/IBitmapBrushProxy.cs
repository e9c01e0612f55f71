/*
 * Wraps an IBitmapBrush behind the same interface, so its extend modes, interpolation, bitmap,
 * opacity, transform and factory are reached through one proxy object. Every getter, setter and
 * method calls the proxy's VerifyNotDisposed before touching InnerRef, and values pass in both
 * directions unchanged, with no copy kept in the proxy.
 */
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Direct2D1.Proxies;

internal sealed class IBitmapBrushProxy
    : ObjectRefProxy<IBitmapBrush>,
      IBitmapBrush
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IBitmapBrushProxy(IBitmapBrush objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        // Runs VerifyNotDisposed on the wrapped brush, not on the proxy, so the wrapped object is
        // checked at the moment of construction.
        objectRef.VerifyNotDisposed();
    }

    public ExtendMode ExtendModeX
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            // The check comes first so a disposed proxy never reads from InnerRef; every accessor
            // below keeps the same order.
            VerifyNotDisposed();
            return InnerRef.ExtendModeX;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set
        {
            VerifyNotDisposed();
            InnerRef.ExtendModeX = value;
        }
    }

    public ExtendMode ExtendModeY
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.ExtendModeY;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set
        {
            VerifyNotDisposed();
            InnerRef.ExtendModeY = value;
        }
    }

    public InterpolationMode InterpolationMode
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.InterpolationMode;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set
        {
            // The setter forwards the value as given; this proxy does no range or enum validation
            // of its own.
            VerifyNotDisposed();
            InnerRef.InterpolationMode = value;
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IDeviceBitmap GetBitmap()
    {
        VerifyNotDisposed();
        return InnerRef.GetBitmap();
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void SetBitmap(IDeviceBitmap bitmap)
    {
        VerifyNotDisposed();
        InnerRef.SetBitmap(bitmap);
    }

    public float Opacity
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.Opacity;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set
        {
            VerifyNotDisposed();
            // Opacity is passed through without clamping here; any limit is left to the inner
            // brush.
            InnerRef.Opacity = value;
        }
    }

    public Matrix3x2Float Transform
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.Transform;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set
        {
            VerifyNotDisposed();
            InnerRef.Transform = value;
        }
    }

    public IDirect2DFactory Factory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.Factory;
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public unsafe HRESULT GetFactory(ID2D1Factory7** ppFactory7)
    {
        // The raw pointer is handed to InnerRef unchanged and its HRESULT is returned as is, so
        // the caller must check it; the proxy turns no failure HRESULT into an exception.
        VerifyNotDisposed();
        return InnerRef.GetFactory(ppFactory7);
    }

    /// <summary>
    /// Explicit IInternalImpl member flagged Obsolete as an error; if reached, it verifies disposal
    /// and forwards by casting InnerRef to IInternalImpl.
    /// </summary>
    [Obsolete("", true)]
    void IInternalImpl.InternalImplementationOnly()
    {
        VerifyNotDisposed();
        ((IInternalImpl)InnerRef).InternalImplementationOnly();
    }
}
