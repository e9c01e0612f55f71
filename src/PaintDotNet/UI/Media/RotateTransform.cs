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
/// Represents a rotation along the z-axis.
/// </summary>
public sealed class RotateTransform
    : Transform
{
    /// <summary>
    /// Identifies the <see cref="Angle" /> dependency property.
    /// </summary>
    public static readonly DependencyProperty AngleProperty = DependencyProperty.Register(
        nameof(Angle),
        typeof(double),
        typeof(RotateTransform),
        new PropertyMetadata(0.0.GetBoxed()));

    /// <summary>
    /// Identifies the <see cref="CenterX" /> dependency property.
    /// </summary>
    public static readonly DependencyProperty CenterXProperty = DependencyProperty.Register(
        nameof(CenterX),
        typeof(double),
        typeof(RotateTransform),
        new PropertyMetadata(0.0.GetBoxed()));

    /// <summary>
    /// Identifies the <see cref="CenterY" /> dependency property.
    /// </summary>
    public static readonly DependencyProperty CenterYProperty = DependencyProperty.Register(
        nameof(CenterY),
        typeof(double),
        typeof(RotateTransform),
        new PropertyMetadata(0.0.GetBoxed()));

    /// <summary>
    /// Gets/sets the angle.
    /// </summary>
    public double Angle
    {
        get => (double)GetValue(AngleProperty).NotNull();
        set => SetValue(AngleProperty, value.GetBoxed());
    }

    /// <summary>
    /// Gets/sets the center x coordinate.
    /// </summary>
    public double CenterX
    {
        get => (double)GetValue(CenterXProperty).NotNull();
        set => SetValue(CenterXProperty, value.GetBoxed());
    }

    /// <summary>
    /// Gets/sets the center y coordinate.
    /// </summary>
    public double CenterY
    {
        get => (double)GetValue(CenterYProperty).NotNull();
        set => SetValue(CenterYProperty, value.GetBoxed());
    }

    /// <summary>
    /// Creates an identity (no-op) instance.
    /// </summary>
    public RotateTransform()
    {
    }

    /// <summary>
    /// Creates a rotate transform given an angle.
    /// </summary>
    public RotateTransform(double angle)
    {
        Angle = angle;
    }

    /// <summary>
    /// Creates a rotate transform given an angle and origin.
    /// </summary>
    public RotateTransform(double angle, double centerX, double centerY)
    {
        Angle = angle;
        CenterX = centerX;
        CenterY = centerY;
    }

    /// <inheritdoc/>
    protected override Freezable CreateInstanceCore()
    {
        return new RotateTransform();
    }

    /// <inheritdoc/>
    public override bool IsIdentity => Angle == 0 && CenterX == 0 && CenterY == 0;

    /// <inheritdoc/>
    public override Matrix3x2Double Value
    {
        get
        {
            double angle = Angle;
            double centerX = CenterX;
            double centerY = CenterY;

            // A zero center rotates about the origin; any other center rotates about that point.
            return centerX == 0 && centerY == 0
                ? Matrix3x2Double.Rotation(angle)
                : Matrix3x2Double.RotationAt(angle, centerX, centerY);
        }
    }
}
