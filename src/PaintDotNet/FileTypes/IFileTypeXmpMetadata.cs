/*
 * The writable XMP section. Its CreateTransaction hides the base one to return the XMP transaction
 * type.
 */
using PaintDotNet.ComponentModel;

namespace PaintDotNet.FileTypes;

public interface IFileTypeXmpMetadata
    : IReadOnlyFileTypeXmpMetadata,
      IFileTypeMetadataSection,
      IObjectRef,
      IInternalImpl
{
    new IFileTypeXmpMetadataTransaction CreateTransaction();
}
