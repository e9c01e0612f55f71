/*
 * Transaction for editing IPTC metadata, keyed by IptcPropertyKey rather than by a path. A key can
 * be given a single value or several, items can be set one at a time or in ranges, and keys can be
 * removed one at a time or in ranges. The untyped ReplaceFrom takes a reference to the source as
 * IPTC metadata and passes it to the typed overload.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;
using System.Collections.Generic;

namespace PaintDotNet.FileTypes;

public interface IFileTypeIptcMetadataTransaction
    : IFileTypeMetadataSectionTransaction,
      IReadOnlyFileTypeIptcMetadata
{
    bool Remove(IptcPropertyKey key);
    void RemoveRange(IEnumerable<IptcPropertyKey> keys);

    void SetItem(IptcPropertyKey key, IptcValue value);

    void SetItem(IptcPropertyKey key, IEnumerable<IptcValue> values);

    void SetItem(IptcPropertyItem item);

    void SetItems(IEnumerable<KeyValuePair<IptcPropertyKey, IptcValue>> items);

    void SetItems(IEnumerable<KeyValuePair<IptcPropertyKey, IEnumerable<IptcValue>>> items);

    void SetItems(IEnumerable<IptcPropertyItem> items);

    void ReplaceFrom(IReadOnlyFileTypeIptcMetadata source);
    void IFileTypeMetadataSectionTransaction.ReplaceFrom(IReadOnlyFileTypeMetadataSection source)
    {
        using var iptcMetadataRef = source.CreateRef<IReadOnlyFileTypeIptcMetadata>();
        this.ReplaceFrom(iptcMetadataRef);
    }
}
