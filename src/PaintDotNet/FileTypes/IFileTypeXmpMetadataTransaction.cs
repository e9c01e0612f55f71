/*
 * Transaction over an XMP section whose nullable packet can be read and replaced. The untyped
 * ReplaceFrom takes a reference to the source as XMP metadata and forwards it to the typed
 * overload.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;

namespace PaintDotNet.FileTypes;

public interface IFileTypeXmpMetadataTransaction
    : IFileTypeMetadataSectionTransaction,
      IReadOnlyFileTypeXmpMetadata
{
    new XmpPacket? XmpPacket { get; set; }

    void ReplaceFrom(IReadOnlyFileTypeXmpMetadata source);
    void IFileTypeMetadataSectionTransaction.ReplaceFrom(IReadOnlyFileTypeMetadataSection source)
    {
        using var xmpMetadataRef = source.CreateRef<IReadOnlyFileTypeXmpMetadata>();
        this.ReplaceFrom(xmpMetadataRef);
    }
}
