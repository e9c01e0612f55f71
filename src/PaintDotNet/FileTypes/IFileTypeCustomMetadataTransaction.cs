/*
 * Transaction for editing a custom metadata section as a property bag. Its default implementation
 * of the untyped ReplaceFrom takes a reference to the source as custom metadata and forwards it to
 * the typed overload.
 */
using PaintDotNet.ComponentModel;

namespace PaintDotNet.FileTypes;

public interface IFileTypeCustomMetadataTransaction
    : IFileTypeMetadataSectionTransaction,
      IFileTypePropertyBag
{
    void Clear();

    void ReplaceFrom(IReadOnlyFileTypeCustomMetadata source);
    void IFileTypeMetadataSectionTransaction.ReplaceFrom(IReadOnlyFileTypeMetadataSection source)
    {
        using var customMetadataRef = source.CreateRef<IReadOnlyFileTypeCustomMetadata>();
        this.ReplaceFrom(customMetadataRef);
    }
}
