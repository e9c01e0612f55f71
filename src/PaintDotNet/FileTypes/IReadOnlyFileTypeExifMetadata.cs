using System.Collections.Generic;
using System.Collections.Immutable;
using System.Diagnostics.CodeAnalysis;
using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;

namespace PaintDotNet.FileTypes;

/// <summary>
/// The EXIF section: each property path holds a set of values.
/// </summary>
public interface IReadOnlyFileTypeExifMetadata
    : IReadOnlyFileTypeMetadataSection,
      IEnumerable<KeyValuePair<ExifPropertyPath, IEnumerable<ExifValue>>>,
      IObjectRef,
      IInternalImpl
{
    ICollection<ExifPropertyPath> Paths { get; }

    /// <summary>
    /// One item per value of each path.
    /// </summary>
    IEnumerable<ExifPropertyItem> Items { get; }

    bool ContainsPath(ExifPropertyPath path);

    bool TryGetItems(ExifPropertyPath path, [NotNullWhen(true)] out IEnumerable<ExifPropertyItem>? items);

    bool TryGetValues(ExifPropertyPath path, [NotNullWhen(true)] out IEnumerable<ExifValue>? values);

    ImmutableDictionary<ExifPropertyPath, ImmutableHashSet<ExifValue>> GetSnapshot();

    new IFileTypeExifMetadata Clone();
}
