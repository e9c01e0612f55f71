/*
 * Records one paint-brush stroke: the base class holds the brush-settings snapshot and input
 * points, and this class adds which user color the stroke paints with. Color, fill, hatch and
 * blend properties are read from the stored drawing-setting values. The second constructor
 * continues an earlier stroke with new points and carries its color choice forward.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using PaintDotNet.Brushes;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using PaintDotNet.Settings;
using PaintDotNet.Settings.App;
using PaintDotNet.Tools.BrushBase;

namespace PaintDotNet.Tools.PaintBrush;

[Serializable]
internal sealed class PaintBrushToolChanges
    : BrushToolChangesBase<PaintBrushToolChanges, PaintBrushTool>
{
    public ColorBgra32 PrimaryColor
    {
        get
        {
            return GetDrawingSettingValue(ToolSettings.Null.PrimaryColor);
        }
    }

    public ColorBgra32 SecondaryColor
    {
        get
        {
            return GetDrawingSettingValue(ToolSettings.Null.SecondaryColor);
        }
    }

    /// <summary>
    /// With Primary, the foreground is PrimaryColor and the background is SecondaryColor; any other
    /// value swaps them.
    /// </summary>
    public ColorBgra32 ForegroundColor
    {
        get => WhichUserColor == WhichUserColor.Primary
            ? PrimaryColor
            : SecondaryColor;
    }

    public ColorBgra32 BackgroundColor
    {
        get => WhichUserColor == WhichUserColor.Primary
            ? SecondaryColor
            : PrimaryColor;
    }

    /// <summary>
    /// Set only by the constructors, so each instance keeps the color choice it was created with.
    /// </summary>
    public WhichUserColor WhichUserColor { get; private set; }

    public BrushFillType BrushFillType
    {
        get
        {
            return GetDrawingSettingValue(ToolSettings.Null.Brush.FillType);
        }
    }

    public HatchStyle HatchStyle
    {
        get
        {
            return GetDrawingSettingValue(ToolSettings.Null.Brush.FillHatchStyle);
        }
    }

    public ContentBlendMode BlendMode
    {
        get
        {
            return GetDrawingSettingValue(ToolSettings.Null.BlendMode);
        }
    }

    public PaintBrushToolChanges(
        string brushInfoSettingPath,
        IEnumerable<KeyValuePair<string, object>> drawingSettingsValues,
        WhichUserColor whichUserColor,
        IEnumerable<BrushInputPoint> inputPoints,
        double currentHairWidth)
        : base(brushInfoSettingPath, drawingSettingsValues, inputPoints, currentHairWidth)
    {
        WhichUserColor = whichUserColor;
    }

    /// <summary>
    /// Builds on an earlier instance with new input points and copies WhichUserColor from it, so a
    /// continued stroke keeps the same color.
    /// </summary>
    public PaintBrushToolChanges(
        PaintBrushToolChanges oldChanges,
        IEnumerable<BrushInputPoint> newInputPoints,
        double currentHairWidth)
        : base(oldChanges, newInputPoints, currentHairWidth)
    {
        WhichUserColor = oldChanges.WhichUserColor;
    }
}
