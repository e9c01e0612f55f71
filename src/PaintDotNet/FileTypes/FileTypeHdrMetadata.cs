/*
 * Holds HDR document settings as a single snapshot record, with a nested Transaction for edits.
 * The transaction copies the owner's snapshot when it is created, and its public properties and
 * Clear change only that copy. Commit passes the transaction itself to the owner, which reads the
 * transaction's snapshot and adopts it. The owner raises Changed only if the committed snapshot
 * differs from its own. Dispose commits unless Cancel or Commit ran first, and it releases the
 * reference to the owner that the transaction took when it was created.
 */
using PaintDotNet.ComponentModel;

namespace PaintDotNet.FileTypes;

internal sealed class FileTypeHdrMetadata
    : FileTypeHdrMetadataBase
    , IFileTypeHdrMetadata
{
    public FileTypeHdrMetadata()
    {
    }

    public FileTypeHdrMetadata(bool isHdrDocument, float? contentMaxLuminanceNits, float sceneReferredSdrWhiteLevelNits)
        : base(isHdrDocument, contentMaxLuminanceNits, sceneReferredSdrWhiteLevelNits)
    {
    }

    public FileTypeHdrMetadata(IReadOnlyFileTypeHdrMetadata source)
        : base(source)
    {
    }

    public FileTypeHdrMetadata(FileTypeHdrMetadataSnapshot snapshot)
        : base(snapshot)
    {
    }

    public IFileTypeHdrMetadataTransaction CreateTransaction() => new Transaction(this);

    IFileTypeMetadataSectionTransaction IFileTypeMetadataSection.CreateTransaction() => this.CreateTransaction();

    /// <summary>
    /// The source is read through GetSnapshot, so the three values are taken together from one
    /// record.
    /// </summary>
    private void Commit(IReadOnlyFileTypeHdrMetadata source)
    {
        this.SetSnapshot(source.GetSnapshot());
    }

    private sealed class Transaction
        : FileTypeHdrMetadataBase
        , IFileTypeHdrMetadataTransaction
    {
        private readonly FileTypeHdrMetadata owner;

        private IObjectRef? ownerRef;

        private bool canceled;

        private bool committed;

        public Transaction(FileTypeHdrMetadata owner)
            : base(owner)
        {
            this.owner = owner;
            this.ownerRef = owner.CreateRef();
        }

        protected override void Dispose(bool disposing)
        {
            // Disposing commits unless cancelled or committed; the finalizer path never commits.
            if (disposing && !this.canceled && !this.committed)
            {
                this.Commit();
            }

            DisposableUtil.Free(ref this.ownerRef, disposing);

            base.Dispose(disposing);
        }

        /// <summary>
        /// These make the base's protected properties public on the transaction only, so the
        /// finiteness checks and change detection in the base setters still apply.
        /// </summary>
        public new bool IsHdrDocument
        {
            get => base.IsHdrDocument;
            set => base.IsHdrDocument = value;
        }

        public new float? ContentMaxLuminanceNits
        {
            get => base.ContentMaxLuminanceNits;
            set => base.ContentMaxLuminanceNits = value;
        }

        public new float SceneReferredSdrWhiteLevelNits
        {
            get => base.SceneReferredSdrWhiteLevelNits;
            set => base.SceneReferredSdrWhiteLevelNits = value;
        }

        /// <summary>
        /// Resets to the default snapshot: not an HDR document, no content maximum, and a white
        /// level of 80.
        /// </summary>
        public void Clear()
        {
            this.SetSnapshot(FileTypeHdrMetadataSnapshot.Default);
        }

        public void Cancel()
        {
            this.canceled = true;
        }

        /// <summary>
        /// A repeated Commit writes the current snapshot again; the owner raises Changed only if
        /// the snapshot actually differs.
        /// </summary>
        public void Commit()
        {
            if (canceled)
            {
                throw new InvalidOperationException();
            }

            this.owner.Commit(this);
            this.committed = true;
        }

        public void ReplaceFrom(IReadOnlyFileTypeHdrMetadata source)
        {
            this.SetSnapshot(source.GetSnapshot());
        }
    }
}
