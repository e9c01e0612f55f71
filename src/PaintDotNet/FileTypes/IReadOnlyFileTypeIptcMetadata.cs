using System.Collections.Generic;
using System.Collections.Immutable;
using System.Diagnostics.CodeAnalysis;
using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;

namespace PaintDotNet.FileTypes;

/// <summary>
/// The IPTC section: each property key holds a set of values.
/// </summary>
public interface IReadOnlyFileTypeIptcMetadata
    : IReadOnlyFileTypeMetadataSection,
      IEnumerable<KeyValuePair<IptcPropertyKey, IEnumerable<IptcValue>>>,
      IObjectRef,
      IInternalImpl
{
    ICollection<IptcPropertyKey> Keys { get; }

    /// <summary>
    /// One item per value of each key.
    /// </summary>
    IEnumerable<IptcPropertyItem> Items { get; }

    bool ContainsKey(IptcPropertyKey key);

    bool TryGetItems(IptcPropertyKey key, [NotNullWhen(true)] out IEnumerable<IptcPropertyItem>? items);

    bool TryGetValues(IptcPropertyKey key, [NotNullWhen(true)] out IEnumerable<IptcValue>? values);

    ImmutableDictionary<IptcPropertyKey, ImmutableHashSet<IptcValue>> GetSnapshot();

    new IFileTypeIptcMetadata Clone();
}
