using System;
using System.Runtime.InteropServices;
using PaintDotNet.Direct2D;

namespace PaintDotNet.Direct2D1;

/// <summary>
/// How a stroke's ends, joins and dashes are drawn. The fields are laid out as in
/// <c>D2D1_STROKE_STYLE_PROPERTIES1</c>, so the factory passes a pointer to one straight to the
/// native call.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public readonly struct StrokeStyleProperties
    : IEquatable<StrokeStyleProperties>
{
    /// <summary>
    /// The native default miter limit.
    /// </summary>
    public const float DefaultMiterLimit = 10.0f;

    private readonly CapStyle startCap;
    private readonly CapStyle endCap;
    private readonly CapStyle dashCap;
    private readonly LineJoin lineJoin;
    private readonly float miterLimit;
    private readonly DashStyle dashStyle;
    private readonly float dashOffset;
    private readonly StrokeTransformType transformType;

    public CapStyle StartCap => this.startCap;

    public CapStyle EndCap => this.endCap;

    public CapStyle DashCap => this.dashCap;

    public LineJoin LineJoin => this.lineJoin;

    /// <summary>
    /// The limit on the ratio of the miter length to half the stroke width, for
    /// <see cref="LineJoin.Miter"/> and <see cref="LineJoin.MiterOrBevel"/> joins.
    /// </summary>
    public float MiterLimit => this.miterLimit;

    public DashStyle DashStyle => this.dashStyle;

    /// <summary>
    /// Where in the dash sequence the stroke starts, in multiples of the stroke width.
    /// </summary>
    public float DashOffset => this.dashOffset;

    public StrokeTransformType TransformType => this.transformType;

    public StrokeStyleProperties(
        CapStyle startCap,
        CapStyle endCap,
        CapStyle dashCap,
        LineJoin lineJoin,
        float miterLimit,
        DashStyle dashStyle,
        float dashOffset,
        StrokeTransformType transformType = StrokeTransformType.Normal)
    {
        this.startCap = startCap;
        this.endCap = endCap;
        this.dashCap = dashCap;
        this.lineJoin = lineJoin;
        this.miterLimit = miterLimit;
        this.dashStyle = dashStyle;
        this.dashOffset = dashOffset;
        this.transformType = transformType;
    }

    public bool Equals(StrokeStyleProperties other)
    {
        return this.startCap == other.startCap
            && this.endCap == other.endCap
            && this.dashCap == other.dashCap
            && this.lineJoin == other.lineJoin
            && this.miterLimit.Equals(other.miterLimit)
            && this.dashStyle == other.dashStyle
            && this.dashOffset.Equals(other.dashOffset)
            && this.transformType == other.transformType;
    }

    public override bool Equals(object? obj) => obj is StrokeStyleProperties other && Equals(other);

    public override int GetHashCode()
    {
        return HashCode.Combine(
            HashCode.Combine(this.startCap, this.endCap, this.dashCap, this.lineJoin),
            HashCode.Combine(this.miterLimit, this.dashStyle, this.dashOffset, this.transformType));
    }

    public static bool operator ==(StrokeStyleProperties left, StrokeStyleProperties right) => left.Equals(right);

    public static bool operator !=(StrokeStyleProperties left, StrokeStyleProperties right) => !left.Equals(right);
}
