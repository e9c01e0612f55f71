/*
 * The writable custom metadata section. Its CreateTransaction hides the base one to return the
 * custom metadata transaction type.
 */
using PaintDotNet.ComponentModel;

namespace PaintDotNet.FileTypes;

public interface IFileTypeCustomMetadata
    : IReadOnlyFileTypeCustomMetadata,
      IFileTypeMetadataSection,
      IObjectRef,
      IInternalImpl
{
    new IFileTypeCustomMetadataTransaction CreateTransaction();
}
