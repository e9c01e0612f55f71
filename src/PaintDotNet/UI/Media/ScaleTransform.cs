using PaintDotNet.Direct2D1;
using PaintDotNet.Rendering;
using PaintDotNet.Serialization;
using PaintDotNet.Windows;
using PaintDotNet.Windows.Media;
using System.Buffers;
using System.ComponentModel.Design.Serialization;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Markup;

namespace PaintDotNet.UI.Media;

/// <summary>
/// Provides a transformation that scales an object.
/// </summary>
public sealed class ScaleTransform
    : Transform
{
    /// <summary>
    /// Identifies the <see cref="ScaleX" /> dependency property.
    /// </summary>
    public static readonly DependencyProperty ScaleXProperty = DependencyProperty.Register(
        nameof(ScaleX),
        typeof(double),
        typeof(ScaleTransform),
        new PropertyMetadata(1.0.GetBoxed()));

    /// <summary>
    /// Identifies the <see cref="ScaleY" /> dependency property.
    /// </summary>
    public static readonly DependencyProperty ScaleYProperty = DependencyProperty.Register(
        nameof(ScaleY),
        typeof(double),
        typeof(ScaleTransform),
        new PropertyMetadata(1.0.GetBoxed()));

    /// <summary>
    /// Identifies the <see cref="CenterX" /> dependency property.
    /// </summary>
    public static readonly DependencyProperty CenterXProperty = DependencyProperty.Register(
        nameof(CenterX),
        typeof(double),
        typeof(ScaleTransform),
        new PropertyMetadata(0.0.GetBoxed()));

    /// <summary>
    /// Identifies the <see cref="CenterY" /> dependency property.
    /// </summary>
    public static readonly DependencyProperty CenterYProperty = DependencyProperty.Register(
        nameof(CenterY),
        typeof(double),
        typeof(ScaleTransform),
        new PropertyMetadata(0.0.GetBoxed()));

    /// <summary>
    /// Horizontal scale factor; 1 leaves widths unchanged and 0 collapses them.
    /// </summary>
    public double ScaleX
    {
        get => (double)GetValue(ScaleXProperty).NotNull();
        set => SetValue(ScaleXProperty, value.GetBoxed());
    }

    /// <summary>
    /// Vertical scale factor; 1 leaves heights unchanged.
    /// </summary>
    public double ScaleY
    {
        get => (double)GetValue(ScaleYProperty).NotNull();
        set => SetValue(ScaleYProperty, value.GetBoxed());
    }

    /// <summary>
    /// Horizontal coordinate of the point that stays fixed while scaling.
    /// </summary>
    public double CenterX
    {
        get => (double)GetValue(CenterXProperty).NotNull();
        set => SetValue(CenterXProperty, value.GetBoxed());
    }

    /// <summary>
    /// Vertical coordinate of the point that stays fixed while scaling.
    /// </summary>
    public double CenterY
    {
        get => (double)GetValue(CenterYProperty).NotNull();
        set => SetValue(CenterYProperty, value.GetBoxed());
    }

    /// <summary>
    /// Creates an identity ("no-op") transform.
    /// </summary>
    public ScaleTransform()
    {
    }

    /// <summary>
    /// Creates a scale transform given the x- and y-axis scale factors.
    /// </summary>
    public ScaleTransform(double scaleX, double scaleY)
    {
        ScaleX = scaleX;
        ScaleY = scaleY;
    }

    /// <summary>
    /// Creates a scale transform given the x- and y-axis scale factors and origin.
    /// </summary>
    public ScaleTransform(double scaleX, double scaleY, double centerX, double centerY)
    {
        ScaleX = scaleX;
        ScaleY = scaleY;
        CenterX = centerX;
        CenterY = centerY;
    }

    /// <inheritdoc/>
    protected override Freezable CreateInstanceCore()
    {
        return new ScaleTransform();
    }

    /// <inheritdoc/>
    public override bool IsIdentity
        => ScaleX == 1 && ScaleY == 1 && CenterX == 0 && CenterY == 0;

    /// <inheritdoc/>
    public override Matrix3x2Double Value
    {
        get
        {
            double scaleX = ScaleX;
            double scaleY = ScaleY;
            double centerX = CenterX;
            double centerY = CenterY;

            // A zero center scales about the origin; any other center keeps that point fixed, for
            // example scaling 2 about (10, 0) maps (12, 0) to (14, 0).
            return centerX == 0 && centerY == 0
                ? Matrix3x2Double.Scaling(scaleX, scaleY)
                : Matrix3x2Double.ScalingAt(scaleX, scaleY, centerX, centerY);
        }
    }
}
