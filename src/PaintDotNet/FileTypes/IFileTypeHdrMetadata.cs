/*
 * The writable HDR section. Its CreateTransaction hides the base one to return the HDR transaction
 * type.
 */
using PaintDotNet.ComponentModel;

namespace PaintDotNet.FileTypes;

public interface IFileTypeHdrMetadata
    : IReadOnlyFileTypeHdrMetadata,
      IFileTypeMetadataSection,
      IObjectRef,
      IInternalImpl
{
    new IFileTypeHdrMetadataTransaction CreateTransaction();
}
