/*
 * Cleans up a freshly loaded document in a fixed order: duplicate EXIF and IPTC items are removed
 * and at most one color context is kept, any EXIF orientation other than TopLeft is baked into the
 * pixels, and finally the color profile is cleared or the pixels are converted.
 * PostProcessMetadata runs the three steps and passes the document by reference, because the
 * orientation step may dispose the original and hand back a different instance. The color step
 * then works on that new instance.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D1;
using PaintDotNet.Imaging;
using PaintDotNet.IO;
using PaintDotNet.Rendering;
using System;
using System.Linq;

namespace PaintDotNet;

internal static class DocumentUtil
{
    public static void PostProcessMetadata(ref Document document)
    {
        DedupeMetadata(document.Metadata);
        ApplyOrientationMetadata(ref document);
        FixColorContext(document);
    }

    /// <summary>
    /// Rebuilds the EXIF list without duplicates and without color-context items, then adds back
    /// only the preferred context among those that convert successfully. If none convert, or the
    /// preferred one can't be turned back into an EXIF item, no color context item remains. IPTC
    /// items are deduplicated the same way, and Distinct keeps the first occurrence of each in its
    /// original order.
    /// </summary>
    private static void DedupeMetadata(Metadata metadata)
    {
        ExifPropertyItem[] colorContextExifPropertyItems = metadata.GetColorContextExifPropertyItems();
        ExifPropertyItem[] episWithoutColorContexts = metadata.GetExifPropertyItems()
            .Where(epi => !ColorContextUtil.IsColorContextExifPropertyItem(epi))
            .Distinct()
            .ToArray();

        metadata.ClearExifPropertyItems();
        metadata.AddExifPropertyItems(episWithoutColorContexts);

        IColorContext[] colorContexts = colorContextExifPropertyItems
            .Select(epi => ColorContextUtil.TryConvertFromExifPropertyItem(epi))
            .Where(epi => epi is not null)
            .ToArray()!;

        using IColorContext? preferredColorContext = colorContexts.GetPreferredColorContext();

        if (preferredColorContext is not null)
        {
            if (ColorContextUtil.TryConvertToExifPropertyItem(preferredColorContext) is ExifPropertyItem epi)
            {
                metadata.AddExifPropertyItem(epi);
            }
        }

        // Frees the converted contexts, while the preferred one is released by its own using
        // declaration when the method ends.
        DisposableUtil.FreeArray(ref colorContexts);

        IptcPropertyItem[] dedupedIptcPropertyItems = metadata.GetIptcPropertyItems().Distinct().ToArray();
        metadata.ClearIptcPropertyItems();
        metadata.AddIptcPropertyItems(dedupedIptcPropertyItems);
    }

    /// <summary>
    /// The tag is removed before the early return, so even a TopLeft document leaves without an
    /// orientation item. For any other orientation, a new document of the transformed size receives
    /// every layer flip-rotated. The old document is then disposed and the ref parameter is pointed
    /// at the new one.
    /// </summary>
    private unsafe static void ApplyOrientationMetadata(ref Document document)
    {
        ExifOrientation exifOrientation = document.Metadata.GetExifOrientation();
        document.Metadata.RemoveExifPropertyItems(ExifPropertyKeys.Image.Orientation);

        if (exifOrientation == ExifOrientation.TopLeft)
        {
            return;
        }

        BitmapTransformOptions bitmapTransformOptions = exifOrientation.ConvertToBitmapTransformOptions();

        using SolidColorBitmapSource<ColorBgra32> testBitmapSource
            = new((SizeInt32)document.Size, default(ColorBgra32));

        using IBitmapSource<ColorBgra32> flipRotatedBitmapSource
            = testBitmapSource.CreateFlipRotator(bitmapTransformOptions);

        Document newDocument = new(flipRotatedBitmapSource.Size);
        newDocument.ReplaceMetadataFrom(document);

        Surface? buffer = null;

        // The snapshot is needed because the loop removes layers from document.Layers. The foreach
        // cast requires every layer to be a BitmapLayer, and any other layer type throws
        // InvalidCastException.
        Layer[] layers = document.Layers.ToArray();

        foreach (BitmapLayer oldBitmapLayer in layers)
        {
            using IBitmapSource<ColorBgra32> oldBitmap = oldBitmapLayer.Surface.CreateRef();
            using IBitmapSource<ColorBgra32> flipRotatedBitmap = oldBitmap.CreateFlipRotator(bitmapTransformOptions);

            BitmapLayer newBitmapLayer;

            // The first layer gets freshly allocated memory, and later layers reuse the surface
            // detached from the previous old layer instead of allocating again.
            if (buffer is null)
            {
                newBitmapLayer = new(flipRotatedBitmap.Size);
            }
            else
            {
                RegionPtr<ColorBgra> bufferRegionPtr = buffer.AsRegionPtr();

                // Reinterprets the recycled memory with the rotated size and a tight stride: for
                // 100x50 to 50x100 the stride is 50 * 4 = 200 bytes and the region needs 20,000
                // bytes, the same as a tightly packed 100x50 surface.
                RegionPtr<ColorBgra> flipRotatedSurfaceRegionPtr = new(
                    buffer,
                    bufferRegionPtr.Ptr,
                    flipRotatedBitmap.Size,
                    flipRotatedBitmap.Size.Width * sizeof(ColorBgra));

                if (flipRotatedSurfaceRegionPtr.BufferSize > bufferRegionPtr.BufferSize)
                {
                    throw new InternalErrorException($"buffer size is wrong: {flipRotatedSurfaceRegionPtr.BufferSize} > {bufferRegionPtr.BufferSize}");
                }

                newBitmapLayer = new BitmapLayer(
                    new Surface(flipRotatedSurfaceRegionPtr),
                    true);
            }

            newBitmapLayer.Metadata.ReplaceWithDataFrom(oldBitmapLayer.Metadata);
            // The copy runs while oldBitmap still reads the old layer's surface, and that surface
            // is detached only afterwards, so a layer is never written into the memory it is being
            // read from.
            flipRotatedBitmap.CopyPixels(newBitmapLayer.Surface.AsRegionPtr().Cast<ColorBgra32>());
            newDocument.Layers.Add(newBitmapLayer);
            document.Layers.Remove(oldBitmapLayer);
            // The detached surface becomes the backing memory for the next layer, and after the
            // last layer it is disposed below.
            buffer = oldBitmapLayer.DetachSurfaceAndDispose();
            oldBitmapLayer.Dispose();
        }

        buffer?.Dispose();

        // Callers must use only the reference written back through the ref parameter from here on.
        document.Dispose();

        document = newDocument;
    }

    /// <summary>
    /// Acts only when the raw color context parses as a profile. An sRGB profile removes the
    /// context entirely. A profile with both checked flags that is not a simple TRC/XYZ profile has
    /// every layer converted to ColorProfiles.UnusableProfileFallback, and that profile is
    /// assigned. Any other profile is left as it is.
    /// </summary>
    private static void FixColorContext(Document document)
    {
        using IColorContext? colorContext = document.GetColorContextRaw();

        if (colorContext is null)
        {
            return;
        }

        IColorProfile sourceColorProfile;
        
        try
        {
            sourceColorProfile = ColorProfile.Create(colorContext);
        }
        catch (Exception ex)
        {
            if (ExceptionUtil.IsCriticalException(ex))
            {
                throw;
            }

            // if we couldn't create a profile from the given ICC data, then it was probably garbage
            return;
        }

        using (sourceColorProfile)
        {
            if (sourceColorProfile.ColorSpace == ColorProfileColorSpace.sRgb)
            {
                // device-independent sRGB color context: this editor's native format
                document.SetColorContext(null);
            }
            else if (sourceColorProfile.Flags.HasFlag(ColorProfileFlags.SupportsMatrixShaper)
                     && sourceColorProfile.Flags.HasFlag(ColorProfileFlags.Unknown_0x00DE))
            {
                if (!sourceColorProfile.IsSimpleTrcXyzProfile())
                {
                    IColorProfile colorProfile = ColorProfiles.UnusableProfileFallback;

                    using (var d2d = Direct2DFactory.Use())
                    {
                        foreach (Layer layer in document.Layers)
                        {
                            BitmapLayer bitmapLayer = (BitmapLayer)layer;
                            var bitmap = bitmapLayer.Surface;

                            // The conversion reads from and writes back into this same surface, so
                            // each layer is converted in place without a second full-size surface.
                            using var lockedBitmap = bitmap.CreateRef();

                            using var colorConvertedBitmap = d2d.Ref.CreateColorConverter<ColorPbgra32>(
                                source: lockedBitmap,
                                sourceColorContext: sourceColorProfile,
                                destinationColorContext: colorProfile,
                                alphaMode: AlphaMode.Straight,
                                premultipliedBufferPrecision: BufferPrecision.Float32,
                                premultipliedBitDepth: 10);

                            colorConvertedBitmap.CopyPixels(
                                lockedBitmap.AsRegionPtr().Cast<ColorPbgra32>());
                        }

                        document.SetColorProfile(colorProfile);
                    }
                }
            }
        }
    }
}
