using PaintDotNet.ComponentModel;

namespace PaintDotNet.FileTypes;

/// <summary>
/// A layer's metadata: its custom section.
/// </summary>
public interface IReadOnlyFileTypeLayerMetadata
    : IReadOnlyFileTypeMetadata,
      IObjectRef,
      IInternalImpl
{
    IReadOnlyFileTypeCustomMetadata Custom { get; }

    new IFileTypeLayerMetadata Clone();
}
