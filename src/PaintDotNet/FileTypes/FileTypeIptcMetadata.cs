/*
 * Mutable IPTC metadata whose edits go through transactions. A transaction starts from the owner's
 * snapshot, edits its own copy, and Commit writes that whole copy back to the owner. The
 * transaction keeps a ref on the owner until it is disposed.
 */
using System.Collections.Immutable;
using System.Linq;
using System;
using System.Collections.Generic;
using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;

namespace PaintDotNet.FileTypes;

internal sealed class FileTypeIptcMetadata
    : FileTypeIptcMetadataBase,
    IFileTypeIptcMetadata
{
    public FileTypeIptcMetadata()
    {
    }

    /// <summary>
    /// Starts from the other object's snapshot, so later edits to either one do not affect the
    /// other.
    /// </summary>
    public FileTypeIptcMetadata(IReadOnlyFileTypeIptcMetadata other) : base(other.GetSnapshot())
    {
    }

    public IFileTypeIptcMetadataTransaction CreateTransaction() => new Transaction(this);

    IFileTypeMetadataSectionTransaction IFileTypeMetadataSection.CreateTransaction() => CreateTransaction();

    private void Commit(ImmutableDictionary<IptcPropertyKey, ImmutableHashSet<IptcValue>> snapshot)
    {
        this.SetSnapshot(snapshot);
    }

    private sealed class Transaction :
        FileTypeIptcMetadataBase,
        IFileTypeIptcMetadataTransaction
    {
        /// <summary>
        /// Commit writes back through this field. ownerRef is the reference held on the owner for
        /// the transaction's lifetime.
        /// </summary>
        private readonly FileTypeIptcMetadata owner;
        private IObjectRef? ownerRef;
        private bool canceled;
        private bool committed;

        public Transaction(FileTypeIptcMetadata owner)
            : base(owner.GetSnapshot())
        {
            this.owner = owner;
            // The snapshot is taken here. Commit replaces the owner's whole snapshot, so changes
            // made directly to the owner after this point are overwritten.
            this.ownerRef = owner.CreateRef();
        }

        /// <summary>
        /// Disposing without calling Cancel or Commit commits the changes; Commit can run more
        /// than once, each time writing the current snapshot.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Runs only on an explicit dispose, and before the owner ref is freed.
            if (disposing && !this.canceled && !this.committed)
            {
                this.Commit();
            }

            DisposableUtil.Free(ref this.ownerRef, disposing);

            base.Dispose(disposing);
        }

        public void Cancel()
        {
            // After Cancel, Dispose does not commit and Commit throws.
            this.canceled = true;
        }

        public new void Clear()
        {
            base.Clear();
        }

        public void Commit()
        {
            if (this.canceled)
            {
                throw new InvalidOperationException();
            }

            // committed is set only after the owner accepts the snapshot. If that call throws,
            // Dispose will still try to commit.
            this.owner.Commit(this.GetSnapshot());
            this.committed = true;
        }

        public new bool Remove(IptcPropertyKey path)
        {
            return base.Remove(path);
        }

        public new void RemoveRange(IEnumerable<IptcPropertyKey> paths)
        {
            base.RemoveRange(paths);
        }

        public new void SetItem(IptcPropertyKey key, IptcValue value)
        {
            base.SetItem(key, value);
        }

        public new void SetItem(IptcPropertyKey key, IEnumerable<IptcValue> values)
        {
            base.SetItem(key, values);
        }

        /// <summary>
        /// Splits the item into its key and value and stores them with the single-value SetItem.
        /// </summary>
        public new void SetItem(IptcPropertyItem item)
        {
            base.SetItem(item.Key, item.Value);
        }

        public new void SetItems(IEnumerable<KeyValuePair<IptcPropertyKey, IptcValue>> items)
        {
            base.SetItems(items);
        }

        public new void SetItems(IEnumerable<KeyValuePair<IptcPropertyKey, IEnumerable<IptcValue>>> items)
        {
            base.SetItems(items);
        }

        public new void SetItems(IEnumerable<IptcPropertyItem> items)
        {
            base.SetItems(items.Select(item => KeyValuePair.Create(item.Key, item.Value)));
        }

        public void ReplaceFrom(IReadOnlyFileTypeIptcMetadata source)
        {
            // Replaces the whole working set with the source's snapshot. The owner stays unchanged
            // until Commit.
            this.SetSnapshot(source.GetSnapshot());
        }
    }
}
