/*
 * Stores EXIF properties as an immutable dictionary that maps each property path to a set of
 * values. Edits go through a nested Transaction, which copies the owner's snapshot when it is
 * created and changes only its own copy. On Commit it passes its whole current snapshot to the
 * owner's SetSnapshot. The transaction holds a reference to its owner from creation until Dispose,
 * and Dispose commits unless Cancel or Commit was called first.
 */
using System.Collections.Immutable;
using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;

namespace PaintDotNet.FileTypes;

internal sealed class FileTypeExifMetadata
    : FileTypeExifMetadataBase
    , IFileTypeExifMetadata
{
    public FileTypeExifMetadata()
    {
    }

    /// <summary>
    /// The source's snapshot is an ImmutableDictionary, so the new object can share it without
    /// copying and later edits on either side cannot affect the other.
    /// </summary>
    public FileTypeExifMetadata(IReadOnlyFileTypeExifMetadata source)
        : base(source.GetSnapshot())
    {
    }

    public IFileTypeExifMetadataTransaction CreateTransaction() => new Transaction(this);

    IFileTypeMetadataSectionTransaction IFileTypeMetadataSection.CreateTransaction() => CreateTransaction();

    /// <summary>
    /// This is private, but the nested Transaction can still call it because nested types can reach
    /// their outer type's private members; it is the only path by which a transaction writes back.
    /// </summary>
    private void Commit(ImmutableDictionary<ExifPropertyPath, ImmutableHashSet<ExifValue>> snapshot)
    {
        SetSnapshot(snapshot);
    }

    private sealed class Transaction
        : FileTypeExifMetadataBase
        , IFileTypeExifMetadataTransaction
    {
        private readonly FileTypeExifMetadata owner;

        private IObjectRef? ownerRef;

        private bool canceled;
        private bool committed;

        /// <summary>
        /// The transaction starts from the owner's snapshot as it is right now, so owner changes
        /// made after this point are not seen by the transaction.
        /// </summary>
        public Transaction(FileTypeExifMetadata owner)
            : base(owner.GetSnapshot())
        {
            this.owner = owner;
            // This reference keeps a hold on the owner while the transaction is alive; Dispose
            // releases it whether or not a commit happened.
            this.ownerRef = owner.CreateRef();
        }

        protected override void Dispose(bool disposing)
        {
            // Disposing commits unless Cancel or Commit was called; commit happens only on an
            // explicit dispose, never from a finalizer.
            if (disposing && !this.canceled && !this.committed)
            {
                this.Commit();
            }

            DisposableUtil.Free(ref this.ownerRef, disposing);

            base.Dispose(disposing);
        }

        public void Cancel()
        {
            this.canceled = true;
        }

        /// <summary>
        /// Only the transaction declares these public edit wrappers over the base class's members,
        /// so callers can change EXIF data only through a transaction.
        /// </summary>
        public new void Clear()
        {
            base.Clear();
        }

        /// <summary>
        /// Throws after Cancel. Calling it more than once writes the current snapshot again each
        /// time; disposing afterwards does not commit again.
        /// </summary>
        public void Commit()
        {
            if (this.canceled)
            {
                throw new InvalidOperationException();
            }

            // The snapshot is read at commit time, so every edit made before this call is
            // included.
            this.owner.Commit(this.GetSnapshot());
            this.committed = true;
        }

        public new bool Remove(ExifPropertyPath path)
        {
            return base.Remove(path);
        }

        public new void RemoveRange(IEnumerable<ExifPropertyPath> paths)
        {
            base.RemoveRange(paths);
        }

        public new void SetItem(ExifPropertyPath path, ExifValue value)
        {
            base.SetItem(path, value);
        }

        public new void SetItem(ExifPropertyPath path, IEnumerable<ExifValue> values)
        {
            base.SetItem(path, values);
        }

        /// <summary>
        /// A single item becomes a one-value write through the single-value SetItem overload.
        /// </summary>
        public void SetItem(ExifPropertyItem item)
        {
            this.SetItem(item.Path, item.Value);
        }

        public void SetItems(IEnumerable<KeyValuePair<ExifPropertyPath, ExifValue>> items)
        {
            base.SetItems(items);
        }

        public void SetItems(IEnumerable<KeyValuePair<ExifPropertyPath, IEnumerable<ExifValue>>> items)
        {
            base.SetItems(items);
        }

        public void SetItems(IEnumerable<ExifPropertyItem> items)
        {
            // Each item is turned into a path/value pair as the base enumerates the sequence.
            base.SetItems(items.Select(i => KeyValuePair.Create(i.Path, i.Value)));
        }

        /// <summary>
        /// This replaces only the transaction's working copy; the owner stays unchanged until
        /// Commit.
        /// </summary>
        public void ReplaceFrom(IReadOnlyFileTypeExifMetadata source)
        {
            this.SetSnapshot(source.GetSnapshot());
        }
    }
}
