using PaintDotNet.Collections;
using PaintDotNet.Diagnostics;
using PaintDotNet.Imaging;
using System.Collections.Generic;
using System;
using PaintDotNet.Direct2D;

namespace PaintDotNet.Direct2D1;

/// <summary>
/// Provides extension methods for <see cref="IDirect2DFactory"/>.
/// </summary>
public static partial class Direct2DFactoryExtensions
{
    /// <summary>
    /// Create a <see cref="IDeviceContext"/> targeting an <see cref="IBitmap"/>.
    /// </summary>
    /// <param name="factory">The factory that will create the resource.</param>
    /// <param name="bitmap">The bitmap that the render target will target.</param>
    /// <returns>The newly created resource.</returns>
    /// <exception cref="Direct2D1Exception">Direct2D1 failed to create the resource.</exception>
    public static IDeviceContext CreateBitmapDeviceContext(this IDirect2DFactory factory, IBitmap bitmap)
    {
        Validate.IsNotNull(factory);

        // A default DeviceContextProperties lets the factory pick its default properties for the
        // bitmap.
        return factory.CreateBitmapDeviceContext(bitmap, default(DeviceContextProperties));
    }

    /// <inheritdoc cref="IDirect2DFactory.CreateGeometryGroup(FillMode, ReadOnlySpan{IGeometry})" />
    public static IGeometryGroup CreateGeometryGroup(
        this IDirect2DFactory factory,
        FillMode fillMode,
        IReadOnlyList<IGeometry> geometries)
    {
        // Checked here because geometries.Count is read before the overload that checks the
        // factory runs.
        Validate.IsNotNull(geometries);
        // Uses the whole list, from index 0 through Count.
        return factory.CreateGeometryGroup(fillMode, geometries, 0, geometries.Count);
    }

    /// <inheritdoc cref="IDirect2DFactory.CreateGeometryGroup(FillMode, ReadOnlySpan{IGeometry})" />
    public static IGeometryGroup CreateGeometryGroup(
        this IDirect2DFactory factory,
        FillMode fillMode,
        IReadOnlyList<IGeometry> geometries,
        int startIndex,
        int length)
    {
        // The span adapter exposes the requested range of the list as a span; disposing it through
        // the using releases it after the group is created.
        Validate.IsNotNull(factory);

        using SpanAdapter<IGeometry> geometriesSpanAdapter = geometries.GetSpanAdapter(startIndex, length);
        // The factory consumes the geometries during this call, so the adapter can be disposed as
        // soon as it returns.
        return factory.CreateGeometryGroup(fillMode, geometriesSpanAdapter);
    }

    /// <summary>
    /// Creates an <see cref="IStrokeStyle"/> with the specified stroke and dash properties.
    /// </summary>
    /// <param name="factory">The factory that will create the resource.</param>
    /// <param name="strokeStyleProperties">The stroke style properties.</param>
    /// <returns>The newly created resource.</returns>
    /// <exception cref="Direct2D1Exception">Direct2D1 failed to create the resource.</exception>
    public static IStrokeStyle CreateStrokeStyle(
        this IDirect2DFactory factory,
        in StrokeStyleProperties strokeStyleProperties)
    {
        // An empty dash span means no custom dash array; DashStyle.Custom therefore needs the
        // overload that takes dashes.
        Validate.IsNotNull(factory);
        return factory.CreateStrokeStyle(in strokeStyleProperties, ReadOnlySpan<float>.Empty);
    }

    /// <inheritdoc cref="CreateStrokeStyle{TDashedStrokeTransformer}(IDirect2DFactory, in StrokeStyleProperties, TDashedStrokeTransformer)" />
    public static IStrokeStyle CreateStrokeStyle(
        this IDirect2DFactory factory,
        CapStyle startCap,
        CapStyle endCap,
        CapStyle dashCap,
        LineJoin lineJoin,
        float miterLimit,
        DashStyle dashStyle,
        float dashOffset,
        StrokeTransformType transformType)
    {
        // This overload takes no dash array, so it only suits dash styles that need none.
        StrokeStyleProperties properties = new(
            startCap,
            endCap,
            dashCap,
            lineJoin,
            miterLimit,
            dashStyle,
            dashOffset,
            transformType);

        // Forwards to the overload that validates the factory and passes an empty dash span.
        return CreateStrokeStyle(factory, properties);
    }

    /// <summary>
    /// Creates an <see cref="IStrokeStyle"/> with the specified stroke and dash properties.
    /// </summary>
    /// <param name="factory">The factory that will create the resource.</param>
    /// <param name="startCap">Specifies how the ends of a stroked line are treated.</param>
    /// <param name="endCap">Specifies how the ends of a stroked line are treated.</param>
    /// <param name="dashCap">Specifies how the ends of a stroked line are treated.</param>
    /// <param name="lineJoin">Specifies how joints between lines are treated.</param>
    /// <param name="miterLimit">This limit applies to the thickness of the joint produced by the <see cref="LineJoin.MiterOrBevel"/> line join. The default miter limit is 10.</param>
    /// <param name="dashStyle">Controls the sequence of gaps and dashes for a dashed stroke. The default value for this property is <see cref="DashStyle.Solid"/>. This property is ignored if the <paramref name="dashStyle"/> argument is <see langword="null"/>.</param>
    /// <param name="dashOffset">This property specifies an offset at which dashes are start when rendering a dashed line stroke. The <paramref name="dashOffset"/> is measured in terms of the ratio of the dash length to the line thickness.</param>
    /// <param name="dashes">An array whose even indexed elements indicate the length of on sections, and odd indexed elements indicate the length of off sections. Each element of stroke is interpreted as a ratio with respect to the <see cref="IStrokeStyle.StrokeWidth"/>. If this parameter is <see langword="null"/> and <paramref name="dashStyle"/> is set to <see cref="DashStyle.Custom"/>, an exception is returned.</param>
    /// <param name="transformType">Specifies whether the stroke should be one-sided or two-sided.</param>
    /// <returns>The newly created resource.</returns>
    /// <exception cref="Direct2D1Exception">Direct2D1 failed to create the resource.</exception>
    public static IStrokeStyle CreateStrokeStyle(
        this IDirect2DFactory factory,
        CapStyle startCap,
        CapStyle endCap,
        CapStyle dashCap,
        LineJoin lineJoin,
        float miterLimit,
        DashStyle dashStyle,
        float dashOffset,
        ReadOnlySpan<float> dashes,
        StrokeTransformType transformType)
    {
        // The dashes are passed as given; their even entries are on lengths and odd entries off
        // lengths, as ratios of stroke width.
        Validate.IsNotNull(factory);

        StrokeStyleProperties properties = new(
            startCap,
            endCap,
            dashCap,
            lineJoin,
            miterLimit,
            dashStyle,
            dashOffset,
            transformType);

        // The properties are passed by reference to avoid copying the struct.
        return factory.CreateStrokeStyle(in properties, dashes);
    }
}
