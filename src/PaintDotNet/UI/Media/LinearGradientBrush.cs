using PaintDotNet.Direct2D1;
using PaintDotNet.ObjectModel;
using PaintDotNet.Rendering;
using System;
using System.Windows;

namespace PaintDotNet.UI.Media;

/// <summary>
/// Paints its gradient stops along the line from StartPoint to EndPoint, which default to the
/// corners (0,0) and (1,1) of a unit square. The points are settable on the device brush, so a
/// change to them updates the brush in place instead of making a new one.
/// </summary>
internal sealed class LinearGradientBrush
    : GradientBrush,
      IResourceProvider<ILinearGradientBrush>
{
    public static readonly DependencyProperty StartPointProperty = DependencyProperty.Register(
        nameof(StartPoint),
        typeof(Point2Double),
        typeof(LinearGradientBrush),
        new PropertyMetadata(new Point2Double(0, 0)));

    public static readonly DependencyProperty EndPointProperty = DependencyProperty.Register(
        nameof(EndPoint),
        typeof(Point2Double),
        typeof(LinearGradientBrush),
        new PropertyMetadata(new Point2Double(1, 1)));

    public LinearGradientBrush()
    {
    }

    public Point2Double StartPoint
    {
        get => (Point2Double)GetValue(StartPointProperty).NotNull();
        set => SetValue(StartPointProperty, value);
    }

    public Point2Double EndPoint
    {
        get => (Point2Double)GetValue(EndPointProperty).NotNull();
        set => SetValue(EndPointProperty, value);
    }

    protected override Freezable CreateInstanceCore()
    {
        return new LinearGradientBrush();
    }

    protected override IDeviceBrush CreateDirect2DResource(IServiceProvider services)
    {
        var deviceContext = services.GetRequiredService<IDeviceContext>();
        using IGradientStopCollection gradientStopCollection = CreateDirect2DGradientStopCollection(deviceContext);
        LinearGradientBrushProperties properties = new((Point2Float)StartPoint, (Point2Float)EndPoint);
        BrushProperties? brushProperties = GetDirect2DBrushProperties();
        return deviceContext.CreateLinearGradientBrush(properties, brushProperties, gradientStopCollection);
    }

    protected override bool CanUpdateDirect2DResource(IGradientBrush resource, long oldVersion)
    {
        return resource is ILinearGradientBrush;
    }

    protected override void UpdateDirect2DResource(IServiceProvider services, IGradientBrush resource)
    {
        ILinearGradientBrush brush = (ILinearGradientBrush)resource;
        brush.StartPoint = (Point2Float)StartPoint;
        brush.EndPoint = (Point2Float)EndPoint;
    }
}
