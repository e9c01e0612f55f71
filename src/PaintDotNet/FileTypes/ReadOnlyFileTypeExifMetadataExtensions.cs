/*
 * Read helpers over EXIF metadata. GetItems and GetValues turn an absent entry into an empty
 * sequence, and the other methods build on GetItems: collecting the color-context items, and
 * decoding orientation and resolution from the first item found for each key, falling back to
 * TopLeft or Resolution.Default when data is absent or unusable.
 */
using PaintDotNet.Collections;
using PaintDotNet.Imaging;

namespace PaintDotNet.FileTypes;

public static class ReadOnlyFileTypeExifMetadataExtensions
{
    /// <summary>
    /// Returns whatever TryGetItems set; when the out value is null, an empty sequence is returned.
    /// </summary>
    public static IEnumerable<ExifPropertyItem> GetItems(this IReadOnlyFileTypeExifMetadata metadata, ExifPropertyPath path)
    {
        metadata.TryGetItems(path, out IEnumerable<ExifPropertyItem>? items);
        return items ?? Array.Empty<ExifPropertyItem>();
    }

    public static IEnumerable<ExifValue> GetValues(this IReadOnlyFileTypeExifMetadata metadata, ExifPropertyPath path)
    {
        metadata.TryGetValues(path, out IEnumerable<ExifValue>? values);
        return values ?? Array.Empty<ExifValue>();
    }

    internal static IReadOnlyList<ExifPropertyItem> GetColorContextPropertyItems(this IReadOnlyFileTypeExifMetadata metadata)
    {
        // Items are appended in key order; a key with no items adds nothing, so the result can be
        // empty.
        IReadOnlyList<ExifPropertyKey> keys = ColorContextUtil.GetColorContextExifPropertyKeys();
        List<ExifPropertyItem> result = new();
        foreach (ExifPropertyKey key in keys)
        {
            IEnumerable<ExifPropertyItem> keyItems = metadata.GetItems((ExifPropertyPath)key);
            result.AddRange(keyItems);
        }

        return result;
    }

    internal static ExifOrientation GetOrientation(this IReadOnlyFileTypeExifMetadata metadata)
    {
        using RentedArray<ExifPropertyItem> items = metadata.GetItems((ExifPropertyPath)ExifPropertyKeys.Image.Orientation).ToRentedArray(true);

        // Only the first Orientation item is used, and only when it decodes to a ushort; a value
        // of any other decoded type, or one that is not a defined ExifOrientation member, gives
        // TopLeft.
        if (items.Length > 0
            && ExifConverter.TryDecodeToVariant(items[0].Value, out object? variant)
            && variant is ushort rawOrientation)
        {
            ExifOrientation orientation = (ExifOrientation)rawOrientation;
            if (Enum.IsDefined(orientation))
            {
                return orientation;
            }
        }

        return ExifOrientation.TopLeft;
    }

    internal static Resolution GetResolution(this IReadOnlyFileTypeExifMetadata metadata)
    {
        // Any failure in TryGetResolution yields Resolution.Default rather than an error.
        if (!metadata.TryGetResolution(out Resolution resolution))
        {
            return Resolution.Default;
        }

        return resolution;
    }

    internal static bool TryGetResolution(this IReadOnlyFileTypeExifMetadata metadata, out Resolution resolution)
    {
        // All three items are required: if X resolution, Y resolution or the resolution unit has
        // no item, or the first item of each cannot be parsed together, resolution is
        // Resolution.Default and the result is false.
        Resolution.GetExifPropertyKeys(out ExifPropertyKey xResolutionKey, out ExifPropertyKey yResolutionKey, out ExifPropertyKey resolutionUnitKey);

        using RentedArray<ExifPropertyItem> xResolutionItems = metadata.GetItems((ExifPropertyPath)xResolutionKey).ToRentedArray(true);
        if (xResolutionItems.Length == 0)
        {
            resolution = Resolution.Default;
            return false;
        }

        using RentedArray<ExifPropertyItem> yResolutionItems = metadata.GetItems((ExifPropertyPath)yResolutionKey).ToRentedArray(true);
        if (yResolutionItems.Length == 0)
        {
            resolution = Resolution.Default;
            return false;
        }

        using RentedArray<ExifPropertyItem> resolutionUnitItems = metadata.GetItems((ExifPropertyPath)resolutionUnitKey).ToRentedArray(true);
        if (resolutionUnitItems.Length == 0)
        {
            resolution = Resolution.Default;
            return false;
        }

        if (Resolution.TryParseExifPropertyItems(xResolutionItems[0], yResolutionItems[0], resolutionUnitItems[0], out resolution))
        {
            return true;
        }

        resolution = Resolution.Default;
        return false;
    }
}
