/*
 * Holds string key-value metadata that callers can't edit in place, so every change goes through a
 * Transaction. A transaction starts from the owner's snapshot and is edited through the base
 * members it re-exposes. On Commit it hands its snapshot to the owner's private Commit, which
 * replaces the owner's whole content. Disposing a transaction without Cancel applies its edits.
 */
using System.Collections.Immutable;

namespace PaintDotNet.FileTypes;

internal sealed class FileTypeCustomMetadata : FileTypeCustomMetadataBase, IFileTypeCustomMetadata
{
    private sealed class Transaction : FileTypeCustomMetadataBase, IFileTypeCustomMetadataTransaction
    {
        private readonly FileTypeCustomMetadata owner;
        private IObjectRef? ownerRef;
        private bool canceled;
        private bool committed;

        public Transaction(FileTypeCustomMetadata owner)
            : base(owner.GetSnapshot())
        {
            this.owner = owner;
            this.ownerRef = owner.CreateRef();
        }

        protected override void Dispose(bool disposing)
        {
            // Disposing without Cancel or Commit commits, so a using block applies the edits by
            // default.
            if (disposing && !this.canceled && !this.committed)
            {
                this.Commit();
            }

            disposing.Free(ref this.ownerRef);
            base.Dispose(disposing);
        }

        public override bool IsReadOnly => false;

        public new ICollection<string> Keys => base.Keys;

        public new ICollection<string> Values => base.Values;

        public new string this[string key]
        {
            get => base[key];
            set => base[key] = value;
        }

        public new void Add(string key, string value) => base.Add(key, value);

        public new void Add(KeyValuePair<string, string> item) => base.Add(item);

        public void Cancel() => this.canceled = true;

        public new void Clear() => base.Clear();

        /// <summary>
        /// Commit may run more than once, each run pushing the current content. After Cancel it
        /// throws InvalidOperationException, and a Cancel after Commit leaves the committed content
        /// in place.
        /// </summary>
        public void Commit()
        {
            if (this.canceled)
            {
                throw new InvalidOperationException();
            }

            this.owner.Commit(this.GetSnapshot());
            this.committed = true;
        }

        public new bool Remove(string key) => base.Remove(key);

        public new bool Remove(KeyValuePair<string, string> item) => base.Remove(item);

        public new void SetSnapshot(ImmutableDictionary<string, string> snapshot)
        {
            base.SetSnapshot(snapshot);
        }

        /// <summary>
        /// Replaces every entry with the other source's snapshot in one step instead of merging.
        /// </summary>
        public void ReplaceFrom(IReadOnlyFileTypeCustomMetadata source)
        {
            this.SetSnapshot(source.GetSnapshot());
        }
    }

    public FileTypeCustomMetadata()
    {
    }

    public FileTypeCustomMetadata(IEnumerable<KeyValuePair<string, string>> items)
        : base(items)
    {
    }

    public FileTypeCustomMetadata(ImmutableDictionary<string, string> snapshot)
        : base(snapshot)
    {
    }

    /// <summary>
    /// Read-only here; the Transaction subclass overrides this with false.
    /// </summary>
    public override bool IsReadOnly => true;

    public IFileTypeCustomMetadataTransaction CreateTransaction() => new Transaction(this);

    IFileTypeMetadataSectionTransaction IFileTypeMetadataSection.CreateTransaction() => this.CreateTransaction();

    private void Commit(ImmutableDictionary<string, string> snapshot)
    {
        this.SetSnapshot(snapshot);
    }
}
