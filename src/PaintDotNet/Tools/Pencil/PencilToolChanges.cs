using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using PaintDotNet.Settings.App;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PaintDotNet.Tools.Pencil;

/// <summary>
/// A pencil stroke: the points the pointer went through (in canvas coordinates, in order), which of
/// the user's two colours it draws in, and the drawing settings it began with (colours and blend
/// mode). Each pointer move makes new changes with the points so far.
/// </summary>
[Serializable]
internal sealed class PencilToolChanges
    : TransactedToolChanges<PencilToolChanges, PencilTool>
{
    private readonly Point2Double[] points;

    public PencilToolChanges(
        IEnumerable<KeyValuePair<string, object>> drawingSettingsValues,
        WhichUserColor whichUserColor,
        IEnumerable<Point2Double> points)
        : base(drawingSettingsValues)
    {
        ArgumentNullException.ThrowIfNull(points);
        this.WhichUserColor = whichUserColor;
        this.points = points.ToArray();
    }

    public WhichUserColor WhichUserColor { get; }

    public IReadOnlyList<Point2Double> Points => this.points;

    public ColorBgra32 PrimaryColor => GetDrawingSettingValue(ToolSettings.Null.PrimaryColor);

    public ColorBgra32 SecondaryColor => GetDrawingSettingValue(ToolSettings.Null.SecondaryColor);

    /// <summary>
    /// The colour the stroke draws in.
    /// </summary>
    public ColorBgra32 Color => this.WhichUserColor == WhichUserColor.Primary ? this.PrimaryColor : this.SecondaryColor;

    public ContentBlendMode BlendMode => GetDrawingSettingValue(ToolSettings.Null.BlendMode);

    protected override bool OnEqualsT(PencilToolChanges other)
    {
        return this.WhichUserColor == other.WhichUserColor && this.points.AsSpan().SequenceEqual(other.points);
    }

    protected override int OnGetHashCodeT()
    {
        HashCode hash = default;
        hash.Add(this.WhichUserColor);
        foreach (Point2Double point in this.points)
        {
            hash.Add(point);
        }

        return hash.ToHashCode();
    }
}
