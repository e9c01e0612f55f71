/*
 * Extension methods on IRenderTarget that fill in default arguments, build the property structs
 * the underlying calls need, and return scope values for transforms, clips, antialias modes,
 * layers and text rendering modes. Every transform helper builds a matrix and passes it to
 * UseTransformMultiply, which combines it with the current transform and hands the result to
 * UseTransform. Inputs that leave the transform unchanged return a default scope without reading
 * or changing anything. Some methods probe for richer interfaces with TryCastOrCreateRef, fall
 * back when a probe fails, and dispose each probed reference through using.
 */
using PaintDotNet.Rendering;
using System;
using System.Collections.Generic;

using PaintDotNet.Dxgi;
using PaintDotNet.Imaging;

using PaintDotNet.Direct2D1;
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D;

namespace PaintDotNet.Direct2D1;

internal static class RenderTargetExtensions
{
    /// <summary>
    /// Default order for the transform helpers: prepending puts the new matrix on the left of the
    /// product (tx * current).
    /// </summary>
    private const MatrixMultiplyOrder defaultMatrixMultiplyOrder = MatrixMultiplyOrder.PrependTransformation;
    public static DrawingScope UseBeginDraw(this IRenderTarget renderTarget) => new DrawingScope(renderTarget);
    public static void FillOpacityMask(
        this IRenderTarget renderTarget,
        IDeviceBitmap opacityMask,
        IBrush brush,
        RectFloat? dstRect = null,
        RectFloat? srcRect = null)
    {
        // When the target can be viewed as an IDeviceContext, its own FillOpacityMask overload is
        // used; the probed reference is disposed when the method returns.
        using var deviceContext = renderTarget.TryCastOrCreateRef<IDeviceContext>();
        if (deviceContext.HasRef)
        {
            deviceContext.Ref.FillOpacityMask(opacityMask, brush, dstRect, srcRect);
        }
        else
        {
            // Fallback for plain render targets, which take an extra argument between brush and
            // rectangles; default is passed there.
            renderTarget.FillOpacityMask(opacityMask, brush, default, dstRect, srcRect);
        }
    }
    public static bool IsSupported(
        this IRenderTarget renderTarget,
        RenderTargetType type,
        DevicePixelFormat? pixelFormat = null,
        RenderTargetUsage? usage = null,
        FeatureLevel? minLevel = null)
    {
        // Options the caller leaves null become the default value of their type; the two literal
        // zeros fill the positions between pixel format and usage.
        var rtp = new RenderTargetProperties(
            type,
            pixelFormat ?? default,
            0,
            0,
            usage ?? default,
            minLevel ?? default);
        return renderTarget.IsSupported(rtp);
    }
    /// <summary>
    /// Returns true as soon as the target reports support for the Software type. Otherwise it walks
    /// device context, then device, then DXGI device, then adapter, and returns false at the first
    /// missing link, so false means only that software use was not proven.
    /// </summary>
    public static bool IsDefinitelySoftwareTarget(this IRenderTarget renderTarget)
    {
        if (renderTarget.IsSupported(RenderTargetType.Software))
        {
            return true;
        }
        using var deviceContext = renderTarget.TryCastOrCreateRef<IDeviceContext>();
        if (!deviceContext.HasRef)
        {
            return false;
        }
        using var device2 = deviceContext.Ref.Device.TryCastOrCreateRef<IDevice2>();
        if (!device2.HasRef)
        {
            return false;
        }
        if (!device2.Ref.HasDxgiDevice)
        {
            return false;
        }
        using var adapter1 = device2.Ref.DxgiDevice.Adapter.TryCastOrCreateRef<IDxgiAdapter1>();
        if (!adapter1.HasRef)
        {
            return false;
        }
        // Masks the adapter's flags so that only the Software bit decides the result; other flags
        // set alongside it do not matter.
        return (adapter1.Ref.Description.Flags & DxgiAdapterFlags.Software) == DxgiAdapterFlags.Software;
    }
    public static IBitmapBrush CreateBitmapBrush(
        this IRenderTarget renderTarget,
        IDeviceBitmap bitmap,
        ExtendMode extendModeX = ExtendMode.Clamp,
        ExtendMode extendModeY = ExtendMode.Clamp,
        InterpolationMode interpolationMode = InterpolationMode.NearestNeighbor,
        float opacity = 1.0f,
        Matrix3x2Float? transform = null)
    {
        // Unspecified options give clamped edges on both axes, nearest-neighbor sampling, full
        // opacity and, when transform is null, the identity matrix.
        var bitmapBrushProperties = new BitmapBrushProperties(extendModeX, extendModeY, interpolationMode);
        var brushProperties = new BrushProperties(opacity, transform ?? Matrix3x2Float.Identity);
        return renderTarget.CreateBitmapBrush(bitmap, bitmapBrushProperties, brushProperties);
    }
    public static IDeviceBitmap CreateBitmap(
        this IRenderTarget renderTarget,
        SizeInt32 size,
        DxgiFormat format,
        AlphaMode alphaMode,
        float? dpiX = null,
        float? dpiY = null)
    {
        // A null DPI on either axis becomes 96.
        return CreateBitmap(
            renderTarget,
            size,
            new BitmapProperties(new DevicePixelFormat(format, alphaMode), dpiX ?? 96.0f, dpiY ?? 96.0f));
    }
    public static unsafe IDeviceBitmap CreateBitmap(
        this IRenderTarget renderTarget,
        SizeInt32 size,
        BitmapProperties bitmapProperties)
    {
        // Passes no source pixels (a null pointer with pitch 0), so only size and properties
        // describe the new bitmap.
        return renderTarget.CreateBitmap(size, null, 0, bitmapProperties);
    }
    public static IDeviceBitmap CreateBitmap(
        this IRenderTarget renderTarget,
        int width,
        int height,
        BitmapProperties bitmapProperties)
    {
        return CreateBitmap(renderTarget, new SizeInt32(width, height), bitmapProperties);
    }
    public static IDeviceBitmap CreateBitmap(
        this IRenderTarget renderTarget,
        IBitmapSource bitmapSource,
        DevicePixelFormat pixelFormat,
        float? dpiX = null,
        float? dpiY = null)
    {
        return renderTarget.CreateBitmap(
            bitmapSource,
           new BitmapProperties(pixelFormat, dpiX ?? 96.0f, dpiY ?? 96.0f));
    }
    internal static IDeviceBitmap CreateBitmap(this IRenderTarget renderTarget, ISurface<ColorBgra> surface, bool supportAlpha)
    {
        // With alpha, premultiplied 32-bit BGRA is used; without it, 32-bit BGR, which has no
        // alpha channel.
        PixelFormat pixelFormat = supportAlpha ? PixelFormats.Pbgra32 : PixelFormats.Bgr32;
        using (var aliasedBitmap = surface.CreateAliasedImagingBitmap(pixelFormat))
        {
            // Null properties leave the bitmap's properties to the underlying overload; the
            // aliased bitmap is disposed once this call has returned.
            return renderTarget.CreateBitmap(aliasedBitmap, default(BitmapProperties?));
        }
    }
    public static IBitmapRenderTarget CreateCompatibleRenderTarget(
        this IRenderTarget renderTarget,
        SizeFloat desiredSize,
        SizeInt32 desiredPixelSize,
        DxgiFormat dxgiFormat,
        AlphaMode alphaMode,
        CompatibleRenderTargetOptions options = CompatibleRenderTargetOptions.None)
    {
        return renderTarget.CreateCompatibleRenderTarget(
            desiredSize,
            desiredPixelSize,
            new DevicePixelFormat(dxgiFormat, alphaMode),
            options);
    }
    public static IGradientStopCollection CreateGradientStopCollection(
        this IRenderTarget renderTarget,
        IReadOnlyList<GradientStopFloat> gradientStops,
        Gamma colorInterpolationGamma = Gamma.StandardRgb,
        ExtendMode extendMode = ExtendMode.Clamp)
    {
        // Uses the whole list: start index 0 and count equal to gradientStops.Count.
        return renderTarget.CreateGradientStopCollection(
            gradientStops,
            0,
            gradientStops.Count,
            colorInterpolationGamma,
            extendMode);
    }
    public static IDeviceBitmap CreateSharedBitmap(this IRenderTarget renderTarget, IBitmap bitmap, BitmapProperties? properties = null)
    {
        // The read lock is held only while the shared bitmap is created and is released when the
        // using block ends.
        using (var bitmapLock = bitmap.Lock(BitmapLockOptions.Read))
        {
            return renderTarget.CreateSharedBitmap(bitmapLock, properties);
        }
    }
    public static IDeviceBitmap CreateSharedBitmap(this IRenderTarget renderTarget, IBitmap bitmap,
        RectInt32 rect, BitmapProperties? properties = null)
    {
        using (var bitmapLock = bitmap.Lock(rect, BitmapLockOptions.Read))
        {
            return renderTarget.CreateSharedBitmap(bitmapLock, properties);
        }
    }
    public static ISolidColorBrush CreateSolidColorBrush(
        this IRenderTarget renderTarget,
        ColorRgba128Float color,
        float opacity,
        Matrix3x2Float? transform = null)
    {
        return renderTarget.CreateSolidColorBrush(
            color,
            new BrushProperties(opacity, transform ?? Matrix3x2Float.Identity));
    }
    public static IDrawingStateBlock SaveDrawingState(this IRenderTarget renderTarget)
    {
        // The state block is created from the target's factory with both optional arguments null,
        // then filled by SaveDrawingState; the caller owns the returned block.
        var stateBlock = renderTarget.Factory.CreateDrawingStateBlock(null, null);
        renderTarget.SaveDrawingState(stateBlock);
        return stateBlock;
    }
    public static PushTransformScope UseTransform(this IRenderTarget renderTarget, Matrix3x2Float newTx)
    {
        return new PushTransformScope(renderTarget, newTx);
    }
    public static PushTransformScope UseTransformMultiply(
        this IRenderTarget renderTarget,
        Matrix3x2Float tx,
        MatrixMultiplyOrder order = defaultMatrixMultiplyOrder)
    {
        // The identity matrix would change nothing, so the current transform is not read and a
        // default scope is returned.
        if (tx.IsIdentity)
        {
            return default;
        }
        Matrix3x2Float oldMatrix = renderTarget.Transform;
        Matrix3x2Float newMatrix;
        switch (order)
        {
            // Prepend gives tx * old, append gives old * tx. With translation tx, prepend shifts
            // in the coordinate space the old transform then maps; append shifts after it.
            case MatrixMultiplyOrder.PrependTransformation: newMatrix = tx * oldMatrix; break;
            case MatrixMultiplyOrder.AppendTransformation: newMatrix = oldMatrix * tx; break;
            // Any value other than the two named orders throws an invalid-enum exception.
            default: throw ExceptionUtil.InvalidEnumArgumentException(order, nameof(order));
        }
        return UseTransform(renderTarget, newMatrix);
    }
    public static PushTransformScope UseTranslateTransform(
        this IRenderTarget renderTarget,
        Vector2Float vec,
        MatrixMultiplyOrder order = defaultMatrixMultiplyOrder)
    {
        return UseTranslateTransform(renderTarget, vec.X, vec.Y, order);
    }
    public static PushTransformScope UseTranslateTransform(this IRenderTarget renderTarget, float dx, float dy,
        MatrixMultiplyOrder order = defaultMatrixMultiplyOrder)
    {
        // Translation by (0, 0) is skipped; a move on only one axis, such as (5, 0), still
        // proceeds.
        if (dx == 0 && dy == 0)
        {
            return default;
        }
        Matrix3x2Float tx = Matrix3x2Float.Translation(dx, dy);
        return renderTarget.UseTransformMultiply(tx, order);
    }
    public static PushTransformScope UseScaleTransform(this IRenderTarget renderTarget, Vector2Float scale,
        MatrixMultiplyOrder order = defaultMatrixMultiplyOrder)
    {
        return UseScaleTransform(renderTarget, scale.x, scale.y, order);
    }
    public static PushTransformScope UseScaleTransform(this IRenderTarget renderTarget, float sx, float sy,
        MatrixMultiplyOrder order = defaultMatrixMultiplyOrder)
    {
        // Scaling about the origin: same path as UseScaleAtTransform with center (0, 0).
        return UseScaleAtTransform(renderTarget, sx, sy, 0, 0, order);
    }
    public static PushTransformScope UseScaleAtTransform(this IRenderTarget renderTarget, Vector2Float scale,
        Point2Float center, MatrixMultiplyOrder order = defaultMatrixMultiplyOrder)
    {
        return UseScaleAtTransform(renderTarget, scale.x, scale.y, center.x, center.y, order);
    }
    public static PushTransformScope UseScaleAtTransform(this IRenderTarget renderTarget, float sx, float sy,
        Point2Float center, MatrixMultiplyOrder order = defaultMatrixMultiplyOrder)
    {
        return UseScaleAtTransform(renderTarget, sx, sy, center.x, center.y, order);
    }
    public static PushTransformScope UseScaleAtTransform(this IRenderTarget renderTarget, float sx, float sy,
        float centerX, float centerY, MatrixMultiplyOrder order = defaultMatrixMultiplyOrder)
    {
        // Skipped only when both factors are 1; sx = 1, sy = 2 still builds a scaling matrix.
        if (sx == 1 && sy == 1)
        {
            return default;
        }
        // ScalingAt keeps the point (centerX, centerY) fixed while scaling around it.
        Matrix3x2Float tx = Matrix3x2Float.ScalingAt(sx, sy, centerX, centerY);
        return renderTarget.UseTransformMultiply(tx, order);
    }
    public static PushTransformScope UseRotateTransform(this IRenderTarget renderTarget, float angle,
        MatrixMultiplyOrder order = defaultMatrixMultiplyOrder)
    {
        // A zero angle returns a default scope without building a matrix.
        if (angle == 0)
        {
            return default;
        }
        Matrix3x2Float tx = Matrix3x2Float.Rotation(angle);
        return renderTarget.UseTransformMultiply(tx, order);
    }
    public static PushTransformScope UseRotateAtTransform(this IRenderTarget renderTarget, float angle,
        Point2Float center, MatrixMultiplyOrder order = defaultMatrixMultiplyOrder)
    {
        return UseRotateAtTransform(renderTarget, angle, center.X, center.Y, order);
    }
    public static PushTransformScope UseRotateAtTransform(this IRenderTarget renderTarget, float angle,
        float centerX, float centerY, MatrixMultiplyOrder order = defaultMatrixMultiplyOrder)
    {
        if (angle == 0)
        {
            return default;
        }
        // RotationAt turns about (centerX, centerY) instead of the origin; a zero angle is skipped
        // above like in UseRotateTransform.
        Matrix3x2Float tx = Matrix3x2Float.RotationAt(angle, centerX, centerY);
        return renderTarget.UseTransformMultiply(tx, order);
    }
    public static PushAxisAlignedClipScope UseAxisAlignedClip(
        this IRenderTarget renderTarget,
        RectFloat clipRect,
        AntialiasMode aaMode)
    {
        return new PushAxisAlignedClipScope(renderTarget, clipRect, aaMode);
    }
    public static PushAntialiasModeScope UseAntialiasMode(this IRenderTarget renderTarget, AntialiasMode aaMode)
    {
        return new PushAntialiasModeScope(renderTarget, aaMode);
    }
    public static PushTextAntialiasModeScope UseTextAntialiasMode(
        this IRenderTarget renderTarget,
        TextAntialiasMode aaMode)
    {
        return new PushTextAntialiasModeScope(renderTarget, aaMode);
    }
    public static void PushLayer(
        this IRenderTarget renderTarget,
        LayerParameters layerParameters)
    {
        // Pushes the parameters with null as the first argument of the two-argument overload.
        renderTarget.PushLayer(null, layerParameters);
    }
    public static void PushLayer(
        this IRenderTarget renderTarget,
        RectFloat? contentBounds = null,
        IGeometry? geometricMask = null,
        AntialiasMode maskAntialiasMode = AntialiasMode.PerPrimitive,
        Matrix3x2Float? maskTransform = null,
        float opacity = 1f,
        IBrush? opacityBrush = null,
        LayerOptions layerOptions = LayerOptions.None)
    {
        // Defaults give no content bounds, no geometric mask, per-primitive mask antialiasing, no
        // mask transform, full opacity, no opacity brush and no layer options.
        var layerParams = new LayerParameters(
            contentBounds,
            geometricMask,
            maskAntialiasMode,
            maskTransform,
            opacity,
            opacityBrush,
            layerOptions);
        renderTarget.PushLayer(layerParams);
    }
    public static PushLayerScope UseLayer(this IRenderTarget renderTarget, LayerParameters layerParams)
    {
        // The scope receives null as its second argument, matching the two-argument PushLayer
        // above.
        return new PushLayerScope(renderTarget, null, layerParams);
    }
    public static PushLayerScope UseLayer(
        this IRenderTarget renderTarget,
        RectFloat? contentBounds = null,
        IGeometry? geometricMask = null,
        AntialiasMode maskAntialiasMode = AntialiasMode.PerPrimitive,
        Matrix3x2Float? maskTransform = null,
        float opacity = 1f,
        IBrush? opacityBrush = null,
        LayerOptions layerOptions = LayerOptions.None)
    {
        var layerParams = new LayerParameters(
            contentBounds,
            geometricMask,
            maskAntialiasMode,
            maskTransform,
            opacity,
            opacityBrush,
            layerOptions);
        return new PushLayerScope(renderTarget, null, layerParams);
    }
    public static
    PushTextRenderingModeScope UseTextRenderingMode(
        this IRenderTarget renderTarget,
        PaintDotNet.DirectWrite.TextRenderingMode renderingMode)
    {
        return new PushTextRenderingModeScope(renderTarget, renderingMode);
    }
    /// <summary>
    /// Picks a layout algorithm to match how text will be drawn: aliased text antialiasing means
    /// Gdi; otherwise the target's text rendering parameters decide, and DirectWrite is used when
    /// there are none.
    /// </summary>
    internal static PaintDotNet.DirectWrite.TextLayoutAlgorithm GetDefaultTextLayoutAlgorithm(this IRenderTarget renderTarget)
    {
        if (renderTarget.TextAntialiasMode == TextAntialiasMode.Aliased)
        {
            return PaintDotNet.DirectWrite.TextLayoutAlgorithm.Gdi;
        }
        // The parameters object is disposed after its rendering mode has been read.
        using (var trParams = renderTarget.GetTextRenderingParams())
        {
            if (trParams == null)
            {
                return PaintDotNet.DirectWrite.TextLayoutAlgorithm.DirectWrite;
            }
            // Aliased and GdiClassic map to Gdi, GdiNatural to GdiNatural, and every other mode to
            // DirectWrite.
            switch (trParams.RenderingMode)
            {
                case PaintDotNet.DirectWrite.TextRenderingMode.Aliased:
                case PaintDotNet.DirectWrite.TextRenderingMode.GdiClassic:
                    return PaintDotNet.DirectWrite.TextLayoutAlgorithm.Gdi;
                case PaintDotNet.DirectWrite.TextRenderingMode.GdiNatural:
                    return PaintDotNet.DirectWrite.TextLayoutAlgorithm.GdiNatural;
                default:
                    return PaintDotNet.DirectWrite.TextLayoutAlgorithm.DirectWrite;
            }
        }
    }
}
