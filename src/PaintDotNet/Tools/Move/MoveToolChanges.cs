using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using PaintDotNet.Settings.App;
using PaintDotNet.Tools.Controls;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace PaintDotNet.Tools.Move;

/// <summary>
/// One move: the bounds of what is moved as the selection holds it (BaseBounds, before its
/// BaseTransform, the selection's interim transform when the move began), the transform the
/// finished edits give it (DeltaTransform) and the one of the edit in progress (EditTransform),
/// where the pixels come from (the layer, or a pasted bitmap, kept under a persistence key so that
/// the changes that follow carry it by key), whether a copy stays behind, the mode of the edit, the
/// offset of the rotation anchor, and the drawing settings it began with (interpolation, gamma,
/// the selection's rendering quality). Content and selection end up under FinalTransform.
/// </summary>
[Serializable]
internal sealed class MoveToolChanges
    : TransactedToolChanges<MoveToolChanges, MoveTool>
{
    private static readonly ConcurrentDictionary<Guid, WeakReference<IBitmap<ColorBgra32>>> bitmaps = new();
    private static readonly ConcurrentDictionary<Guid, WeakReference<IColorProfile>> colorProfiles = new();

    [NonSerialized]
    private readonly IBitmap<ColorBgra32>? bitmap;

    [NonSerialized]
    private readonly IColorProfile? colorProfile;

    /// <summary>
    /// Changes that carry a bitmap (a paste) or none (<paramref name="bitmap"/> null: the layer's
    /// pixels); the bitmap and its colour profile are kept under new persistence keys.
    /// </summary>
    public MoveToolChanges(
        IEnumerable<KeyValuePair<string, object>> drawingSettingsValues,
        MoveToolPixelSource pixelSource,
        IBitmap<ColorBgra32>? bitmap,
        IColorProfile? colorProfile,
        bool leaveCopyBehind,
        RectDouble baseBounds,
        Matrix3x2Double baseTransform,
        Matrix3x2Double deltaTransform,
        TransformEditingMode editingMode,
        Matrix3x2Double editTransform,
        Vector2Double rotationAnchorOffset,
        long rendererContextID)
        : this(
            drawingSettingsValues,
            pixelSource,
            bitmap is null ? Guid.Empty : Guid.NewGuid(),
            colorProfile is null ? Guid.Empty : Guid.NewGuid(),
            leaveCopyBehind,
            baseBounds,
            baseTransform,
            deltaTransform,
            editingMode,
            editTransform,
            rotationAnchorOffset,
            rendererContextID)
    {
        if (bitmap is not null)
        {
            this.bitmap = bitmap;
            bitmaps[this.BitmapSourcePersistenceKey] = new WeakReference<IBitmap<ColorBgra32>>(bitmap);
        }

        if (colorProfile is not null)
        {
            this.colorProfile = colorProfile;
            colorProfiles[this.ColorProfileBytesPersistenceKey] = new WeakReference<IColorProfile>(colorProfile);
        }
    }

    /// <summary>
    /// Changes that follow others: the bitmap and colour profile are those kept under the keys.
    /// A renderer context ID of 0 (none) gets a new one.
    /// </summary>
    public MoveToolChanges(
        IEnumerable<KeyValuePair<string, object>> drawingSettingsValues,
        MoveToolPixelSource pixelSource,
        Guid bitmapSourcePersistenceKey,
        Guid colorProfileBytesPersistenceKey,
        bool leaveCopyBehind,
        RectDouble baseBounds,
        Matrix3x2Double baseTransform,
        Matrix3x2Double deltaTransform,
        TransformEditingMode editingMode,
        Matrix3x2Double editTransform,
        Vector2Double rotationAnchorOffset,
        long rendererContextID)
        : base(drawingSettingsValues)
    {
        if (pixelSource == MoveToolPixelSource.Bitmap && bitmapSourcePersistenceKey == Guid.Empty)
        {
            throw new ArgumentException("the pixels of a bitmap source need the bitmap's persistence key", nameof(bitmapSourcePersistenceKey));
        }

        this.PixelSource = pixelSource;
        this.BitmapSourcePersistenceKey = bitmapSourcePersistenceKey;
        this.ColorProfileBytesPersistenceKey = colorProfileBytesPersistenceKey;
        this.LeaveCopyBehind = leaveCopyBehind;
        this.BaseBounds = baseBounds;
        this.BaseTransform = baseTransform;
        this.DeltaTransform = deltaTransform;
        this.EditingMode = editingMode;
        this.EditTransform = editTransform;
        this.RotationAnchorOffset = rotationAnchorOffset;
        this.RendererContextID = rendererContextID != 0 ? rendererContextID : MoveToolLayerOverlayContext.CreateID();

        if (bitmapSourcePersistenceKey != Guid.Empty
            && bitmaps.TryGetValue(bitmapSourcePersistenceKey, out WeakReference<IBitmap<ColorBgra32>>? weakBitmap))
        {
            weakBitmap.TryGetTarget(out this.bitmap);
        }

        if (colorProfileBytesPersistenceKey != Guid.Empty
            && colorProfiles.TryGetValue(colorProfileBytesPersistenceKey, out WeakReference<IColorProfile>? weakProfile))
        {
            weakProfile.TryGetTarget(out this.colorProfile);
        }
    }

    public MoveToolPixelSource PixelSource { get; }

    public Guid BitmapSourcePersistenceKey { get; }

    public Guid ColorProfileBytesPersistenceKey { get; }

    /// <summary>
    /// The pasted pixels (with a bitmap source), laid out over BaseBounds; null with the layer as
    /// source.
    /// </summary>
    public IBitmap<ColorBgra32>? Bitmap => this.bitmap;

    /// <summary>
    /// The colour profile of the pasted pixels; null for the document's.
    /// </summary>
    public IColorProfile? ColorProfile => this.colorProfile;

    public bool LeaveCopyBehind { get; }

    public RectDouble BaseBounds { get; }

    public Matrix3x2Double BaseTransform { get; }

    public Matrix3x2Double DeltaTransform { get; }

    public TransformEditingMode EditingMode { get; }

    public Matrix3x2Double EditTransform { get; }

    public Vector2Double RotationAnchorOffset { get; }

    public long RendererContextID { get; }

    /// <summary>
    /// Where the moved content and the selection end up: the base transform, then the finished
    /// edits, then the edit in progress.
    /// </summary>
    public Matrix3x2Double FinalTransform => this.BaseTransform * this.DeltaTransform * this.EditTransform;

    public MoveToolInterpolationMode InterpolationMode => GetDrawingSettingValue(ToolSettings.Null.MoveToolInterpolationMode);

    public ToolGammaMode GammaMode => GetDrawingSettingValue(ToolSettings.Null.GammaMode);

    public SelectionRenderingQuality SelectionRenderingQuality => GetDrawingSettingValue(ToolSettings.Null.SelectionRenderingQuality);

    /// <summary>
    /// The pixels the moved content may cover where it ends up.
    /// </summary>
    public RectInt32 GetMaxRenderBounds()
    {
        return this.FinalTransform.Transform(this.BaseBounds).Int32Bound;
    }

    protected override bool OnEqualsT(MoveToolChanges other)
    {
        return this.PixelSource == other.PixelSource
            && this.BitmapSourcePersistenceKey == other.BitmapSourcePersistenceKey
            && this.ColorProfileBytesPersistenceKey == other.ColorProfileBytesPersistenceKey
            && this.LeaveCopyBehind == other.LeaveCopyBehind
            && this.BaseBounds == other.BaseBounds
            && this.BaseTransform == other.BaseTransform
            && this.DeltaTransform == other.DeltaTransform
            && this.EditingMode == other.EditingMode
            && this.EditTransform == other.EditTransform
            && this.RotationAnchorOffset == other.RotationAnchorOffset
            && this.RendererContextID == other.RendererContextID;
    }

    protected override int OnGetHashCodeT()
    {
        HashCode hash = new();
        hash.Add(this.PixelSource);
        hash.Add(this.BitmapSourcePersistenceKey);
        hash.Add(this.LeaveCopyBehind);
        hash.Add(this.BaseBounds);
        hash.Add(this.BaseTransform);
        hash.Add(this.DeltaTransform);
        hash.Add(this.EditingMode);
        hash.Add(this.EditTransform);
        hash.Add(this.RotationAnchorOffset);
        hash.Add(this.RendererContextID);
        return hash.ToHashCode();
    }
}
