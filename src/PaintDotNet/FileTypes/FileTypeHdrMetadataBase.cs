/*
 * Keeps the three HDR values in one record, which is replaced as a whole rather than changed in
 * place. Every property setter builds a new record with a with-expression and routes it through
 * SetSnapshot. SetSnapshot compares records by value and raises Changed only when the record
 * differs. Setters reject non-finite numbers, and a null content maximum is allowed. The interface
 * members expose the protected properties as read-only.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;

namespace PaintDotNet.FileTypes;

internal abstract class FileTypeHdrMetadataBase
    : RefTrackedObject
    , IReadOnlyFileTypeHdrMetadata
{
    private FileTypeHdrMetadataSnapshot snapshot;

    public FileTypeMetadataSectionKind Kind => FileTypeMetadataSectionKind.Hdr;

    /// <summary>
    /// These defaults match FileTypeHdrMetadataSnapshot.Default.
    /// </summary>
    protected FileTypeHdrMetadataBase()
        : this(isHdrDocument: false, contentMaxLuminanceNits: null, sceneReferredSdrWhiteLevelNits: 80)
    {
    }

    protected FileTypeHdrMetadataBase(
        bool isHdrDocument,
        float? contentMaxLuminanceNits,
        float sceneReferredSdrWhiteLevelNits)
        : this(new FileTypeHdrMetadataSnapshot(isHdrDocument, contentMaxLuminanceNits, sceneReferredSdrWhiteLevelNits))
    {
    }

    protected FileTypeHdrMetadataBase(
        IReadOnlyFileTypeHdrMetadata source)
        : this(source.GetSnapshot())
    {
    }

    protected FileTypeHdrMetadataBase(
        FileTypeHdrMetadataSnapshot snapshot)
    {
        this.snapshot = snapshot;
    }

    protected bool IsHdrDocument
    {
        get => this.snapshot.IsHdrDocument;
        set
        {
            if (value != this.snapshot.IsHdrDocument)
            {
                this.SetSnapshot(this.snapshot with { IsHdrDocument = value });
            }
        }
    }

    protected float? ContentMaxLuminanceNits
    {
        get => this.snapshot.ContentMaxLuminanceNits;
        set
        {
            // Null passes without any check, and only a present value must be finite.
            if (value.HasValue)
            {
                Validate.IsFinite(value.Value, "value.Value");
            }

            // This is a nullable comparison, so null compared with null counts as unchanged, while
            // null compared with 100 counts as a change.
            if (value != this.snapshot.ContentMaxLuminanceNits)
            {
                this.SetSnapshot(this.snapshot with { ContentMaxLuminanceNits = value });
            }
        }
    }

    protected float SceneReferredSdrWhiteLevelNits
    {
        get => this.snapshot.SceneReferredSdrWhiteLevelNits;
        set
        {
            Validate.IsFinite(value, nameof(value));

            if (value != this.snapshot.SceneReferredSdrWhiteLevelNits)
            {
                this.SetSnapshot(this.snapshot with { SceneReferredSdrWhiteLevelNits = value });
            }
        }
    }

    public event EventHandler? Changed;

    protected virtual void OnChanged()
    {
        this.Changed.Raise(this);
    }

    public FileTypeHdrMetadataSnapshot GetSnapshot() => this.snapshot;

    /// <summary>
    /// Record equality compares all three values. For example, setting a white level of 80 on a
    /// default snapshot produces an equal record, so no event is raised.
    /// </summary>
    public void SetSnapshot(FileTypeHdrMetadataSnapshot snapshot)
    {
        if (!this.snapshot.Equals(snapshot))
        {
            this.snapshot = snapshot;
            this.OnChanged();
        }
    }

    bool IReadOnlyFileTypeHdrMetadata.IsHdrDocument => this.IsHdrDocument;

    float? IReadOnlyFileTypeHdrMetadata.ContentMaxLuminanceNits => this.ContentMaxLuminanceNits;

    float IReadOnlyFileTypeHdrMetadata.SceneReferredSdrWhiteLevelNits => this.SceneReferredSdrWhiteLevelNits;

    /// <summary>
    /// Cloning a transaction also gives a standalone FileTypeHdrMetadata holding the current
    /// snapshot.
    /// </summary>
    public IFileTypeHdrMetadata Clone()
    {
        return new FileTypeHdrMetadata(this);
    }

    object ICloneable.Clone() => this.Clone();

    void IInternalImpl.InternalImplementationOnly()
    {
        throw new NotImplementedException();
    }
}
