/*
 * Builds the busy-spinner animation frames in three cached layers: a horizontal strip image is cut
 * into square GDI+ frames, those frames become frozen device bitmaps, and the bitmaps are wrapped
 * in device-image providers for the sRGB or scRGB color space. Each layer is built on first access
 * through its property or getter, which pulls in the layer below, and is then kept in a static
 * field. Every layer carries a scale factor, and a missing strip yields empty lists at every
 * level. StartBusySpinnerAnimation sizes its frame-index loop from the device-bitmap count.
 */
using PaintDotNet.Animation;
using PaintDotNet.Diagnostics;
using PaintDotNet.Drawing;
using PaintDotNet.ObjectModel;
using PaintDotNet.UI.Media;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using Direct2D1 = PaintDotNet.Direct2D1;

namespace PaintDotNet.Resources;

internal static class AnimatedResources
{
    /// <summary>
    /// Static caches filled on first access; each later read returns the same list.
    /// </summary>
    private static ScaledResource<IReadOnlyList<Image>>? busySpinnerImages;
    private static ScaledResource<IReadOnlyList<DeviceBitmap>>? busySpinnerDeviceBitmaps;

    /// <summary>
    /// One cache per color space, because each provider is built for a single color space.
    /// </summary>
    private static ScaledResource<IReadOnlyList<IResourceProvider<Direct2D1.IDeviceImage>>>? busySpinnerDeviceImageSrgbProviders;
    private static ScaledResource<IReadOnlyList<IResourceProvider<Direct2D1.IDeviceImage>>>? busySpinnerDeviceImageScRgbProviders;

    /// <summary>
    /// Playback rate in frames per second, also used to turn the frame count into the loop
    /// duration.
    /// </summary>
    public const int BusySpinnerFramerate = 60;

    public static void StartBusySpinnerAnimation(AnimatedInt32 frameIndex)
    {
        // Reading BusySpinnerDeviceBitmaps builds the whole frame chain on first use; a null
        // resource counts as zero frames.
        int frameCount = BusySpinnerDeviceBitmaps.Resource?.Count ?? 0;
        // One frame every 1/60 s, so 30 frames give a 0.5 s loop over indices 0 to 29.
        double duration = frameCount / (double)BusySpinnerFramerate;

        frameIndex.AnimateRawValue(
            (s, v) =>
            {
                // The storyboard steps the index linearly from the first to the last frame over
                // that duration and repeats.
                AnimationStoryboard.InitializeLinearRepeating(
                    s,
                    v,
                    startValue: 0,
                    endValue: frameCount - 1,
                    (AnimationSeconds)duration,
                    -1);
            });
    }

    public static ScaledResource<IReadOnlyList<Image>> BusySpinnerImages =>
        busySpinnerImages ?? (busySpinnerImages = CreateBusySpinnerImages());

    public static ScaledResource<IReadOnlyList<DeviceBitmap>> BusySpinnerDeviceBitmaps =>
        busySpinnerDeviceBitmaps ?? (busySpinnerDeviceBitmaps = CreateBusySpinnerDeviceBitmaps());

    public static ScaledResource<IReadOnlyList<IResourceProvider<Direct2D1.IDeviceImage>>> GetBusySpinnerDeviceImages(
        Direct2D1.DeviceColorSpace colorSpace)
    {
        // Any value other than Srgb or ScRgb throws an invalid-enum exception.
        switch (colorSpace)
        {
            case Direct2D1.DeviceColorSpace.Srgb:
                return busySpinnerDeviceImageSrgbProviders ??= CreateBusySpinnerDeviceImageProviders(Direct2D1.DeviceColorSpace.Srgb);

            case Direct2D1.DeviceColorSpace.ScRgb:
                return busySpinnerDeviceImageScRgbProviders ??= CreateBusySpinnerDeviceImageProviders(Direct2D1.DeviceColorSpace.ScRgb);

            default:
                throw ExceptionUtil.InvalidEnumArgumentException(colorSpace, nameof(colorSpace));
        }
    }

