/*
 * The writable EXIF section. Its CreateTransaction hides the base one to return the EXIF
 * transaction type.
 */
using PaintDotNet.ComponentModel;

namespace PaintDotNet.FileTypes;

public interface IFileTypeExifMetadata
    : IReadOnlyFileTypeExifMetadata,
      IFileTypeMetadataSection,
      IObjectRef,
      IInternalImpl
{
    new IFileTypeExifMetadataTransaction CreateTransaction();
}
