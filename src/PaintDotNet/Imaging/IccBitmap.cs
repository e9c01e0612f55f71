/*
 * Attaches a color profile to a bitmap so the two can be passed around together as an ICC bitmap.
 * The static Copy, Wrap and WrapOrCopy factories either copy pixels into a new typed bitmap or
 * wrap an existing one, reusing an existing ICC bitmap whose profile already matches. Non-generic
 * overloads find the pixel type through PixelFormats.Invoke and a nested function object, and
 * overloads that take a color context first turn it into a temporary profile. A wrapping instance
 * holds its own references to the bitmap, a lock on it and the profile. It answers pixel-buffer
 * members through that lock and releases all of these when disposed.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using static PaintDotNet.Imaging.ColorProfile;

namespace PaintDotNet.Imaging;

/// <summary>
/// Re-declares Source with the typed pixel interface and maps the untyped Source onto it, so
/// implementers supply only the typed one.
/// </summary>
internal interface IBitmapSourceTransform<TPixelSource>
    : IBitmapSourceTransform
    where TPixelSource : unmanaged, INaturalPixelInfo
{
    new IBitmapSource<TPixelSource> Source
    {
        get;
    }

    IBitmapSource IBitmapSourceTransform.Source => Source;
}

internal sealed class IccBitmap
    : RefTrackedObject
    , IIccBitmap
    , IBitmapSourceMetadataOnlyTransform
    , IBitmapSourceTransform
    , IBitmapCreateWindow
    , IBitmapSourceCreateClipper
{
    /// <summary>
    /// The wrapped bitmap and the lock taken in the constructor; the lock backs Buffer,
    /// BufferStride and BufferSize.
    /// </summary>
    private IBitmap bitmap;
    private IBitmapLock bitmapLock;

    /// <summary>
    /// colorContext is created lazily from colorProfile on first request and is disposed along with
    /// the other fields.
    /// </summary>
    private IColorProfile? colorProfile;
    private IColorContext? colorContext;

    /// <summary>
    /// Picks the pixel type from source.PixelFormat and forwards to the generic Copy, which
    /// allocates a new bitmap.
    /// </summary>
    public static IIccBitmap Copy(
        IBitmapSource source,
        IColorProfile colorProfile,
        BitmapAllocationOptions allocOptions = BitmapAllocationOptions.Default)
    {
        var copyIccBitmapFunc = CopyIccBitmapFromBitmapSourceFunc.Instance;
        var pixelFormat = source.PixelFormat;
        var ctx = (source, colorProfile, allocOptions);
        return PixelFormats.Invoke(copyIccBitmapFunc, pixelFormat, in ctx);
    }

    public static IIccBitmap Copy(
        IBitmapSource source,
        IColorContext colorContext,
        BitmapAllocationOptions allocOptions = BitmapAllocationOptions.Default)
    {
        // The temporary profile is disposed when this method returns, so the new bitmap must hold
        // its own reference to it; a null context gives a null profile.
        using var colorProfile = colorContext is not null ? PaintDotNet.Imaging.ColorProfile.Create(colorContext) : null;
        return Copy(source, colorProfile, allocOptions: allocOptions);
    }

    public static IIccBitmap<TPixel> Copy<TPixel>(
        IBitmapSource<TPixel> source,
        IColorProfile colorProfile,
        BitmapAllocationOptions allocOptions = BitmapAllocationOptions.Default)
        where TPixel : unmanaged, INaturalPixelInfo
    {
        // Allocates a bitmap of the source's size, then copies the palette and then the pixels
        // into it.
        var iccBitmap = new IccBitmap<TPixel>(
            source.Size,
            colorProfile,
            allocOptions);

        source.CopyPaletteTo(iccBitmap);
        iccBitmap.WriteSource(source);

        return iccBitmap;
    }

    public static IIccBitmap<TPixel> Copy<TPixel>(
        IBitmapSource<TPixel> source,
        IColorContext colorContext,
        BitmapAllocationOptions allocOptions = BitmapAllocationOptions.Default)
        where TPixel : unmanaged, INaturalPixelInfo
    {
        using var colorProfile = colorContext is not null ? PaintDotNet.Imaging.ColorProfile.Create(colorContext) : null;
        return Copy(source, colorProfile, allocOptions: allocOptions);
    }

    /// <summary>
    /// Copies using the source's own profile.
    /// </summary>
    public static IIccBitmap Copy(
        IIccBitmapSource iccSource,
        BitmapAllocationOptions allocOptions = default)
    {
        return Copy(iccSource, iccSource.ColorProfile, allocOptions);
    }

    public static IIccBitmap<TPixel> Copy<TPixel>(
        IIccBitmapSource<TPixel> iccSource,
        BitmapAllocationOptions allocOptions = BitmapAllocationOptions.Default)
        where TPixel : unmanaged, INaturalPixelInfo
    {
        return Copy(iccSource, iccSource.ColorProfile, allocOptions);
    }

    /// <summary>
    /// IsSupported takes the format by reference, so the format is read again from the bitmap
    /// before dispatch. Supported formats go through the typed Wrap. Otherwise, an existing ICC
    /// bitmap with an equal profile is returned as a new reference; object.Equals treats two nulls
    /// as equal. If there is no such match, a plain IccBitmap is built.
    /// </summary>
    public static IIccBitmap Wrap(IBitmap bitmap, IColorProfile colorProfile)
    {
        var pixelFormat = bitmap.PixelFormat;

        if (PixelFormats.IsSupported(ref pixelFormat))
        {
            var wrapIccBitmapFunc = WrapIccBitmapFromBitmapFunc.Instance; 
            pixelFormat = bitmap.PixelFormat;
            var ctx = (bitmap, colorProfile);
            return PixelFormats.Invoke(wrapIccBitmapFunc, pixelFormat, in ctx);
        }
        else
        {
            // This reference is only used for inspection and is disposed in finally; the returned
            // object gets its own reference through CreateRef or the constructor.
            var iccBitmapRef = bitmap.TryCastOrCreateRefUnsafe<IIccBitmap>();

            try
            {
                if (iccBitmapRef.HasRef && object.Equals(iccBitmapRef.Ref.ColorProfile, colorProfile))
                {
                    return iccBitmapRef.CreateRef();
                }
                else
                {
                    return new IccBitmap(bitmap, colorProfile);
                }
            }
            finally
            {
                iccBitmapRef.Dispose();
            }
        }
    }

    public static IIccBitmap Wrap(IBitmap bitmap, IColorContext colorContext)
    {
        using var colorProfile = colorContext is not null ? PaintDotNet.Imaging.ColorProfile.Create(colorContext) : null;
        return Wrap(bitmap, colorProfile);
    }

    /// <summary>
    /// Applies the same reuse rule as the untyped path, but the fallback wraps the bitmap in the
    /// typed IccBitmap&lt;TPixel&gt;.
    /// </summary>
    public static IIccBitmap<TPixel> Wrap<TPixel>(IBitmap<TPixel> bitmap, IColorProfile colorProfile)
        where TPixel : unmanaged, INaturalPixelInfo
    {
        var iccBitmapRef = bitmap.TryCastOrCreateRefUnsafe<IIccBitmap<TPixel>>();

        try
        {
            if (iccBitmapRef.HasRef && object.Equals(iccBitmapRef.Ref.ColorProfile, colorProfile))
            {
                return iccBitmapRef.CreateRef();
            }
            else
            {
                return new IccBitmap<TPixel>(bitmap, colorProfile);
            }
        }
        finally
        {
            iccBitmapRef.Dispose();
        }
    }

    public static IIccBitmap<TPixel> Wrap<TPixel>(IBitmap<TPixel> bitmap, IColorContext colorContext)
        where TPixel : unmanaged, INaturalPixelInfo
    {
        using var colorProfile = colorContext is not null ? PaintDotNet.Imaging.ColorProfile.Create(colorContext) : null;
        return Wrap<TPixel>(bitmap, colorProfile);
    }

    /// <summary>
    /// Dispatches on the pixel format to WrapOrCopyIccBitmapFromBitmapSourceFunc.
    /// </summary>
    public static IIccBitmap WrapOrCopy(
        IBitmapSource source,
        IColorProfile colorProfile,
        BitmapAllocationOptions allocOptions = default)
    {
        var wrapOrCopyIccBitmapFromBitmapSourceFunc = WrapOrCopyIccBitmapFromBitmapSourceFunc.Instance;
        var pixelFormat = source.PixelFormat;
        var ctx = (source, colorProfile, allocOptions);
        return PixelFormats.Invoke(wrapOrCopyIccBitmapFromBitmapSourceFunc, pixelFormat, in ctx);
    }

    public static IIccBitmap WrapOrCopy(
        IBitmapSource source,
        IColorContext colorContext,
        BitmapAllocationOptions allocOptions = default)
    {
        using var colorProfile = colorContext is not null ? PaintDotNet.Imaging.ColorProfile.Create(colorContext) : null;
        return WrapOrCopy(source, colorProfile, allocOptions: allocOptions);
    }

    /// <summary>
    /// Avoids copying where it can. A source that is a locked bitmap is wrapped first, then a
    /// source that is a plain bitmap, and any other source is copied into new memory using
    /// allocOptions. The temporary references are disposed on return.
    /// </summary>
    public static IIccBitmap<TPixel> WrapOrCopy<TPixel>(
        IBitmapSource<TPixel> source,
        IColorProfile colorProfile,
        BitmapAllocationOptions allocOptions = default)
        where TPixel : unmanaged, INaturalPixelInfo
    {
        using var bitmapLockRef = source.TryCastOrCreateRefUnsafe<ILockedBitmap<TPixel>>();

        if (bitmapLockRef.HasRef)
        {
            return Wrap(bitmapLockRef.Ref, colorProfile);
        }
        else
        {
            using var bitmapRef = source.TryCastOrCreateRefUnsafe<IBitmap<TPixel>>();

            if (bitmapRef.HasRef)
            {
                return Wrap(bitmapRef.Ref, colorProfile);
            }
            else
            {
                return Copy(source, colorProfile, allocOptions: allocOptions);
            }
        }
    }

    public static IIccBitmap<TPixel> WrapOrCopy<TPixel>(
        IBitmapSource<TPixel> source,
        IColorContext colorContext,
        BitmapAllocationOptions allocOptions = default)
        where TPixel : unmanaged, INaturalPixelInfo
    {
        using var colorProfile = colorContext is not null ? PaintDotNet.Imaging.ColorProfile.Create(colorContext) : null;
        return WrapOrCopy(source, colorProfile, allocOptions: allocOptions);
    }

    /// <summary>
    /// Reuses the bitmap as a locked bitmap when it is one, otherwise takes a plain reference. The
    /// same object serves as the lock if it implements IBitmapLock; otherwise a read-write lock is
    /// taken. With no profile given, the pixel format's default profile is tried, which can leave
    /// colorProfile null.
    /// </summary>
    private IccBitmap(IBitmap bitmapToWrap, IColorProfile? colorProfile = null)
    {
        this.bitmap = bitmapToWrap.TryCreateRef<ILockedBitmap>() ?? bitmapToWrap.CreateRef();
        this.bitmapLock = bitmap as IBitmapLock ?? bitmapToWrap.Lock(BitmapLockOptions.ReadWrite);
        this.colorProfile = colorProfile?.CreateRef() ?? bitmapToWrap.PixelFormat.TryCreateDefaultColorProfile();
    }

    /// <summary>
    /// Releases the bitmap, the lock, the profile and any lazily created color context.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        DisposableUtil.Free(ref this.bitmap, disposing);
        DisposableUtil.Free(ref this.bitmapLock, disposing);
        DisposableUtil.Free(ref this.colorProfile, disposing);
        DisposableUtil.Free(ref this.colorContext, disposing);

        base.Dispose(disposing);
    }

    /// <summary>
    /// Proxies requested as IBitmapSource or ILockedBitmap are both created as ILockedBitmap, so an
    /// IBitmapSource proxy also carries the buffer members.
    /// </summary>
    private protected override IObjectRefProxy? TryCreateProxy(
        Type interfaceType,
        ObjectRefProxyOptions proxyOptions)
    {
        if (interfaceType == typeof(IBitmapSource) || interfaceType == typeof(ILockedBitmap))
        {
            return base.TryCreateProxy(typeof(ILockedBitmap), proxyOptions);
        }
        else
        {
            return base.TryCreateProxy(interfaceType, proxyOptions);
        }
    }

    public IBitmapSource Source => this.bitmap;
    public IColorProfile? ColorProfile => this.colorProfile;
    /// <summary>
    /// Created and cached on first access; with no profile it yields null, and the expression is
    /// evaluated again on every access.
    /// </summary>
    IColorContext IIccBitmapSource.ColorContext => this.colorContext ??= this.colorProfile?.GetColorContext()!;

    public PixelFormat PixelFormat => bitmap.PixelFormat;
    public SizeInt32 Size => bitmap.Size;
    /// <summary>
    /// Setting the resolution through IBitmap changes the wrapped bitmap.
    /// </summary>
    Vector2Double IBitmap.Resolution { get => bitmap.Resolution; set => bitmap.Resolution = value; }
    Vector2Double IBitmapSource.Resolution => bitmap.Resolution;

    /// <summary>
    /// These members come from the lock held since construction, whereas Lock(rect, ...) takes a
    /// new lock on the wrapped bitmap.
    /// </summary>
    public unsafe void* Buffer => bitmapLock.Buffer;
    public int BufferStride => bitmapLock.BufferStride;
    public nuint BufferSize => bitmapLock.BufferSize;

    public IBitmapLock Lock(RectInt32 rect, BitmapLockOptions lockOptions) => bitmap.Lock(rect, lockOptions);

    public IPalette GetPalette() => bitmap.GetPalette();
    public void SetPalette(IPalette palette) => bitmap.SetPalette(palette);

    public unsafe void CopyPixels(void* pBuffer, int bufferStride, uint bufferSize, in RectInt32? srcRect)
    {
        bitmap.CopyPixels(pBuffer, bufferStride, bufferSize, in srcRect);
    }

    /// <summary>
    /// Windows and clippers are both built over this object rather than over the inner bitmap.
    /// </summary>
    IBitmap IBitmapCreateWindow.CreateWindow(RectInt32 rect)
    {
        return new BitmapWindow(this, rect);
    }

    IBitmapSource IBitmapSourceCreateClipper.CreateClipper(RectInt32 rect)
    {
        return new BitmapWindow(this, rect);
    }

    /// <summary>
    /// Routes the explicit interface call to the public CopyPixels, which reads from the wrapped
    /// bitmap.
    /// </summary>
    unsafe void IBitmapSource.CopyPixels(void* pBuffer, int bufferStride, uint bufferSize, in RectInt32? srcRect)
    {
        this.CopyPixels(pBuffer, bufferStride, bufferSize, srcRect);
    }

    /// <summary>
    /// Singleton function objects that PixelFormats.Invoke calls with TPixel matching the format.
    /// Each one takes a typed reference, calls the generic factory and disposes the reference
    /// afterward.
    /// </summary>
    private sealed class CopyIccBitmapFromBitmapSourceFunc : IPixelFormatFunc<(IBitmapSource source, IColorProfile colorProfile, BitmapAllocationOptions allocOptions), IIccBitmap>
    {
        public static readonly CopyIccBitmapFromBitmapSourceFunc Instance = new();

        public IIccBitmap Invoke<TPixel>(
            in (IBitmapSource source, IColorProfile colorProfile, BitmapAllocationOptions allocOptions) context)
            where TPixel : unmanaged, INaturalPixelInfo
        {
            using var sourceRef = context.source.CreateRef<IBitmapSource<TPixel>>();
            return Copy(sourceRef, context.colorProfile, context.allocOptions);
        }
    }

    private sealed class WrapIccBitmapFromBitmapFunc : IPixelFormatFunc<(IBitmap bitmap, IColorProfile colorProfile), IIccBitmap>
    {
        public static readonly WrapIccBitmapFromBitmapFunc Instance = new();

        public IIccBitmap Invoke<TPixel>(
            in (IBitmap bitmap, IColorProfile colorProfile) context)
            where TPixel : unmanaged, INaturalPixelInfo
        {
            // Prefers a locked-bitmap reference and falls back to a plain typed bitmap; whichever
            // is taken is disposed after Wrap returns.
            var lockedBitmapRef = context.bitmap.TryCreateRef<ILockedBitmap<TPixel>>();

            using var bitmapRef =
                lockedBitmapRef ?? context.bitmap.CreateRef<IBitmap<TPixel>>();

            return Wrap(bitmapRef, context.colorProfile);
        }
    }

    private sealed class WrapOrCopyIccBitmapFromBitmapSourceFunc : IPixelFormatFunc<(IBitmapSource source, IColorProfile colorProfile, BitmapAllocationOptions allocOptions), IIccBitmap>
    {
        public static readonly WrapOrCopyIccBitmapFromBitmapSourceFunc Instance = new();

        public IIccBitmap Invoke<TPixel>(
            in (IBitmapSource source, IColorProfile colorProfile, BitmapAllocationOptions allocOptions) context)
            where TPixel : unmanaged, INaturalPixelInfo
        {
            // Tries the bitmap interfaces first so WrapOrCopy can wrap rather than copy; only when
            // neither is available is a plain typed source passed on, which leads to a copy.
            var lockedBitmapRef = context.source.TryCreateRef<ILockedBitmap<TPixel>>();
            var bitmapRef =
                lockedBitmapRef
                ?? context.source.TryCreateRef<IBitmap<TPixel>>()
                ?? context.source.CreateRef<IBitmapSource<TPixel>>();

            using (bitmapRef) 
            {
                return WrapOrCopy(bitmapRef, context.colorProfile, context.allocOptions);
            }   
        }
    }
}
