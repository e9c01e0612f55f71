using System;
using PaintDotNet.Direct2D1;
using CapStyle = PaintDotNet.Direct2D.CapStyle;

namespace PaintDotNet.UI.Media;

/// <summary>
/// Creates Direct2D stroke styles from the UI's pen cap and join values, whose numeric values are
/// those of Direct2D's cap style and line join.
/// </summary>
internal static class Direct2DFactoryStrokeStyleExtensions
{
    public static IStrokeStyle CreateStrokeStyle(
        this IDirect2DFactory factory,
        PenLineCap lineStartCap,
        PenLineCap lineEndCap,
        PenLineCap dashCap,
        PenLineJoin lineJoin,
        float miterLimit,
        PaintDotNet.Direct2D.DashStyle dashStyle,
        float dashOffset,
        ReadOnlySpan<float> dashes,
        StrokeTransformType transformType)
    {
        return factory.CreateStrokeStyle(
            (CapStyle)lineStartCap,
            (CapStyle)lineEndCap,
            (CapStyle)dashCap,
            (LineJoin)lineJoin,
            miterLimit,
            dashStyle,
            dashOffset,
            dashes,
            transformType);
    }
}
