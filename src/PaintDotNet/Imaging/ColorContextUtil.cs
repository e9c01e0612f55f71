using System;
using System.Collections.Generic;
using System.Linq;

namespace PaintDotNet.Imaging;

/// <summary>
/// Converts colour contexts to and from the EXIF items that carry them in an image's metadata:
/// an ICC profile is kept whole in InterColorProfile (Image section, 0x8773, UNDEFINED), and a
/// colour space named by number (1 sRGB, 2 Adobe RGB, as <see cref="ExifColorSpace"/> numbers
/// them) in ColorSpace (Photo section, 0xA001, SHORT). ColorSpace 0xFFFF (uncalibrated) names no
/// colour space, so it converts to no colour context.
/// </summary>
internal static class ColorContextUtil
{
    private static readonly IReadOnlyList<ExifPropertyKey> colorContextExifPropertyKeys =
    [
        ExifPropertyKeys.Image.InterColorProfile,
        ExifPropertyKeys.Photo.ColorSpace,
    ];

    /// <summary>
    /// The keys of the items that carry a colour context; replacing a colour context removes
    /// all of them first.
    /// </summary>
    public static IReadOnlyList<ExifPropertyKey> GetColorContextExifPropertyKeys()
    {
        return colorContextExifPropertyKeys;
    }

    public static bool IsColorContextExifPropertyItem(ExifPropertyItem propertyItem)
    {
        foreach (ExifPropertyKey key in colorContextExifPropertyKeys)
        {
            if (propertyItem.Path == key.Path)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// The colour context an item carries, or null when it carries none or one that cannot be
    /// made (a profile that is too short or that the imaging factory rejects, a colour space
    /// number it does not know). The caller owns the result.
    /// </summary>
    public static IColorContext? TryConvertFromExifPropertyItem(ExifPropertyItem propertyItem)
    {
        try
        {
            return ConvertFromExifPropertyItemImpl(propertyItem, throwOnError: false);
        }
        catch (Exception ex) when (!ex.IsCriticalException())
        {
            return null;
        }
    }

    /// <summary>
    /// The colour context an item carries; throws <see cref="InvalidProfileException"/> when it
    /// carries none that can be made. The caller owns the result.
    /// </summary>
    public static IColorContext ConvertFromExifPropertyItem(ExifPropertyItem propertyItem)
    {
        return ConvertFromExifPropertyItemImpl(propertyItem, throwOnError: true)!;
    }

    private static IColorContext? ConvertFromExifPropertyItemImpl(ExifPropertyItem propertyItem, bool throwOnError)
    {
        ArgumentNullException.ThrowIfNull(propertyItem);
        ExifValue value = propertyItem.Value;

        if (propertyItem.Path == ExifPropertyKeys.Image.InterColorProfile.Path)
        {
            if (value.Type is not (ExifValueType.Undefined or ExifValueType.Byte)
                || !ColorProfileHelpers.CheckLength(value.Data.Count))
            {
                return throwOnError ? throw new InvalidProfileException("The InterColorProfile item holds no ICC profile") : null;
            }

            byte[] profileBytes = value.Data.ToArray();
            return ImagingFactory.Instance.CreateColorContext(profileBytes);
        }

        if (propertyItem.Path == ExifPropertyKeys.Photo.ColorSpace.Path)
        {
            if (value.Type != ExifValueType.Short || value.Data.Count < 2)
            {
                return throwOnError ? throw new InvalidProfileException("The ColorSpace item is not a SHORT") : null;
            }

            ExifColorSpace exifColorSpace = (ExifColorSpace)ExifConverter.DecodeShort(value.Data);
            if (exifColorSpace is not (ExifColorSpace.Srgb or ExifColorSpace.AdobeRgb))
            {
                return throwOnError ? throw new InvalidProfileException($"The EXIF color space {exifColorSpace} names no color context") : null;
            }

            return ImagingFactory.Instance.CreateColorContext(exifColorSpace);
        }

        return throwOnError ? throw new InvalidProfileException($"The EXIF item {propertyItem.Path} carries no color context") : null;
    }

    /// <summary>
    /// The item that carries the colour context, or null for a context of neither kind (an
    /// uninitialized one, or an EXIF colour space other than sRGB and Adobe RGB).
    /// </summary>
    public static ExifPropertyItem? TryConvertToExifPropertyItem(IColorContext colorContext)
    {
        ArgumentNullException.ThrowIfNull(colorContext);

        switch (colorContext.Type)
        {
            case ColorContextType.Profile:
                ReadOnlyMemory<byte> profileBytes = colorContext.GetProfileBytes();
                return new ExifPropertyItem(
                    ExifPropertyKeys.Image.InterColorProfile.Path,
                    new ExifValue(ExifValueType.Undefined, profileBytes.Span));

            case ColorContextType.ExifColorSpace
                when colorContext.ExifColorSpace is ExifColorSpace.Srgb or ExifColorSpace.AdobeRgb:
                return new ExifPropertyItem(
                    ExifPropertyKeys.Photo.ColorSpace.Path,
                    ExifConverter.EncodeShort((ushort)colorContext.ExifColorSpace));

            default:
                return null;
        }
    }

    public static ExifPropertyItem ConvertToExifPropertyItem(IColorContext colorContext)
    {
        return TryConvertToExifPropertyItem(colorContext)
            ?? throw new InvalidProfileException($"The color context ({colorContext.Type}) cannot be stored as an EXIF item");
    }

    /// <summary>
    /// The items of the colour contexts that can be stored, in order; the others are skipped.
    /// </summary>
    public static IEnumerable<ExifPropertyItem> ConvertToExifPropertyItems(IEnumerable<IColorContext> colorContexts)
    {
        ArgumentNullException.ThrowIfNull(colorContexts);

        foreach (IColorContext colorContext in colorContexts)
        {
            if (colorContext is not null && TryConvertToExifPropertyItem(colorContext) is ExifPropertyItem propertyItem)
            {
                yield return propertyItem;
            }
        }
    }
}
