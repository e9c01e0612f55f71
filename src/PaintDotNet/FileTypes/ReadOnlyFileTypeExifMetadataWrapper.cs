/*
 * Exposes an EXIF metadata section only through its read-only interface. Each property and query
 * is handed to the section reached through the base class's InnerRef, and the result is returned
 * unchanged, so paths, items, snapshots and enumeration all come from that one inner section.
 */
using System.Collections;
using System.Collections.Immutable;
using PaintDotNet.Imaging;

namespace PaintDotNet.FileTypes;

/// <summary>
/// Read-only view over an EXIF section; each member forwards to the wrapped section.
/// </summary>
internal sealed class ReadOnlyFileTypeExifMetadataWrapper(IReadOnlyFileTypeExifMetadata innerRef)
    : ReadOnlyFileTypeMetadataSectionWrapper<IReadOnlyFileTypeExifMetadata>(innerRef), IReadOnlyFileTypeExifMetadata
{
    public ICollection<ExifPropertyPath> Paths => InnerRef.Paths;
    public IEnumerable<ExifPropertyItem> Items => InnerRef.Items;
    public bool ContainsPath(ExifPropertyPath path) => InnerRef.ContainsPath(path);
    public ImmutableDictionary<ExifPropertyPath, ImmutableHashSet<ExifValue>> GetSnapshot() => InnerRef.GetSnapshot();
    /// <summary>
    /// The out value is declared nullable and is whatever the inner section sets, so a false return
    /// may leave items null; TryGetValues behaves the same way.
    /// </summary>
    public bool TryGetItems(ExifPropertyPath path, out IEnumerable<ExifPropertyItem>? items) => InnerRef.TryGetItems(path, out items);
    public bool TryGetValues(ExifPropertyPath path, out IEnumerable<ExifValue>? values) => InnerRef.TryGetValues(path, out values);
    /// <summary>
    /// Clone yields the inner section's mutable copy.
    /// </summary>
    public override IFileTypeExifMetadata Clone() => InnerRef.Clone();
    public IEnumerator<KeyValuePair<ExifPropertyPath, IEnumerable<ExifValue>>> GetEnumerator() => InnerRef.GetEnumerator();
    /// <summary>
    /// The non-generic enumerator routes through the generic one, so both walk the same inner
    /// sequence.
    /// </summary>
    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
}
