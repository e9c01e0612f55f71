using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;

namespace PaintDotNet.FileTypes;

/// <summary>
/// The XMP section: one packet, or none.
/// </summary>
public interface IReadOnlyFileTypeXmpMetadata
    : IReadOnlyFileTypeMetadataSection,
      IObjectRef,
      IInternalImpl
{
    XmpPacket? XmpPacket { get; }

    new IFileTypeXmpMetadata Clone();
}
