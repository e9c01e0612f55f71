/*
 * Exposes the generic multi-value dictionary base in EXIF terms, with paths as keys and
 * ExifPropertyItem wrappers for path/value pairs. Both the owner and its transaction derive from
 * it, so read access works the same on either. GetSnapshot and SetSnapshot are redeclared public
 * so the owner and transaction can pass whole snapshots between them.
 */
using System.Collections;
using System.Collections.Immutable;
using PaintDotNet.Imaging;

namespace PaintDotNet.FileTypes;

internal abstract class FileTypeExifMetadataBase
    : FileTypeMultiValueSetDictionaryMetadataBase<ExifPropertyPath, ExifValue>
    , IReadOnlyFileTypeExifMetadata
{
    public FileTypeMetadataSectionKind Kind => FileTypeMetadataSectionKind.Exif;

    public ICollection<ExifPropertyPath> Paths => this.GetKeys();

    public IEnumerable<ExifPropertyItem> Items => this.GetEntries().Select(i => new ExifPropertyItem(i.Key, i.Value));

    protected FileTypeExifMetadataBase()
    {
    }

    protected FileTypeExifMetadataBase(ImmutableDictionary<ExifPropertyPath, ImmutableHashSet<ExifValue>> snapshot)
        : base(snapshot)
    {
    }

    public bool ContainsPath(ExifPropertyPath path)
    {
        return this.ContainsKey(path);
    }

    public new ImmutableDictionary<ExifPropertyPath, ImmutableHashSet<ExifValue>> GetSnapshot()
    {
        return base.GetSnapshot();
    }

    public new void SetSnapshot(ImmutableDictionary<ExifPropertyPath, ImmutableHashSet<ExifValue>> snapshot)
    {
        base.SetSnapshot(snapshot);
    }

    /// <summary>
    /// On a miss this returns false with an empty sequence rather than null. On a hit, each value
    /// is wrapped together with the path, so a path holding two values yields two items that share
    /// that path.
    /// </summary>
    public bool TryGetItems(
        ExifPropertyPath path,
        out IEnumerable<ExifPropertyItem> items)
    {
        bool success = this.TryGetValues(path, out IEnumerable<ExifValue>? values);
        items = success
            ? values.Select(v => new ExifPropertyItem(path, v))
            : [];

        return success;
    }

    public new bool TryGetValues(
        ExifPropertyPath path,
        out IEnumerable<ExifValue> values)
    {
        return base.TryGetValues(path, out values);
    }

    /// <summary>
    /// The clone is always a standalone FileTypeExifMetadata built from this object's snapshot,
    /// even when this object is a transaction.
    /// </summary>
    public IFileTypeExifMetadata Clone()
    {
        return new FileTypeExifMetadata(this);
    }

    object ICloneable.Clone() => this.Clone();

    public new IEnumerator<KeyValuePair<ExifPropertyPath, IEnumerable<ExifValue>>> GetEnumerator() => base.GetEnumerator();

    IEnumerator IEnumerable.GetEnumerator() => this.GetEnumerator();

    void IInternalImpl.InternalImplementationOnly()
    {
        throw new NotImplementedException();
    }
}
