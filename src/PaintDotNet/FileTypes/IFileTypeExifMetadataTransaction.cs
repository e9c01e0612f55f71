/*
 * Transaction for editing EXIF metadata. Items are set or removed by property path, one at a time
 * or in ranges, and a path can hold one value or several. The untyped ReplaceFrom from the section
 * interface is implemented here: it takes a reference to the source as EXIF metadata and forwards
 * it to the typed overload.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;
using System.Collections.Generic;

namespace PaintDotNet.FileTypes;

public interface IFileTypeExifMetadataTransaction
    : IFileTypeMetadataSectionTransaction,
      IReadOnlyFileTypeExifMetadata
{
    bool Remove(ExifPropertyPath path);
    void RemoveRange(IEnumerable<ExifPropertyPath> paths);

    void SetItem(ExifPropertyPath path, ExifValue value);

    void SetItem(ExifPropertyPath path, IEnumerable<ExifValue> values);

    void SetItem(ExifPropertyItem item);

    void SetItems(IEnumerable<KeyValuePair<ExifPropertyPath, ExifValue>> items);

    void SetItems(IEnumerable<KeyValuePair<ExifPropertyPath, IEnumerable<ExifValue>>> items);

    void SetItems(IEnumerable<ExifPropertyItem> items);

    void ReplaceFrom(IReadOnlyFileTypeExifMetadata source);
    void IFileTypeMetadataSectionTransaction.ReplaceFrom(IReadOnlyFileTypeMetadataSection source)
    {
        using var exifMetadataRef = source.CreateRef<IReadOnlyFileTypeExifMetadata>();
        this.ReplaceFrom(exifMetadataRef);
    }
}
