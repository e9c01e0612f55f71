using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using PaintDotNet.Settings.App;
using System.Collections.Concurrent;
using System.Drawing.Drawing2D;

namespace PaintDotNet.Tools.PaintBucket;

/// <summary>
/// One fill of the paint bucket: the point it starts from (canvas coordinates), which user colour
/// it fills with, the drawing settings it began with (colours, fill, flood mode, tolerance, blend
/// mode ...) with the overrides of the keys held at the click (Shift: global; Ctrl: all layers),
/// and the selection's clipping mask as it was at the click. The mask is known to later changes
/// of the same fill (a moved origin) by its persistence key.
/// </summary>
[Serializable]
internal sealed class PaintBucketToolChanges
    : TransactedToolChanges<PaintBucketToolChanges, PaintBucketTool>
{
    private static readonly ConcurrentDictionary<Guid, WeakReference<GeometryList>> clippingMasks = new();

    [NonSerialized]
    private readonly GeometryList? clippingMask;

    public PaintBucketToolChanges(
        IEnumerable<KeyValuePair<string, object>> drawingSettingsValues,
        Point2Double originPoint,
        FloodMode? floodModeOverride,
        bool? sampleAllLayersOverride,
        WhichUserColor whichUserColor,
        GeometryList clippingMask)
        : this(drawingSettingsValues, originPoint, floodModeOverride, sampleAllLayersOverride, whichUserColor, Guid.NewGuid(), clippingMask)
    {
    }

    /// <summary>
    /// With a null <paramref name="clippingMask"/>, the mask is the one kept under
    /// <paramref name="clippingMaskPersistenceKey"/> (that of the changes this one follows).
    /// </summary>
    public PaintBucketToolChanges(
        IEnumerable<KeyValuePair<string, object>> drawingSettingsValues,
        Point2Double originPoint,
        FloodMode? floodModeOverride,
        bool? sampleAllLayersOverride,
        WhichUserColor whichUserColor,
        Guid clippingMaskPersistenceKey,
        GeometryList? clippingMask)
        : base(drawingSettingsValues)
    {
        this.OriginPoint = originPoint;
        this.FloodModeOverride = floodModeOverride;
        this.SampleAllLayersOverride = sampleAllLayersOverride;
        this.WhichUserColor = whichUserColor;
        this.ClippingMaskPersistenceKey = clippingMaskPersistenceKey;

        if (clippingMask is not null)
        {
            this.clippingMask = clippingMask;
            clippingMasks[clippingMaskPersistenceKey] = new WeakReference<GeometryList>(clippingMask);
        }
        else if (clippingMasks.TryGetValue(clippingMaskPersistenceKey, out WeakReference<GeometryList>? weakMask)
            && weakMask.TryGetTarget(out GeometryList? keptMask))
        {
            this.clippingMask = keptMask;
        }
    }

    public Point2Double OriginPoint { get; }

    /// <summary>
    /// The pixel the fill starts from.
    /// </summary>
    public Point2Double OriginPointFloor => new(Math.Floor(this.OriginPoint.X), Math.Floor(this.OriginPoint.Y));

    public FloodMode? FloodModeOverride { get; }

    public bool? SampleAllLayersOverride { get; }

    public WhichUserColor WhichUserColor { get; }

    public Guid ClippingMaskPersistenceKey { get; }

    /// <summary>
    /// The selection's outline at the click (empty: no selection, the whole layer).
    /// </summary>
    public GeometryList? ClippingMask => this.clippingMask;

    public ColorBgra32 PrimaryColor => GetDrawingSettingValue(ToolSettings.Null.PrimaryColor);

    public ColorBgra32 SecondaryColor => GetDrawingSettingValue(ToolSettings.Null.SecondaryColor);

    /// <summary>
    /// The colour the fill is made of; the other one is the hatch's background.
    /// </summary>
    public ColorBgra32 ForegroundColor => this.WhichUserColor == WhichUserColor.Primary ? this.PrimaryColor : this.SecondaryColor;

    public ColorBgra32 BackgroundColor => this.WhichUserColor == WhichUserColor.Primary ? this.SecondaryColor : this.PrimaryColor;

    public BrushFillType BrushFillType => GetDrawingSettingValue(ToolSettings.Null.Brush.FillType);

    public HatchStyle HatchStyle => GetDrawingSettingValue(ToolSettings.Null.Brush.FillHatchStyle);

    public FloodMode FloodMode => this.FloodModeOverride ?? GetDrawingSettingValue(ToolSettings.Null.FloodMode);

    /// <summary>
    /// How far (0 to 1) a pixel's colour may be from the origin's and still be filled.
    /// </summary>
    public float Tolerance => GetDrawingSettingValue(ToolSettings.Null.Tolerance);

    public ToleranceAlphaMode ToleranceAlphaMode => GetDrawingSettingValue(ToolSettings.Null.ToleranceAlphaMode);

    public bool SampleAllLayers => this.SampleAllLayersOverride ?? GetDrawingSettingValue(ToolSettings.Null.SampleAllLayers);

    public bool Antialiasing => GetDrawingSettingValue(ToolSettings.Null.Antialiasing);

    public ContentBlendMode BlendMode => GetDrawingSettingValue(ToolSettings.Null.BlendMode);

    public SelectionRenderingQuality SelectionRenderingQuality => GetDrawingSettingValue(ToolSettings.Null.SelectionRenderingQuality);

    protected override bool OnEqualsT(PaintBucketToolChanges other)
    {
        return this.OriginPoint == other.OriginPoint
            && this.FloodModeOverride == other.FloodModeOverride
            && this.SampleAllLayersOverride == other.SampleAllLayersOverride
            && this.WhichUserColor == other.WhichUserColor
            && this.ClippingMaskPersistenceKey == other.ClippingMaskPersistenceKey;
    }

    protected override int OnGetHashCodeT()
    {
        return HashCode.Combine(this.OriginPoint, this.FloodModeOverride, this.SampleAllLayersOverride, this.WhichUserColor, this.ClippingMaskPersistenceKey);
    }
}
