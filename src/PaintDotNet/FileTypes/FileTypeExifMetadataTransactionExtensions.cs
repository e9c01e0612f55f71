/*
 * Adds transaction overloads that take ExifPropertyKey. Each one maps every key to its Path and
 * then calls the path-based transaction method, so removal and writes behave the same as when
 * paths are passed directly.
 */
using PaintDotNet.Imaging;

namespace PaintDotNet.FileTypes;

public static class FileTypeExifMetadataTransactionExtensions
{
    public static void RemoveRange(
        this IFileTypeExifMetadataTransaction exifTx,
        IEnumerable<ExifPropertyKey> keys)
    {
        exifTx.RemoveRange(keys.Select(key => key.Path));
    }

    public static void SetItems(
        this IFileTypeExifMetadataTransaction exifTx,
        IEnumerable<KeyValuePair<ExifPropertyKey, ExifValue>> items)
    {
        exifTx.SetItems(
            items.Select(kvp => KeyValuePair.Create(kvp.Key.Path, kvp.Value)));
    }

    public static void SetItems(
        this IFileTypeExifMetadataTransaction exifTx,
        IEnumerable<KeyValuePair<ExifPropertyKey, IEnumerable<ExifValue>>> items)
    {
        exifTx.SetItems(
            items.Select(kvp => KeyValuePair.Create(kvp.Key.Path, kvp.Value)));
    }
}
