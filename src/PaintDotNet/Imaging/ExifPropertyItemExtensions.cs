/*
 * Extension helpers that pick orientation and color information out of a sequence of Exif property
 * items.
 */
namespace PaintDotNet.Imaging;

public static class ExifPropertyItemExtensions
{
    /// <summary>
    /// Returns the first orientation item whose value decodes to a ushort that is a defined
    /// ExifOrientation member; items that fail are skipped. With no usable item the result is
    /// Horizontal, so an item holding 0 or 99 falls through to the next one or to that default.
    /// </summary>
    internal static ExifOrientation GetExifOrientation(this IEnumerable<ExifPropertyItem> propertyItems)
    {
        foreach (ExifPropertyItem epi in propertyItems.Where(pi => pi.Path == ExifPropertyKeys.Image.Orientation.Path))
        {
            if (ExifConverter.TryDecodeToVariant(epi.Value, out object? value))
            {
                if (value is ushort vus)
                {
                    ExifOrientation exifOrientation = (ExifOrientation)vus;

                    if (Enum.IsDefined(exifOrientation))
                    {
                        return exifOrientation;
                    }
                }
            }
        }

        return ExifOrientation.Horizontal;
    }

    /// <summary>
    /// Lazy filter that keeps the order of the input.
    /// </summary>
    internal static IEnumerable<ExifPropertyItem> GetColorContextPropertyItems(this IEnumerable<ExifPropertyItem> propertyItems)
    {
        foreach (ExifPropertyItem propertyItem in propertyItems)
        {
            if (ColorContextUtil.IsColorContextExifPropertyItem(propertyItem))
            {
                yield return propertyItem;
            }
        }
    }

    /// <summary>
    /// Lazily converts items to color contexts, skipping any item that does not convert; each
    /// yielded context is a new object produced by the conversion.
    /// </summary>
    internal static IEnumerable<IColorContext> GetColorContexts(this IEnumerable<ExifPropertyItem> propertyItems)
    {
        foreach (ExifPropertyItem propertyItem in propertyItems)
        {
            IColorContext? colorContext = ColorContextUtil.TryConvertFromExifPropertyItem(propertyItem);

            if (colorContext is not null)
            {
                yield return colorContext;
            }
        }
    }
}
