/*
 * Records one clone stamp stroke's settings on top of the shared brush-stroke changes: which user
 * colour it uses and the offset from each painted pixel to the pixel it copies. Colours and blend
 * mode are not stored fields. They are read from the drawing settings values each time they are
 * asked for. Equality and hashing add the two stored fields to the base's, so changes that differ
 * only in them compare unequal.
 */
using PaintDotNet.Brushes;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using PaintDotNet.Settings.App;
using PaintDotNet.Tools.BrushBase;
using System;
using System.Collections.Generic;

namespace PaintDotNet.Tools.CloneStamp;

/// <summary>
/// A clone stamp stroke: where it samples (the offset from each painted pixel to the pixel it
/// copies), the user colour whose alpha is the stamp's opacity, and the blend mode.
/// </summary>
[Serializable]
internal sealed class CloneStampToolChanges
    : BrushToolChangesBase<CloneStampToolChanges, CloneStampTool>
{
    public CloneStampToolChanges(
        string brushInfoSettingPath,
        IEnumerable<KeyValuePair<string, object?>> drawingSettingsValues,
        WhichUserColor whichUserColor,
        Point2Int32 sourceSamplingOffset,
        IEnumerable<BrushInputPoint> inputPoints,
        double currentHairWidth)
        : base(brushInfoSettingPath, drawingSettingsValues, inputPoints, currentHairWidth)
    {
        this.WhichUserColor = whichUserColor;
        this.SourceSamplingOffset = sourceSamplingOffset;
    }

    /// <summary>
    /// Builds changes for the same stroke with new input points, copying the user colour choice and
    /// sampling offset so the continued stroke keeps them.
    /// </summary>
    public CloneStampToolChanges(CloneStampToolChanges oldChanges, IEnumerable<BrushInputPoint> newInputPoints, double currentHairWidth)
        : base(oldChanges, newInputPoints, currentHairWidth)
    {
        this.WhichUserColor = oldChanges.WhichUserColor;
        this.SourceSamplingOffset = oldChanges.SourceSamplingOffset;
    }

    public WhichUserColor WhichUserColor { get; }

    public Point2Int32 SourceSamplingOffset { get; }

    public ColorBgra32 PrimaryColor => GetDrawingSettingValue(ToolSettings.Null.PrimaryColor);

    public ColorBgra32 SecondaryColor => GetDrawingSettingValue(ToolSettings.Null.SecondaryColor);

    /// <summary>
    /// Any value other than Primary picks the secondary colour.
    /// </summary>
    public ColorBgra32 Color => this.WhichUserColor == WhichUserColor.Primary ? this.PrimaryColor : this.SecondaryColor;

    public ContentBlendMode BlendMode => GetDrawingSettingValue(ToolSettings.Null.BlendMode);

    protected override bool OnEqualsT(CloneStampToolChanges other)
    {
        return base.OnEqualsT(other)
            && this.WhichUserColor == other.WhichUserColor
            && this.SourceSamplingOffset == other.SourceSamplingOffset;
    }

    /// <summary>
    /// Combines the same fields that OnEqualsT compares, so equal changes always produce the same
    /// hash.
    /// </summary>
    protected override int OnGetHashCodeT()
    {
        return HashCode.Combine(base.OnGetHashCodeT(), this.WhichUserColor, this.SourceSamplingOffset);
    }
}
