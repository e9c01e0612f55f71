/*
 * Supplies the paint brush's parts to the brush tool base, whose constructor receives its icon,
 * its localized name and help text, the 'b' shortcut, and toolbar items that include blend mode.
 * Stroke changes are built either from the brush setting's path, the drawing-setting values, the
 * user colour, the input points and the hair width, or from earlier changes plus new points. Each
 * layer then gets one content source of the layer's size for those changes, and that source is
 * blended with the mode the changes carry.
 */
using PaintDotNet.Brushes;
using PaintDotNet.Controls;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using PaintDotNet.Resources;
using PaintDotNet.Settings;
using PaintDotNet.Settings.App;
using PaintDotNet.Tools.BrushBase;
using System.Collections.Generic;
using System.Linq;

namespace PaintDotNet.Tools.PaintBrush;

/// <summary>
/// Paints brush strokes in the user's colour (or its hatch with the other colour), in the blend
/// mode chosen.
/// </summary>
internal sealed class PaintBrushTool
    : BrushToolBase<PaintBrushTool, PaintBrushToolChanges, PaintBrushToolUI>
{
    public PaintBrushTool(DocumentWorkspace docWorkspace)
        : base(
            docWorkspace,
            "Icons.PaintBrushToolIcon",
            PdnResources.GetString("PaintBrushTool.Name"),
            PdnResources.GetString("PaintBrushTool.HelpText"),
            'b',
            false,
            ToolBarConfigItems.BrushSize | ToolBarConfigItems.BrushFill | ToolBarConfigItems.Antialiasing | ToolBarConfigItems.BlendMode)
    {
    }

    protected override IEnumerable<Setting> OnGetDrawingSettings()
    {
        // Blend mode is appended after the base's drawing settings rather than replacing any of
        // them.
        return base.OnGetDrawingSettings().Concat([ToolSettings.BlendMode]);
    }

    protected override PaintBrushToolChanges CreateChanges(
        IEnumerable<KeyValuePair<string, object?>> drawingSettingsValues,
        WhichUserColor whichUserColor,
        IEnumerable<BrushInputPoint> inputPoints,
        double currentHairWidth)
    {
        return new PaintBrushToolChanges(this.BrushInfoSetting.Path, drawingSettingsValues!, whichUserColor, inputPoints, currentHairWidth);
    }

    /// <summary>
    /// Builds from the old changes instead of from the settings, so only the points and the hair
    /// width are new arguments.
    /// </summary>
    protected override PaintBrushToolChanges CreateChanges(PaintBrushToolChanges oldChanges, IEnumerable<BrushInputPoint> newInputPoints, double currentHairWidth)
    {
        return new PaintBrushToolChanges(oldChanges, newInputPoints, currentHairWidth);
    }

    protected override IEnumerable<IMaskedBitmapSource> OnCreateContentSources(BitmapLayer layer, PaintBrushToolChanges changes)
    {
        yield return new PaintBrushToolContentSource(layer.Size, changes);
    }

    protected override ContentBlendMode OnGetContentBlendMode(PaintBrushToolChanges changes)
    {
        return changes.BlendMode;
    }
}
