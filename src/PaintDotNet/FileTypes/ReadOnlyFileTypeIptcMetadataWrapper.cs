/*
 * Exposes an IPTC metadata section only through its read-only interface. Each property and query
 * is handed to the section reached through the base class's InnerRef, and the result is returned
 * unchanged, so keys, items, snapshots and enumeration all come from that one inner section.
 */
using System.Collections;
using System.Collections.Immutable;
using PaintDotNet.Imaging;

namespace PaintDotNet.FileTypes;

/// <summary>
/// Read-only view over an IPTC section; each member forwards to the wrapped section.
/// </summary>
internal sealed class ReadOnlyFileTypeIptcMetadataWrapper(IReadOnlyFileTypeIptcMetadata innerRef)
    : ReadOnlyFileTypeMetadataSectionWrapper<IReadOnlyFileTypeIptcMetadata>(innerRef), IReadOnlyFileTypeIptcMetadata
{
    public ICollection<IptcPropertyKey> Keys => InnerRef.Keys;
    public IEnumerable<IptcPropertyItem> Items => InnerRef.Items;
    public bool ContainsKey(IptcPropertyKey key) => InnerRef.ContainsKey(key);
    public ImmutableDictionary<IptcPropertyKey, ImmutableHashSet<IptcValue>> GetSnapshot() => InnerRef.GetSnapshot();
    /// <summary>
    /// The out value is declared nullable and is whatever the inner section sets, so a false return
    /// may leave items null; TryGetValues behaves the same way.
    /// </summary>
    public bool TryGetItems(IptcPropertyKey key, out IEnumerable<IptcPropertyItem>? items) => InnerRef.TryGetItems(key, out items);
    public bool TryGetValues(IptcPropertyKey key, out IEnumerable<IptcValue>? values) => InnerRef.TryGetValues(key, out values);
    /// <summary>
    /// Clone yields the inner section's mutable copy.
    /// </summary>
    public override IFileTypeIptcMetadata Clone() => InnerRef.Clone();
    public IEnumerator<KeyValuePair<IptcPropertyKey, IEnumerable<IptcValue>>> GetEnumerator() => InnerRef.GetEnumerator();
    /// <summary>
    /// The non-generic enumerator routes through the generic one, so both walk the same inner
    /// sequence.
    /// </summary>
    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
}
