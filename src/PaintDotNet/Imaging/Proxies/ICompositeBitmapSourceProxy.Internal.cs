/*
 * Wraps an ICompositeBitmapSource: each member checks this proxy's disposal and then forwards to
 * InnerRef, and the constructor checks the wrapped object once. The color profile, compositing
 * profile and color context are read from the wrapped object on every access; the proxy holds no
 * copy. ColorProfile exists both as a public property and as an explicit IIccBitmapSource member,
 * which reaches the wrapped object through that interface.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Rendering;

namespace PaintDotNet.Imaging.Proxies;

internal sealed class ICompositeBitmapSourceProxy
    : ObjectRefProxy<ICompositeBitmapSource>, ICompositeBitmapSource
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ICompositeBitmapSourceProxy(ICompositeBitmapSource objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        // Checks the wrapped object at creation, separately from the proxy's own check in each
        // member.
        objectRef.VerifyNotDisposed();
    }

    public IColorProfile ColorProfile
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.ColorProfile;
        }
    }

    public IColorProfile CompositingColorProfile
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.CompositingColorProfile;
        }
    }

    public IColorContext ColorContext
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.ColorContext;
        }
    }

    /// <summary>
    /// The cast calls the wrapped object's IIccBitmapSource.ColorProfile, which may be implemented
    /// separately from its public ColorProfile.
    /// </summary>
    IColorProfile IIccBitmapSource.ColorProfile
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return ((IIccBitmapSource)InnerRef).ColorProfile;
        }
    }

    public PixelFormat PixelFormat
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.PixelFormat;
        }
    }

    public Vector2Double Resolution
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.Resolution;
        }
    }

    public SizeInt32 Size
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.Size;
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public unsafe void CopyPixels(void* pBuffer, int bufferStride, uint bufferSize, in RectInt32? srcRect)
    {
        VerifyNotDisposed();
        // srcRect arrives by readonly reference and is forwarded the same way. What a null
        // rectangle means is left to the wrapped object.
        InnerRef.CopyPixels(pBuffer, bufferStride, bufferSize, in srcRect);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IPalette GetPalette()
    {
        VerifyNotDisposed();
        return InnerRef.GetPalette();
    }

    /// <summary>
    /// IBitmapSource callers are routed to the public CopyPixels, so the disposal check lives in
    /// one place.
    /// </summary>
    unsafe void IBitmapSource.CopyPixels(void* pBuffer, int bufferStride, uint bufferSize, in RectInt32? srcRect)
        => CopyPixels(pBuffer, bufferStride, bufferSize, in srcRect);
}
