using PaintDotNet.Brushes;
using PaintDotNet.Controls;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using PaintDotNet.Resources;
using PaintDotNet.Settings;
using PaintDotNet.Tools.BrushBase;
using System.Collections.Generic;
using System.Linq;
using ModifierKeys = PaintDotNet.UI.Input.ModifierKeys;
using PointerEventArgs = PaintDotNet.UI.Input.PointerEventArgs;

namespace PaintDotNet.Tools.CloneStamp;

/// <summary>
/// Copies pixels of the active layer along brush strokes: Ctrl+click sets where the copying starts
/// (the origin); the first stroke after that fixes the offset from the stroke's start to the origin,
/// and every stroke copies from its pixels displaced by that offset until the next Ctrl+click. The
/// pixels are read as they were when the stroke began, so a stroke never copies itself.
/// </summary>
internal sealed class CloneStampTool
    : BrushToolBase<CloneStampTool, CloneStampToolChanges, CloneStampToolUI>
{
    private Point2Int32? origin;
    private Point2Int32? samplingOffset;
    private Surface? strokeSampleSurface;

    public CloneStampTool(DocumentWorkspace docWorkspace)
        : base(
            docWorkspace,
            "Icons.CloneStampToolIcon",
            PdnResources.GetString("CloneStampTool.Name"),
            PdnResources.GetString("CloneStampTool.HelpText"),
            'l',
            false,
            ToolBarConfigItems.BrushSize | ToolBarConfigItems.Antialiasing | ToolBarConfigItems.BlendMode)
    {
    }

    protected override IEnumerable<Setting> OnGetDrawingSettings()
    {
        return base.OnGetDrawingSettings().Concat([ToolSettings.BlendMode]);
    }

    protected override bool OnStrokeBeginning(PointerEventArgs e, BrushInputPoint point)
    {
        Point2Int32 pixel = Point2Int32.Floor(point.Position);

        if (this.PresentationSource.PrimaryKeyboardDevice.Modifiers.HasFlag(ModifierKeys.Control))
        {
            this.origin = pixel;
            this.samplingOffset = null;
            return false;
        }

        if (this.origin is not Point2Int32 origin)
        {
            return false;
        }

        this.samplingOffset ??= new Point2Int32(origin.X - pixel.X, origin.Y - pixel.Y);

        this.strokeSampleSurface?.Dispose();
        this.strokeSampleSurface = ((BitmapLayer)this.ActiveLayer).Surface.Clone();
        return true;
    }

    protected override CloneStampToolChanges CreateChanges(
        IEnumerable<KeyValuePair<string, object?>> drawingSettingsValues,
        WhichUserColor whichUserColor,
        IEnumerable<BrushInputPoint> inputPoints,
        double currentHairWidth)
    {
        return new CloneStampToolChanges(
            this.BrushInfoSetting.Path,
            drawingSettingsValues,
            whichUserColor,
            this.samplingOffset ?? default,
            inputPoints,
            currentHairWidth);
    }

    protected override CloneStampToolChanges CreateChanges(CloneStampToolChanges oldChanges, IEnumerable<BrushInputPoint> newInputPoints, double currentHairWidth)
    {
        return new CloneStampToolChanges(oldChanges, newInputPoints, currentHairWidth);
    }

    protected override IEnumerable<IMaskedBitmapSource> OnCreateContentSources(BitmapLayer layer, CloneStampToolChanges changes)
    {
        // Changes given back by the history have no stroke copy; they read the layer as it is.
        using IBitmapSource<ColorBgra32> sampleSource = this.strokeSampleSurface is Surface surface
            ? surface.CreateSharedBitmap()
            : GetSampleSource(layer, false);

        return [new CloneStampToolContentSource(sampleSource, changes)];
    }

    protected override ContentBlendMode OnGetContentBlendMode(CloneStampToolChanges changes)
    {
        return changes.BlendMode;
    }

    protected override void OnDeactivated()
    {
        base.OnDeactivated();
        this.strokeSampleSurface?.Dispose();
        this.strokeSampleSurface = null;
    }
}
