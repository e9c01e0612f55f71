using PaintDotNet.Direct2D1;
using PaintDotNet.Imaging;
using PaintDotNet.ObjectModel;
using PaintDotNet.Rendering;
using PaintDotNet.Windows;
using PaintDotNet.Windows.Media;
using System;
using System.Windows;

namespace PaintDotNet.UI.Media;

/// <summary>
/// Center, origin and radii default to 0.5, which puts a gradient of radius 0.5 in the middle of a
/// unit square.
/// </summary>
internal sealed class RadialGradientBrush
    : GradientBrush,
        IResourceProvider<IRadialGradientBrush>
{
    /// <summary>
    /// Identifies the <see cref="Center" /> dependency property.
    /// </summary>
    public static readonly DependencyProperty CenterProperty = DependencyProperty.Register(
        nameof(Center),
        typeof(Point2Double),
        typeof(RadialGradientBrush),
        new PropertyMetadata(new Point2Double(0.5, 0.5)));

    /// <summary>
    /// Identifies the <see cref="GradientOrigin" /> dependency property.
    /// </summary>
    public static readonly DependencyProperty GradientOriginProperty = DependencyProperty.Register(
        nameof(GradientOrigin),
        typeof(Point2Double),
        typeof(RadialGradientBrush),
        new PropertyMetadata(new Point2Double(0.5, 0.5)));


    /// <summary>
    /// Identifies the <see cref="RadiusX" /> dependency property.
    /// </summary>
    public static readonly DependencyProperty RadiusXProperty = DependencyProperty.Register(
        nameof(RadiusX),
        typeof(double),
        typeof(RadialGradientBrush),
        new PropertyMetadata(0.5.GetBoxed()));

    /// <summary>
    /// Identifies the <see cref="RadiusY" /> dependency property.
    /// </summary>
    public static readonly DependencyProperty RadiusYProperty = DependencyProperty.Register(
        nameof(RadiusY),
        typeof(double),
        typeof(RadialGradientBrush),
        new PropertyMetadata(0.5.GetBoxed()));

    /// <summary>
    /// Gets or sets the center of the gradient ellipse.
    /// </summary>
    public Point2Double Center
    {
        get => (Point2Double)GetValue(CenterProperty).NotNull();
        set => SetValue(CenterProperty, value);
    }

    /// <summary>
    /// Gets or sets the origin of the gradient.
    /// </summary>
    public Point2Double GradientOrigin
    {
        get => (Point2Double)GetValue(GradientOriginProperty).NotNull();
        set => SetValue(GradientOriginProperty, value);
    }

    /// <summary>
    /// Gets the radius of the gradient ellipse along the x-axis.
    /// </summary>
    public double RadiusX
    {
        get => (double)GetValue(RadiusXProperty).NotNull();
        set => SetValue(RadiusXProperty, value.GetBoxed());
    }

    /// <summary>
    /// Gets the radius of the gradient ellipse along the y-axis.
    /// </summary>
    public double RadiusY
    {
        get => (double)GetValue(RadiusYProperty).NotNull();
        set => SetValue(RadiusYProperty, value.GetBoxed());
    }

    /// <summary>
    /// Creates a Radial gradient positioned at its center.
    /// </summary>
    public RadialGradientBrush()
    {
    }

    /// <summary>
    /// Creates a radial gradient with the given gradient stops.
    /// </summary>
    public RadialGradientBrush(GradientStopCollection gradientStopCollection)
        : base(gradientStopCollection)
    {
    }

    /// <summary>
    /// Creates a radial gradient from the start color to the end color.
    /// </summary>
    public RadialGradientBrush(ColorRgba128Float startColor, ColorRgba128Float endColor)
    {
        // Two stops at offsets 0 and 1 span the whole radius from the origin to the ellipse edge.
        GradientStops.Add(new GradientStop(startColor, 0.0));
        GradientStops.Add(new GradientStop(endColor, 1.0));
    }

    /// <inheritdoc/>
    protected override Freezable CreateInstanceCore()
    {
        return new RadialGradientBrush();
    }

    /// <inheritdoc/>
    protected override IDeviceBrush CreateDirect2DResource(IServiceProvider services)
    {
        var deviceContext = services.GetRequiredService<IDeviceContext>();
        using IGradientStopCollection gradientStopCollection = CreateDirect2DGradientStopCollection(deviceContext);
        // Values are narrowed to float here because the device brush stores single precision.
        RadialGradientBrushProperties properties = new((Point2Float)Center, (Point2Float)GradientOrigin, (float)RadiusX, (float)RadiusY);
        BrushProperties? brushProperties = GetDirect2DBrushProperties();
        return deviceContext.CreateRadialGradientBrush(properties, brushProperties, gradientStopCollection);
    }

    protected override bool CanUpdateDirect2DResource(IGradientBrush resource, long oldVersion)
    {
        // Any property change rebuilds the device brush instead of updating it in place, so
        // UpdateDirect2DResource should never be reached.
        return false;
    }

    protected override void UpdateDirect2DResource(IServiceProvider services, IGradientBrush resource)
    {
        // Reached only if CanUpdateDirect2DResource returns true, which it never does here.
        throw new InvalidOperationException();
    }
}
