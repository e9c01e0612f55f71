/*
 * Builds a source-with-color-profile for any bitmap source, reusing an existing wrapper when it
 * already carries an equal profile and otherwise wrapping the source anew. For a supported pixel
 * format, the non-generic Create dispatches through the format's Invoke to the typed
 * Create<TPixel>, so a typed wrapper results. Other formats fall back to this non-generic class,
 * or to IccBitmap.Wrap when the source is also an IBitmap. Overloads taking a color context first
 * build a profile from it. The extension methods send color transforms to the imaging factory and
 * turn sources into in-memory bitmaps by copying.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Rendering;
using System;
using System.Diagnostics.CodeAnalysis;

namespace PaintDotNet.Imaging;

internal sealed class IccBitmapSource
    : RefTrackedObject
    , IIccBitmapSource
{
    /// <summary>
    /// Callback that the pixel format's Invoke calls with the concrete pixel type, letting the
    /// non-generic Create reach the typed Create&lt;TPixel&gt;.
    /// </summary>
    private sealed class CreateIccBitmapSourceFunc
        : IPixelFormatFunc<(IBitmapSource source, IColorProfile? colorProfile), IIccBitmapSource>
    {
        public static readonly CreateIccBitmapSourceFunc Instance = new();

        IIccBitmapSource IPixelFormatFunc<(IBitmapSource source, IColorProfile? colorProfile), IIccBitmapSource>.Invoke<TPixel>(in (IBitmapSource source, IColorProfile? colorProfile) context)
        {
            // The typed reference is released when this method returns, so the returned wrapper
            // relies only on references it takes itself.
            using var source = context.source.CreateRef<IBitmapSource<TPixel>>();
            return IccBitmapSource.Create(source, context.colorProfile);
        }
    }

    private IBitmapSource source;
    private IColorProfile? colorProfile;
    private IColorContext? colorContext;

    public static IIccBitmapSource Create(IBitmapSource source)
    {
        // The cast picks the profile overload, since a bare null would match both the profile and
        // the context overloads.
        return Create(source, (IColorProfile?)null);
    }

    public static IIccBitmapSource Create(IBitmapSource source, IColorProfile? colorProfile)
    {
        // A supported format takes the typed path through Create<TPixel>; this non-generic class
        // is constructed only on the else branch.
        if (source.PixelFormat.IsSupported())
        {
            var createIccBitmapSourceFunc = CreateIccBitmapSourceFunc.Instance;
            var context = (source, colorProfile);
            return source.PixelFormat.Invoke<
                (IBitmapSource, IColorProfile?),
                IIccBitmapSource>(createIccBitmapSourceFunc, in context);
        }
        else
        {
            using var iccBitmapSourceRef = source.TryCastOrCreateRefUnsafe<IIccBitmapSource>();

            // An existing wrapper is reused only when its profile is equal, including both being
            // null. A different profile, even a null request against a profiled source, gives a
            // new wrapper. The reused object is returned as a new reference because the temporary
            // one is released by the using.
            if (iccBitmapSourceRef.HasRef
                && Object.Equals(iccBitmapSourceRef.Ref.ColorProfile, colorProfile))
            {
                return iccBitmapSourceRef.CreateRef();
            }
            else
            {
                // A source that is also an IBitmap is wrapped through IccBitmap.Wrap; anything
                // else gets this read-only class.
                using var iccBitmapRef = source.TryCastOrCreateRefUnsafe<IBitmap>();

                return iccBitmapRef.HasRef
                    ? IccBitmap.Wrap(iccBitmapRef.Ref, colorProfile)
                    : new IccBitmapSource(source, colorProfile);
            }
        }
    }

    public static IIccBitmapSource Create(IBitmapSource source, IColorContext? colorContext)
    {
        // The temporary profile is released on return, so the wrapper made by Create must take its
        // own reference, as the constructor does with CreateRef.
        using var colorProfile = colorContext is not null
            ? PaintDotNet.Imaging.ColorProfile.Create(colorContext)
            : null;

        return Create(source, colorProfile);
    }

    public static IIccBitmapSource<TPixel> Create<TPixel>(IBitmapSource<TPixel> source)
        where TPixel : unmanaged, INaturalPixelInfo
    {
        return Create<TPixel>(source, (IColorProfile?)null);
    }

    public static IIccBitmapSource<TPixel> Create<TPixel>(IBitmapSource<TPixel> source, IColorProfile? colorProfile)
        where TPixel : unmanaged, INaturalPixelInfo
    {
        // Same reuse rule as the non-generic path: an equal profile reuses the existing wrapper,
        // and anything else wraps anew.
        using var iccBitmapSourceRef = source.TryCastOrCreateRefUnsafe<IIccBitmapSource<TPixel>>();

        if (iccBitmapSourceRef.HasRef
            && Object.Equals(iccBitmapSourceRef.Ref.ColorProfile, colorProfile))
        {
            return iccBitmapSourceRef.CreateRef();
        }
        else
        {
            using var iccBitmapRef = source.TryCastOrCreateRefUnsafe<IBitmap<TPixel>>();

            return iccBitmapRef.HasRef
                ? IccBitmap.Wrap(iccBitmapRef.Ref, colorProfile)
                : new IccBitmapSource<TPixel>(source, colorProfile);
        }
    }

    public static IIccBitmapSource<TPixel> Create<TPixel>(IBitmapSource<TPixel> source, IColorContext? colorContext)
        where TPixel : unmanaged, INaturalPixelInfo
    {
        using var colorProfile = colorContext is not null
            ? PaintDotNet.Imaging.ColorProfile.Create(colorContext)
            : null;

        return Create<TPixel>(source, colorProfile);
    }

    private IccBitmapSource(
        IBitmapSource source,
        IColorProfile? colorProfile)
    {
        // Both inputs get their own references, so the caller keeps and disposes its own. With no
        // profile given, a default one for the pixel format is tried, which may still leave the
        // profile null.
        this.source = source.CreateRef();
        this.colorProfile = colorProfile?.CreateRef()
            ?? source.PixelFormat.TryCreateDefaultColorProfile();
    }

    protected override void Dispose(bool disposing)
    {
        DisposableUtil.Free(ref this.source, disposing);
        DisposableUtil.Free(ref this.colorProfile, disposing);
        DisposableUtil.Free(ref this.colorContext, disposing);

        base.Dispose(disposing);
    }

    private protected override IObjectRefProxy? TryCreateProxy(
        Type interfaceType,
        ObjectRefProxyOptions proxyOptions)
    {
        return base.TryCreateProxy(interfaceType, proxyOptions);
    }

    public IColorProfile? ColorProfile => this.colorProfile;

    public IColorContext? ColorContext
    {
        get
        {
            // Filled on first read and freed in Dispose; it stays null and is retried on each read
            // when there is no profile.
            var value = this.colorContext;
            if (value is null)
            {
                value = this.colorProfile?.GetColorContext();
                this.colorContext = value;
            }

            return value;
        }
    }

    public SizeInt32 Size => this.source.Size;

    public Vector2Double Resolution => this.source.Resolution;

    public PixelFormat PixelFormat => this.source.PixelFormat;

    public IBitmapSource Source => this.source;

    public unsafe void CopyPixels(void* pBuffer, int bufferStride, uint bufferSize, in RectInt32? srcRect)
    {
        this.source.CopyPixels(pBuffer, bufferStride, bufferSize, in srcRect);
    }

    public IPalette GetPalette()
    {
        return this.source.GetPalette();
    }

    unsafe void IBitmapSource.CopyPixels(void* pBuffer, int bufferStride, uint bufferSize, in RectInt32? srcRect)
    {
        CopyPixels(pBuffer, bufferStride, bufferSize, in srcRect);
    }
}

internal static partial class IccBitmapSourceExtensions
{
    /// <summary>
    /// All four overloads hand the work to the shared imaging factory; the typed ones take the
    /// destination pixel type from TPixel instead of a PixelFormat argument.
    /// </summary>
    public static IIccBitmapSource CreateColorTransformer(
        this IIccBitmapSource source,
        IColorContext dstContext,
        in PixelFormat dstPixelFormat)
    {
        return ImagingFactory.Instance.CreateColorTransformedBitmap(source, dstContext, dstPixelFormat);
    }

    public static IIccBitmapSource CreateColorTransformer(
        this IIccBitmapSource source,
        IColorProfile dstProfile,
        in PixelFormat dstPixelFormat)
    {
        return ImagingFactory.Instance.CreateColorTransformedBitmap(source, dstProfile, dstPixelFormat);
    }

    public static IIccBitmapSource<TPixel> CreateColorTransformer<TPixel>(
        this IIccBitmapSource source,
        IColorContext dstContext)
        where TPixel : unmanaged, INaturalPixelInfo
    {
        return ImagingFactory.Instance.CreateColorTransformedBitmap<TPixel>(source, dstContext);
    }

    public static IIccBitmapSource<TPixel> CreateColorTransformer<TPixel>(
        this IIccBitmapSource source,
        IColorProfile dstProfile)
        where TPixel : unmanaged, INaturalPixelInfo
    {
        return ImagingFactory.Instance.CreateColorTransformedBitmap<TPixel>(source, dstProfile);
    }

    /// <summary>
    /// Passes no allocation options, while the typed overload defaults to ZeroInit.
    /// </summary>
    public static IIccBitmap ToBitmap(this IIccBitmapSource iccSource)
    {
        return IccBitmap.Copy(iccSource, BitmapAllocationOptions.None);
    }

    public static IIccBitmap<TPixel> ToBitmap<TPixel>(
        this IIccBitmapSource<TPixel> iccSource,
        BitmapAllocationOptions allocOptions = BitmapAllocationOptions.ZeroInit)
        where TPixel : unmanaged, INaturalPixelInfo
    {
        return IccBitmap.Copy(iccSource, allocOptions);
    }

    /// <summary>
    /// Returns a new reference when the source already is an IIccBitmap, and otherwise copies its
    /// pixels into a new bitmap.
    /// </summary>
    public static IIccBitmap CreateRefOrToBitmap(this IIccBitmapSource source)
    {
        return source.TryCreateRef<IIccBitmap>() ?? source.ToBitmap();
    }
}
