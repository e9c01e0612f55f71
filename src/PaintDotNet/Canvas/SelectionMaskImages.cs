/*
 * Turns the alpha-8 selection mask bitmaps (interior, solid outline and each dashed outline frame)
 * into device images on first request and caches each one until InvalidateDeviceResources runs.
 * Device bitmaps come from a pool at power-of-two rounded sizes and are tracked so they can be
 * handed back. An oversized bitmap is trimmed to the mask size by a crop effect. If pool
 * allocation runs out of memory, an image is made directly from the bitmap instead. Each getter
 * returns a new reference for the caller, while the cache keeps its own.
 */
using PaintDotNet.Collections;
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D1;
using PaintDotNet.Direct2D1.Effects;
using PaintDotNet.Diagnostics;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using PaintDotNet.Runtime;
using System;

namespace PaintDotNet.Canvas;

#nullable enable

internal sealed class SelectionMaskImages
    : RefTrackedObject,
      ISelectionMaskImages
{
    private ISelectionMaskBitmaps? maskBitmaps;

    private IDeviceBitmapPool? deviceBitmapPool;
    /// <summary>
    /// Holds the reference owned for the pool for each allocated device bitmap; the caches and
    /// callers hold separate references.
    /// </summary>
    private PooledArrayList<IDeviceBitmap>? pooledBitmaps = PooledArrayList<IDeviceBitmap>.Get();

    private IDeviceImage? interiorMaskImage;
    private IDeviceImage? solidOutlineMaskImage;
    private IDeviceImage?[] dashedOutlineMaskImages;

    public SelectionMaskImages(
        IDeviceBitmapPool deviceBitmapPool,
        ISelectionMaskBitmaps maskBitmaps)
    {
        Validate.Begin().IsNotNull(deviceBitmapPool).IsNotNull(maskBitmaps).Check();

        this.deviceBitmapPool = deviceBitmapPool.CreateRef();
        this.maskBitmaps = maskBitmaps.CreateRef();

        // One lazily filled cache slot per dashed outline frame.
        this.dashedOutlineMaskImages = new IDeviceImage[this.maskBitmaps.DashedOutlineMaskCount];
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            // Runs before pooledBitmaps and deviceBitmapPool are freed below, because it returns
            // the bitmaps through that pool and clears that list.
            InvalidateDeviceResources();
        }

        DisposableUtil.Free(ref pooledBitmaps, disposing);

        DisposableUtil.Free(ref maskBitmaps, disposing);

        DisposableUtil.Free(ref deviceBitmapPool, disposing);

        base.Dispose(disposing);
    }

    public SelectionRenderParameters RenderParameters => maskBitmaps!.RenderParameters;

    public RectDouble CanvasBounds => maskBitmaps!.CanvasBounds;

    /// <summary>
    /// After this, the next Get call rebuilds its image from maskBitmaps.
    /// </summary>
    public void InvalidateDeviceResources()
    {
        foreach (var bitmap in pooledBitmaps!)
        {
            deviceBitmapPool!.Return(bitmap);
        }

        pooledBitmaps.Clear();

        DisposableUtil.Free(ref interiorMaskImage);
        DisposableUtil.Free(ref solidOutlineMaskImage);

        DisposableUtil.FreeContents(dashedOutlineMaskImages);
    }

    public IDeviceImage GetInteriorMask()
    {
        if (interiorMaskImage is null)
        {
            using var bitmap = maskBitmaps!.GetInteriorMask();
            interiorMaskImage = CreateDeviceImageFrom(bitmap);
        }

        // The caller must dispose the returned reference; the cached one stays valid until
        // invalidation.
        return interiorMaskImage.CreateRef();
    }

    public IDeviceImage GetSolidOutlineMask()
    {
        if (solidOutlineMaskImage is null)
        {
            using var bitmap = maskBitmaps!.GetSolidOutlineMask();
            solidOutlineMaskImage = CreateDeviceImageFrom(bitmap);
        }

        return solidOutlineMaskImage.CreateRef();
    }

    public int DashedOutlineMaskCount => dashedOutlineMaskImages.Length;

    public IDeviceImage GetDashedOutlineMask(int index)
    {
        // An index outside the range 0 to DashedOutlineMaskCount minus one throws from the array
        // access.
        if (dashedOutlineMaskImages[index] is null)
        {
            using var bitmap = maskBitmaps!.GetDashedOutlineMask(index);
            dashedOutlineMaskImages[index] = CreateDeviceImageFrom(bitmap);
        }

        return dashedOutlineMaskImages[index]!.CreateRef();
    }

    private IDeviceImage CreateDeviceImageFrom(IBitmap<ColorAlpha8> bitmap)
    {
        var deviceBitmap = TryCreateDeviceBitmapFrom(bitmap);
        if (deviceBitmap is null)
        {
            // This fallback image is not tracked in pooledBitmaps.
            return deviceBitmapPool!.DeviceContext.CreateImageFromBitmap(bitmap);
        }
        else if (deviceBitmap.PixelSize == bitmap.Size)
        {
            return deviceBitmap;
        }
        else
        {
            var cropEffect = new CropEffect(deviceBitmapPool!.DeviceContext);
            cropEffect.Properties.BorderMode.SetValue(BorderMode.Hard);
            cropEffect.SetInput(0, deviceBitmap);
            // Only the local reference is released here; the entry in pooledBitmaps still keeps
            // the bitmap for the pool.
            DisposableUtil.Free(ref deviceBitmap);
            cropEffect.Properties.Rect.SetValue(new RectFloat(Point2Float.Zero, bitmap.Size));
            return cropEffect;
        }
    }

    private IDeviceBitmap? TryCreateDeviceBitmapFrom(IBitmap bitmap)
    {
        IDeviceBitmap deviceBitmap;

        try
        {
            // Only an OutOfMemoryException that escapes the retry logic turns into a null result.
            deviceBitmap = RetryManager.RunMemorySensitiveOperation(
                () => deviceBitmapPool!.Allocate(bitmap, DeviceBitmapAllocateMode.Pow2RoundUpSize));
        }
        catch (OutOfMemoryException)
        {
            return null;
        }

        // The list keeps this reference until InvalidateDeviceResources returns the bitmap, and
        // the caller gets a separate one.
        pooledBitmaps!.Add(deviceBitmap);

        return deviceBitmap.CreateRef();
    }
}
