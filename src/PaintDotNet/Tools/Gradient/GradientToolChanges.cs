using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using PaintDotNet.Settings.App;

namespace PaintDotNet.Tools.Gradient;

/// <summary>
/// One gradient: the points the pointer put its start and end at (canvas coordinates), whether
/// its colours run the other way, whether its angle is held to steps of 15 degrees (Shift), which
/// of its handles is being dragged, and the drawing settings it began with (colours, type,
/// repetition, alpha-only, antialiasing, blend mode).
/// </summary>
[Serializable]
internal sealed class GradientToolChanges
    : TransactedToolChanges<GradientToolChanges, GradientTool>
{
    private const double AngleStepDegrees = 15;

    public GradientToolChanges(
        IEnumerable<KeyValuePair<string, object>> drawingSettingsValues,
        Point2Double pointerStartPoint,
        Point2Double pointerEndPoint,
        bool reverseColors,
        bool isAngleConstrained,
        bool isEditingStartPoint,
        bool isEditingEndPoint)
        : base(drawingSettingsValues)
    {
        this.PointerStartPoint = pointerStartPoint;
        this.PointerEndPoint = pointerEndPoint;
        this.ReverseColors = reverseColors;
        this.IsAngleConstrained = isAngleConstrained;
        this.IsEditingStartPoint = isEditingStartPoint;
        this.IsEditingEndPoint = isEditingEndPoint;
    }

    public Point2Double PointerStartPoint { get; }

    public Point2Double PointerEndPoint { get; }

    public bool ReverseColors { get; }

    public bool IsAngleConstrained { get; }

    public bool IsEditingStartPoint { get; }

    public bool IsEditingEndPoint { get; }

    /// <summary>
    /// The pointer's start point; with the angle constrained while the start handle is dragged,
    /// it is turned about the end point to the nearest step.
    /// </summary>
    public Point2Double GradientStartPoint => this.IsAngleConstrained && this.IsEditingStartPoint
        ? ConstrainAngle(this.PointerEndPoint, this.PointerStartPoint)
        : this.PointerStartPoint;

    /// <summary>
    /// The pointer's end point; with the angle constrained (and the start handle not the one
    /// dragged), it is turned about the start point to the nearest step.
    /// </summary>
    public Point2Double GradientEndPoint => this.IsAngleConstrained && !this.IsEditingStartPoint
        ? ConstrainAngle(this.PointerStartPoint, this.PointerEndPoint)
        : this.PointerEndPoint;

    public ColorBgra32 PrimaryColor => GetDrawingSettingValue(ToolSettings.Null.PrimaryColor);

    public ColorBgra32 SecondaryColor => GetDrawingSettingValue(ToolSettings.Null.SecondaryColor);

    /// <summary>
    /// The colour at the start point: the primary, or the secondary when reversed.
    /// </summary>
    public ColorBgra32 StartColor => this.ReverseColors ? this.SecondaryColor : this.PrimaryColor;

    public ColorBgra32 EndColor => this.ReverseColors ? this.PrimaryColor : this.SecondaryColor;

    public GradientType GradientType => GetDrawingSettingValue(ToolSettings.Null.Gradient.Type);

    public GradientRepeatType RepeatType => GetDrawingSettingValue(ToolSettings.Null.Gradient.RepeatType);

    public bool IsAlphaOnly => GetDrawingSettingValue(ToolSettings.Null.Gradient.IsAlphaOnly);

    public bool Antialiasing => GetDrawingSettingValue(ToolSettings.Null.Antialiasing);

    public ContentBlendMode BlendMode => GetDrawingSettingValue(ToolSettings.Null.BlendMode);

    public SelectionRenderingQuality SelectionRenderingQuality => GetDrawingSettingValue(ToolSettings.Null.SelectionRenderingQuality);

    /// <summary>
    /// <paramref name="point"/> turned about <paramref name="pivot"/> to the nearest multiple of
    /// the angle step, at the same distance.
    /// </summary>
    private static Point2Double ConstrainAngle(Point2Double pivot, Point2Double point)
    {
        double dx = point.X - pivot.X;
        double dy = point.Y - pivot.Y;
        double length = Math.Sqrt((dx * dx) + (dy * dy));
        double step = AngleStepDegrees * Math.PI / 180;
        double angle = Math.Round(Math.Atan2(dy, dx) / step) * step;
        return new Point2Double(pivot.X + (length * Math.Cos(angle)), pivot.Y + (length * Math.Sin(angle)));
    }

    protected override bool OnEqualsT(GradientToolChanges other)
    {
        return this.PointerStartPoint == other.PointerStartPoint
            && this.PointerEndPoint == other.PointerEndPoint
            && this.ReverseColors == other.ReverseColors
            && this.IsAngleConstrained == other.IsAngleConstrained
            && this.IsEditingStartPoint == other.IsEditingStartPoint
            && this.IsEditingEndPoint == other.IsEditingEndPoint;
    }

    protected override int OnGetHashCodeT()
    {
        return HashCode.Combine(this.PointerStartPoint, this.PointerEndPoint, this.ReverseColors, this.IsAngleConstrained, this.IsEditingStartPoint, this.IsEditingEndPoint);
    }
}
