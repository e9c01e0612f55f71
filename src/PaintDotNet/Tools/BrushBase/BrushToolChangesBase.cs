using PaintDotNet.Brushes;
using PaintDotNet.Rendering;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PaintDotNet.Tools.BrushBase;

/// <summary>
/// A brush stroke: the drawing settings it began with (among them the brush, at the setting path
/// given), the input points so far and the brush stamps placed along them. Extending a stroke with
/// new points makes new changes that share the stroke's point list, path and render cache (they
/// only grow); each changes keeps the snapshot of the path taken when it was made, so older
/// changes go on showing the stroke as it was then.
/// </summary>
[Serializable]
internal abstract class BrushToolChangesBase<TDerived, TTool>
    : TransactedToolChanges<TDerived, TTool>
    where TDerived : BrushToolChangesBase<TDerived, TTool>
{
    /// <summary>
    /// The stamps are sorted into tiles of 64 pixels for the redraw of one region.
    /// </summary>
    private const int sortingTileEdgeLog2 = 6;

    private readonly string brushInfoSettingPath;
    private readonly UIBrushInputPointList inputPoints;
    private readonly int inputPointCount;
    private readonly SampledBrushStrokePath strokePath;
    private readonly BrushStrokeRenderCache renderCache;
    private readonly ISampledBrushStrokePathSnapshot strokePathSnapshot;

    protected BrushToolChangesBase(
        string brushInfoSettingPath,
        IEnumerable<KeyValuePair<string, object?>> drawingSettingsValues,
        IEnumerable<BrushInputPoint> inputPoints,
        double currentHairWidth)
        : base(drawingSettingsValues!)
    {
        ArgumentNullException.ThrowIfNull(brushInfoSettingPath);
        ArgumentNullException.ThrowIfNull(inputPoints);
        this.brushInfoSettingPath = brushInfoSettingPath;

        BrushInfo brushInfo = (BrushInfo)this.DrawingSettingsValues[brushInfoSettingPath];
        PdnBrush brush = BrushManager.CreateBrush(brushInfo);
        SampledBrushRenderer renderer = (SampledBrushRenderer)brush.CreateRenderer(this.DrawingSettingsValues);

        this.inputPoints = new UIBrushInputPointList();
        this.inputPoints.AddRange(inputPoints, currentHairWidth);
        this.inputPointCount = this.inputPoints.Count;
        this.strokePath = new SampledBrushStrokePath(
            renderer,
            this.inputPoints,
            enablePressure: true,
            InputPathSmoothing.Disabled,
            BrushStrokeLengthMetric.Euclidean,
            sortingTileEdgeLog2);
        this.renderCache = new BrushStrokeRenderCache();
        this.strokePathSnapshot = this.strokePath.GetSnapshot();
    }

    protected BrushToolChangesBase(TDerived oldChanges, IEnumerable<BrushInputPoint> newInputPoints, double currentHairWidth)
        : base(oldChanges.DrawingSettingsValues)
    {
        ArgumentNullException.ThrowIfNull(newInputPoints);
        this.brushInfoSettingPath = oldChanges.brushInfoSettingPath;
        this.inputPoints = oldChanges.inputPoints;

        // The list may only grow from the end of the changes it extends.
        if (this.inputPoints.Count != oldChanges.inputPointCount)
        {
            throw new InvalidOperationException("the stroke was extended from other changes already");
        }

        this.inputPoints.AddRange(newInputPoints, currentHairWidth);
        this.inputPointCount = this.inputPoints.Count;
        this.strokePath = oldChanges.strokePath;
        this.renderCache = oldChanges.renderCache;
        this.strokePathSnapshot = this.strokePath.GetSnapshot();
    }

    public ISampledBrushStrokePathSnapshot SampledBrushStrokePathSnapshot => this.strokePathSnapshot;

    public BrushStrokeRenderCache RenderCache => this.renderCache;

    /// <summary>
    /// The pixels that changed from <paramref name="oldChanges"/> to these (both of one stroke):
    /// the old wet stamps, which may have moved, and every stamp that was not dry in the old ones.
    /// Changes of another stroke (or none) give all of these changes' stamps.
    /// </summary>
    public RectInt32 GetDifferentialRenderBounds(TDerived? oldChanges)
    {
        ISampledBrushStrokePathSnapshot newSnapshot = this.strokePathSnapshot;
        RectDouble bounds;
        int firstNewSampleIndex;

        if (oldChanges is null || !oldChanges.strokePathSnapshot.IsFromSameSource(newSnapshot))
        {
            bounds = RectDouble.Empty;
            firstNewSampleIndex = 0;
        }
        else
        {
            bounds = oldChanges.strokePathSnapshot.WetRenderBounds;
            firstNewSampleIndex = oldChanges.strokePathSnapshot.StrokeSamples.WetStartIndex;
        }

        var samples = newSnapshot.StrokeSamples;

        for (int i = firstNewSampleIndex, count = samples.Count; i < count; ++i)
        {
            bounds = RectDouble.Union(bounds, newSnapshot.BrushRenderer.GetSpriteBounds(samples[i]));
        }

        if (bounds.IsEmpty)
        {
            return RectInt32.Empty;
        }

        // One pixel more on each side for the antialiased rim.
        return RectInt32.Inflate(bounds.Int32Bound, 1, 1);
    }

    protected override bool OnEqualsT(TDerived other)
    {
        return ReferenceEquals(this.inputPoints, other.inputPoints)
            && this.inputPointCount == other.inputPointCount
            && this.brushInfoSettingPath == other.brushInfoSettingPath;
    }

    protected override int OnGetHashCodeT()
    {
        return HashCode.Combine(this.inputPointCount, this.brushInfoSettingPath);
    }
}