    private static ScaledResource<IReadOnlyList<Image>> CreateBusySpinnerImages()
    {
        using BeginEventScope activityScope = Systrace.BeginEvent("AnimatedResources::CreateBusySpinnerImages");

        ScaledResource<Image>? rawImage = UIImageResource.Get("Images.Animation.BusySpinner").ScaledImage;
        Image? rawMaxImage = rawImage?.Resource;

        // When the strip resource or its image is absent, an empty frame list tagged with the
        // current UI scale is returned, and both layers built on top of it come out empty too.
        if (rawMaxImage is null || rawImage is null)
        {
            return new ScaledResource<IReadOnlyList<Image>>([], UIScaleFactor.Current);
        }

        // Origin is upper left corner.
        int rawImageWidth = rawMaxImage.Width;
        int rawImageHeight = rawMaxImage.Height;
        // The strip holds square frames side by side, each as wide as the strip is tall: a 480 x
        // 32 strip gives 15 frames, and columns left over by the integer division are dropped.
        int frameCount = rawImageWidth / rawImageHeight;
        var frames = new Image[frameCount];

        for (int i = 0; i < frameCount; ++i)
        {
            Bitmap frame = new(rawImageHeight, rawImageHeight, rawMaxImage.PixelFormat);

            using (var g = Graphics.FromImage(frame))
            {
                // SourceCopy writes the source pixels, alpha included, instead of blending them
                // onto the new bitmap.
                g.CompositingMode = System.Drawing.Drawing2D.CompositingMode.SourceCopy;

                // Frame i copies the square starting at x = i * height, e.g. x = 64 for frame 2 of
                // a 32-pixel-tall strip.
                g.DrawImage(
                    rawMaxImage,
                    new Rectangle(0, 0, rawImageHeight, rawImageHeight),
                    new Rectangle(i * rawImageHeight, 0, rawImageHeight, rawImageHeight),
                    GraphicsUnit.Pixel);
            }

            frames[i] = frame;
        }

        // The frames keep the strip's own scale factor, which the provider layer later pairs with
        // the current UI scale.
        return new ScaledResource<IReadOnlyList<Image>>(frames, rawImage.ScaleFactor);
    }

    private static ScaledResource<IReadOnlyList<DeviceBitmap>> CreateBusySpinnerDeviceBitmaps()
    {
        using BeginEventScope activityScope = Systrace.BeginEvent("AnimatedResources::CreateBusySpinnerDeviceBitmaps");

        // Built from the cached GDI+ frames, so both lists have the same count and order.
        var gdiImages = BusySpinnerImages;

        if (gdiImages.Resource is not { } images)
        {
            return new ScaledResource<IReadOnlyList<DeviceBitmap>>([], UIScaleFactor.Current);
        }

        var deviceBitmaps = new DeviceBitmap[images.Count];

        for (int i = 0; i < deviceBitmaps.Length; ++i)
        {
            deviceBitmaps[i] = images[i].ToDeviceBitmap().EnsureFrozen();
        }

        return new ScaledResource<IReadOnlyList<DeviceBitmap>>(deviceBitmaps, gdiImages.ScaleFactor);
    }

    private static ScaledResource<IReadOnlyList<IResourceProvider<Direct2D1.IDeviceImage>>> CreateBusySpinnerDeviceImageProviders(
        Direct2D1.DeviceColorSpace colorSpace)
    {
        var deviceBitmaps = BusySpinnerDeviceBitmaps;
        var deviceImages = deviceBitmaps.Resource;

        if (deviceImages is null)
        {
            return new ScaledResource<IReadOnlyList<IResourceProvider<Direct2D1.IDeviceImage>>>([], UIScaleFactor.Current);
        }

        var deviceImageProviders = new ScaledDeviceImageProvider[deviceImages.Count];

        for (int i = 0; i < deviceImageProviders.Length; ++i)
        {
            // Each provider gets the bitmap's source scale and the current UI scale, with linear
            // interpolation, so the frame can be resized between the two.
            deviceImageProviders[i] = new ScaledDeviceImageProvider(
                deviceImages[i],
                deviceBitmaps.ScaleFactor,
                UIScaleFactor.Current,
                Direct2D1.Effects.AffineTransform2DInterpolationMode2.Linear,
                colorSpace,
                true);
        }

        // The list is tagged with the current UI scale, the same target scale passed to every
        // provider.
        return new ScaledResource<IReadOnlyList<IResourceProvider<Direct2D1.IDeviceImage>>>(deviceImageProviders, UIScaleFactor.Current);
    }
}
