/*
 * Writable layer metadata exposing just a custom section; its ReplaceFrom routes to
 * IFileTypeMetadata.ReplaceFrom.
 */
namespace PaintDotNet.FileTypes;

public interface IFileTypeLayerMetadata
    : IReadOnlyFileTypeLayerMetadata,
      IFileTypeMetadata
{
    IFileTypeCustomMetadata Custom { get; }

    void ReplaceFrom(IReadOnlyFileTypeLayerMetadata source) => ((IFileTypeMetadata)this).ReplaceFrom(source);
}
