/*
 * Wraps an IGammaConversionBitmapTransform so that each read of its color data, swizzle flags,
 * source and pixels first runs the proxy's own VerifyNotDisposed check and then forwards to
 * InnerRef. The constructor checks the wrapped object once. From then on, every getter and method
 * checks the proxy itself. Members that two interfaces both declare are implemented twice: the
 * public one forwards through the generic interface, and the explicit one casts InnerRef so that
 * the inner object's own implementation of that interface member answers.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Rendering;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Imaging.Proxies;

/// <summary>
/// The source and destination pixel types may differ. The typed Source below is therefore an
/// IBitmapSource&lt;TPixelSource&gt;, while the reported PixelFormat comes from the inner object.
/// </summary>
internal sealed class IGammaConversionBitmapTransformProxy<TPixelSource, TPixelDst>
    : ObjectRefProxy<IGammaConversionBitmapTransform<TPixelSource, TPixelDst>>, IGammaConversionBitmapTransform<TPixelSource, TPixelDst>
    where TPixelSource : unmanaged, INaturalPixelInfo
    where TPixelDst : unmanaged, INaturalPixelInfo
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IGammaConversionBitmapTransformProxy(IGammaConversionBitmapTransform<TPixelSource, TPixelDst> objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        // This checks objectRef rather than this, and it runs after the base constructor. If the
        // check throws, no proxy reaches the caller.
        objectRef.VerifyNotDisposed();
    }

    public IColorProfile ColorProfile
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            this.VerifyNotDisposed();
            return InnerRef.ColorProfile;
        }
    }

    public IColorProfile SourceColorProfile
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            this.VerifyNotDisposed();
            return InnerRef.SourceColorProfile;
        }
    }

    public bool SwizzleInputRgbToBgr
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            this.VerifyNotDisposed();
            return InnerRef.SwizzleInputRgbToBgr;
        }
    }

    public bool SwizzleOutputBgrToRgb
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            this.VerifyNotDisposed();
            return InnerRef.SwizzleOutputBgrToRgb;
        }
    }

    public IBitmapSource<TPixelSource> Source
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            this.VerifyNotDisposed();
            return InnerRef.Source;
        }
    }

    /// <summary>
    /// The cast makes the call land on the inner object's non-generic implementation. That returns
    /// an untyped IBitmapSource instead of the IBitmapSource&lt;TPixelSource&gt; from the public
    /// Source.
    /// </summary>
    IBitmapSource IBitmapSourceTransform.Source
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            this.VerifyNotDisposed();
            return ((IBitmapSourceTransform) InnerRef).Source;
        }
    }

    public IColorContext ColorContext
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            this.VerifyNotDisposed();
            return InnerRef.ColorContext;
        }
    }

    /// <summary>
    /// This reaches the inner object through IIccBitmapSource rather than the public ColorProfile
    /// getter. If the inner object answers the two members differently, callers see the same split
    /// through the proxy.
    /// </summary>
    IColorProfile IIccBitmapSource.ColorProfile
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            this.VerifyNotDisposed();
            return ((IIccBitmapSource) InnerRef).ColorProfile;
        }
    }

    public PixelFormat PixelFormat
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            this.VerifyNotDisposed();
            return InnerRef.PixelFormat;
        }
    }

    public Vector2Double Resolution
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            this.VerifyNotDisposed();
            return InnerRef.Resolution;
        }
    }

    public SizeInt32 Size
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            this.VerifyNotDisposed();
            return InnerRef.Size;
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public unsafe void CopyPixels(void* pBuffer, int bufferStride, uint bufferSize, in RectInt32? srcRect)
    {
        this.VerifyNotDisposed();
        // srcRect is handed on by reference as received, and a null rectangle passes through
        // unchanged for the inner object to interpret.
        InnerRef.CopyPixels(pBuffer, bufferStride, bufferSize, in srcRect);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IPalette GetPalette()
    {
        this.VerifyNotDisposed();
        return InnerRef.GetPalette();
    }

    /// <summary>
    /// Calls made through IBitmapSource go to the public CopyPixels, so both paths share one check
    /// and one forward.
    /// </summary>
    unsafe void IBitmapSource.CopyPixels(void* pBuffer, int bufferStride, uint bufferSize, in RectInt32? srcRect) => CopyPixels(pBuffer, bufferStride, bufferSize, in srcRect);
}
