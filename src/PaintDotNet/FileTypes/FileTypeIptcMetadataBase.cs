/*
 * Read-only IPTC view over a dictionary that maps each property key to a set of values. It
 * re-declares the protected base members it needs as public, to satisfy the read-only interface.
 * Items flattens the entries into property items, and Clone copies everything into a new mutable
 * instance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;
using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;

namespace PaintDotNet.FileTypes;

internal abstract class FileTypeIptcMetadataBase :
    FileTypeMultiValueSetDictionaryMetadataBase<IptcPropertyKey, IptcValue>,
    IReadOnlyFileTypeIptcMetadata
{
    protected FileTypeIptcMetadataBase()
    {
    }

    protected FileTypeIptcMetadataBase(ImmutableDictionary<IptcPropertyKey, ImmutableHashSet<IptcValue>> snapshot)
        : base(snapshot)
    {
    }

    public FileTypeMetadataSectionKind Kind => FileTypeMetadataSectionKind.Iptc;

    public ICollection<IptcPropertyKey> Keys => this.GetKeys();

    public IEnumerable<IptcPropertyItem> Items
    {
        get
        {
            // Projects lazily, with one property item for each entry that GetEntries yields.
            return
                this
                .GetEntries()
                .Select(i => new IptcPropertyItem(i.Key, i.Value));
        }
    }

    public new bool ContainsKey(IptcPropertyKey key)
    {
        return base.ContainsKey(key);
    }

    public new ImmutableDictionary<IptcPropertyKey, ImmutableHashSet<IptcValue>> GetSnapshot()
    {
        return base.GetSnapshot();
    }

    public new void SetSnapshot(ImmutableDictionary<IptcPropertyKey, ImmutableHashSet<IptcValue>> snapshot)
    {
        base.SetSnapshot(snapshot);
    }

    public bool TryGetItems(IptcPropertyKey key, out IEnumerable<IptcPropertyItem> items)
    {
        // On a hit, the returned sequence pairs the key with each value and is only built when
        // enumerated.
        bool found = this.TryGetValues(key, out var values);
        if (found)
        {
            items = values.Select(v => new IptcPropertyItem(key, v));
        }
        else
        {
            // On a miss, items is an empty sequence rather than null, and the method returns
            // false.
            items = [];
        }

        return found;
    }

    public new bool TryGetValues(IptcPropertyKey key, out IEnumerable<IptcValue> values)
    {
        return base.TryGetValues(key, out values);
    }

    public IFileTypeIptcMetadata Clone()
    {
        // The copy starts from this object's snapshot and is mutable even when called on a
        // transaction.
        return new FileTypeIptcMetadata(this);
    }

    object ICloneable.Clone()
    {
        return Clone();
    }

    public new IEnumerator<KeyValuePair<IptcPropertyKey, IEnumerable<IptcValue>>> GetEnumerator()
    {
        return base.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }
}
