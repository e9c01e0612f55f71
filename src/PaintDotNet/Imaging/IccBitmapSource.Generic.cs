/*
 * Pairs a read-only pixel source with an optional color profile, forwarding size, resolution,
 * format, pixel copies and palette to the source. The color context is derived from the profile on
 * first request and then cached. Disposal frees the source, the profile and the cached context.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Rendering;
using System;

namespace PaintDotNet.Imaging;

internal sealed partial class IccBitmapSource<TPixel>
    : RefTrackedObject
    , IIccBitmapSource<TPixel>
    where TPixel : unmanaged, INaturalPixelInfo
{
    private IBitmapSource<TPixel> source;
    private IColorProfile? colorProfile;
    private IColorContext? colorContext;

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
        // No interface is remapped here, unlike the bitmap wrapper; every proxy request goes to
        // the base exactly as asked.
        return base.TryCreateProxy(interfaceType, proxyOptions);
    }

    public IColorProfile? ColorProfile => this.colorProfile;

    public IColorContext? ColorContext
    {
        get
        {
            // When there is no profile the cache stays null, so each read repeats the lookup and
            // returns null.
            var value = this.colorContext;
            if (value is null)
            {
                value = this.colorProfile?.GetColorContext();
                this.colorContext = value;
            }

            return value;
        }
    }

    public SizeInt32 Size => source.Size;

    public Vector2Double Resolution => source.Resolution;

    public PixelFormat PixelFormat => source.PixelFormat;

    public IBitmapSource<TPixel> Source => this.source;

    public unsafe void CopyPixels(void* pBuffer, int bufferStride, uint bufferSize, in RectInt32? srcRect)
    {
        source.CopyPixels(pBuffer, bufferStride, bufferSize, in srcRect);
    }

    public IPalette GetPalette()
    {
        return source.GetPalette();
    }

    unsafe void IBitmapSource.CopyPixels(void* pBuffer, int bufferStride, uint bufferSize, in RectInt32? srcRect)
    {
        CopyPixels(pBuffer, bufferStride, bufferSize, in srcRect);
    }
}
