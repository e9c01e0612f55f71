using System;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.FileTypes;

/// <summary>
/// One section of a document's or layer's metadata (EXIF, IPTC, XMP, HDR or custom); it raises
/// Changed when a transaction on it commits.
/// </summary>
public interface IReadOnlyFileTypeMetadataSection
    : IObjectRef,
      ICloneable,
      IInternalImpl
{
    FileTypeMetadataSectionKind Kind { get; }

    event EventHandler? Changed;
}
