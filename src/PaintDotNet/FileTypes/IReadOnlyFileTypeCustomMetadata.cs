using System.Collections.Generic;
using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;

namespace PaintDotNet.FileTypes;

/// <summary>
/// The custom section: string values under string keys (a document's or a layer's user
/// properties).
/// </summary>
public interface IReadOnlyFileTypeCustomMetadata
    : IReadOnlyFileTypeMetadataSection,
      IReadOnlyFileTypePropertyBag,
      IObjectRef,
      IInternalImpl
{
    internal IEnumerable<CustomPropertyItem> Items { get; }

    new IFileTypeCustomMetadata Clone();
}
