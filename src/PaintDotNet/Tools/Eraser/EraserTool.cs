using PaintDotNet.Brushes;
using PaintDotNet.Controls;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using PaintDotNet.Resources;
using PaintDotNet.Tools.BrushBase;
using System.Collections.Generic;

namespace PaintDotNet.Tools.Eraser;

/// <summary>
/// Erases along brush strokes: the stroke's coverage (scaled by the colour's alpha) makes the
/// layer's pixels transparent, whatever the blend mode chosen.
/// </summary>
internal sealed class EraserTool
    : BrushToolBase<EraserTool, EraserToolChanges, EraserToolUI>
{
    public EraserTool(DocumentWorkspace docWorkspace)
        : base(
            docWorkspace,
            "Icons.EraserToolIcon",
            PdnResources.GetString("EraserTool.Name"),
            PdnResources.GetString("EraserTool.HelpText"),
            'e',
            false,
            ToolBarConfigItems.BrushSize | ToolBarConfigItems.Antialiasing)
    {
    }

    protected override EraserToolChanges CreateChanges(
        IEnumerable<KeyValuePair<string, object?>> drawingSettingsValues,
        WhichUserColor whichUserColor,
        IEnumerable<BrushInputPoint> inputPoints,
        double currentHairWidth)
    {
        return new EraserToolChanges(this.BrushInfoSetting.Path, drawingSettingsValues, whichUserColor, inputPoints, currentHairWidth);
    }

    protected override EraserToolChanges CreateChanges(EraserToolChanges oldChanges, IEnumerable<BrushInputPoint> newInputPoints, double currentHairWidth)
    {
        return new EraserToolChanges(oldChanges, newInputPoints, currentHairWidth);
    }

    protected override IEnumerable<IMaskedBitmapSource> OnCreateContentSources(BitmapLayer layer, EraserToolChanges changes)
    {
        yield return new EraserToolContentSource(layer.Size, changes);
    }

    /// <summary>
    /// The transparent content replaces the layer in proportion to the coverage.
    /// </summary>
    protected override ContentBlendMode OnGetContentBlendMode(EraserToolChanges changes)
    {
        return ContentBlendMode.Overwrite;
    }
}
