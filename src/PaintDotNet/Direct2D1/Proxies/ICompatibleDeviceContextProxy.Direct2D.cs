/*
 * Supplies the explicit IDeviceContext and IDeviceEffectFactory members of the proxy. Each one
 * hands its arguments, unchanged, to the public member of the same name in the other declaration
 * of this class. A call made through an interface-typed reference therefore lands on the public
 * method, which runs VerifyNotDisposed and then forwards to InnerRef. The disposal check and the
 * forwarding are written only once. These explicit members declare no default values, so a caller
 * using the interface type gets the interface's defaults, if it has any, and a caller holding the
 * proxy type gets the public methods' defaults.
 */
using PaintDotNet.DirectWrite;
using PaintDotNet.Dxgi;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using System;
using System.Collections.Generic;

namespace PaintDotNet.Direct2D1.Proxies;

internal sealed unsafe partial class ICompatibleDeviceContextProxy
{
    /// <summary>
    /// The call to IsSupported by simple name binds to the public method, because an explicit
    /// interface member cannot be reached by simple name. The same rule applies to every forwarder
    /// below, so none of them calls itself.
    /// </summary>
    bool IDeviceContext.IsSupported(in DeviceContextProperties deviceContextProperties)
    {
        return IsSupported(in deviceContextProperties);
    }

    /// <summary>
    /// Here the layer is nullable, and the public PushLayer also lets it default to null. A null
    /// value is passed on as null; nothing in either method replaces it.
    /// </summary>
    void IDeviceContext.PushLayer(
        in LayerParameters layerParameters,
        IDeviceLayer? layer)
    {
        PushLayer(in layerParameters, layer);
    }

    /// <summary>
    /// This forwarder and the next exist because the public class has two CreateBitmap overloads.
    /// This one carries a raw pointer and a stride, and it passes both along untouched, so the
    /// proxy never reads the source memory.
    /// </summary>
    IDeviceBitmap IDeviceContext.CreateBitmap(
        SizeInt32 size,
        void* pSrcData,
        int stride,
        in BitmapProperties bitmapProperties)
    {
        return CreateBitmap(size, pSrcData, stride, in bitmapProperties);
    }

    /// <summary>
    /// The overload is chosen by argument type: an IBitmapSource selects the public
    /// CreateBitmap(IBitmapSource, in BitmapProperties?) rather than the pointer form. The nullable
    /// properties travel by reference, and a null value stays null.
    /// </summary>
    IDeviceBitmap IDeviceContext.CreateBitmap(
        IBitmapSource bitmapSource,
        in BitmapProperties? bitmapProperties)
    {
        return CreateBitmap(bitmapSource, in bitmapProperties);
    }

    IDeviceBitmap IDeviceContext.CreateBitmapFromDxgiSurface(
        IDxgiSurface surface,
        in BitmapProperties? bitmapProperties)
    {
        return CreateBitmapFromDxgiSurface(surface, in bitmapProperties);
    }

    IBitmapBrush IDeviceContext.CreateBitmapBrush(
        IDeviceBitmap bitmap,
        in BitmapBrushProperties? bitmapBrushProperties,
        in BrushProperties? brushProperties)
    {
        return CreateBitmapBrush(bitmap, in bitmapBrushProperties, in brushProperties);
    }

    IImageBrush IDeviceContext.CreateImageBrush(
        IDeviceImage image,
        in ImageBrushProperties imageBrushProperties,
        in BrushProperties? brushProperties)
    {
        return CreateImageBrush(image, in imageBrushProperties, in brushProperties);
    }

    IDeviceInkStyle IDeviceContext.CreateInkStyle(
        in InkStyleProperties? inkStyleProperties)
    {
        return CreateInkStyle(in inkStyleProperties);
    }

    ILinearGradientBrush IDeviceContext.CreateLinearGradientBrush(
        in LinearGradientBrushProperties linearGradientBrushProperties,
        in BrushProperties? brushProperties,
        IGradientStopCollection gradientStopCollection)
    {
        return CreateLinearGradientBrush(
            in linearGradientBrushProperties,
            in brushProperties,
            gradientStopCollection);
    }

    IRadialGradientBrush IDeviceContext.CreateRadialGradientBrush(
        in RadialGradientBrushProperties radialGradientBrushProperties,
        in BrushProperties? brushProperties,
        IGradientStopCollection gradientStopCollection)
    {
        return CreateRadialGradientBrush(
            in radialGradientBrushProperties,
            in brushProperties,
            gradientStopCollection);
    }

    /// <summary>
    /// The two CreateSharedBitmap forwarders differ only in their first parameter type, IBitmapLock
    /// here and IDeviceBitmap below. Overload resolution on that argument picks the matching public
    /// method.
    /// </summary>
    IDeviceBitmap IDeviceContext.CreateSharedBitmap(
        IBitmapLock bitmapLock,
        in SharedBitmapProperties? bitmapProperties)
    {
        return CreateSharedBitmap(bitmapLock, in bitmapProperties);
    }

    IDeviceBitmap IDeviceContext.CreateSharedBitmap(
        IDeviceBitmap bitmap,
        in SharedBitmapProperties? bitmapProperties)
    {
        return CreateSharedBitmap(bitmap, in bitmapProperties);
    }

    ISolidColorBrush IDeviceContext.CreateSolidColorBrush(
        ColorRgba128Float color,
        in BrushProperties? brushProperties)
    {
        return CreateSolidColorBrush(color, in brushProperties);
    }

    /// <summary>
    /// The glyphTransform parameter is passed straight through as an out parameter. The public
    /// method receives it as out and fills it from InnerRef's call, so it is assigned whenever this
    /// call returns normally.
    /// </summary>
    IDeviceImage IDeviceContext.GetColorBitmapGlyphImage(
        GlyphImageFormats glyphImageFormat,
        Point2Float glyphOrigin,
        IFontFace fontFace,
        float fontEmSize,
        ushort glyphIndex,
        bool isSideways,
        in Matrix3x2Float? worldTransform,
        Vector2Float dpi,
        out Matrix3x2Float glyphTransform)
    {
        return GetColorBitmapGlyphImage(
            glyphImageFormat,
            glyphOrigin,
            fontFace,
            fontEmSize,
            glyphIndex,
            isSideways,
            in worldTransform,
            dpi,
            out glyphTransform);
    }

    ICommandList IDeviceContext.GetSvgGlyphImage(
        Point2Float glyphOrigin,
        IFontFace fontFace,
        float fontEmSize,
        ushort glyphIndex,
        bool isSideways,
        in Matrix3x2Float? worldTransform,
        IDeviceBrush? defaultFillBrush,
        ISvgGlyphStyle? svgGlyphStyle,
        int colorPaletteIndex,
        out Matrix3x2Float glyphTransform)
    {
        return GetSvgGlyphImage(
            glyphOrigin,
            fontFace,
            fontEmSize,
            glyphIndex,
            isSideways,
            in worldTransform,
            defaultFillBrush,
            svgGlyphStyle,
            colorPaletteIndex,
            out glyphTransform);
    }

    /// <summary>
    /// The nullable clearColor is passed by reference. A null value reaches the inner Clear
    /// unchanged, because neither this forwarder nor the public method substitutes a color.
    /// </summary>
    void IDeviceContext.Clear(
        in ColorRgba128Float? clearColor)
    {
        Clear(in clearColor);
    }

    /// <summary>
    /// None of BlendImage's defaults (null offset, null rectangle, Linear) apply on this path. The
    /// interface caller's values go through as given.
    /// </summary>
    void IDeviceContext.BlendImage(
        IDeviceImage image,
        BlendMode blendMode,
        Point2Float? targetOffset,
        in RectFloat? imageRect,
        InterpolationMode interpolationMode)
    {
        BlendImage(image, blendMode, targetOffset, in imageRect, interpolationMode);
    }

    void IDeviceContext.DrawBitmap(
        IDeviceBitmap bitmap,
        in RectFloat? dstRect,
        float opacity,
        InterpolationMode interpolationMode,
        in RectFloat? srcRect,
        in Matrix4x4Float? perspectiveTransform)
    {
        DrawBitmap(
            bitmap,
            in dstRect,
            opacity,
            interpolationMode,
            in srcRect,
            in perspectiveTransform);
    }

    void IDeviceContext.DrawColorBitmapGlyphRun(
        GlyphImageFormats glyphImageFormats,
        Point2Float baselineOrigin,
        in GlyphRun glyphRun,
        TextMeasuringMode measuringMode,
        ColorBitmapGlyphSnapOption bitmapSnapOption)
    {
        DrawColorBitmapGlyphRun(
            glyphImageFormats,
            baselineOrigin,
            in glyphRun,
            measuringMode,
            bitmapSnapOption);
    }

    void IDeviceContext.DrawGdiMetafile(
        IGdiMetafile gdiMetafile,
        RectFloat destinationRectangle,
        in RectFloat? sourceRectangle)
    {
        DrawGdiMetafile(gdiMetafile, destinationRectangle, in sourceRectangle);
    }

    void IDeviceContext.DrawGlyphRun(
        Point2Float baselineOrigin,
        in GlyphRun glyphRun,
        in GlyphRunDescription glyphRunDescription,
        IDeviceBrush foregroundBrush,
        TextMeasuringMode measuringMode)
    {
        DrawGlyphRun(
            baselineOrigin,
            in glyphRun,
            in glyphRunDescription,
            foregroundBrush,
            measuringMode);
    }

    void IDeviceContext.DrawImage(
        IDeviceImage image,
        Point2Float? targetOffset,
        in RectFloat? imageRect,
        InterpolationMode interpolationMode,
        CompositeMode compositeMode)
    {
        DrawImage(image, targetOffset, in imageRect, interpolationMode, compositeMode);
    }

    void IDeviceContext.DrawRoundedRectangle(
        in RoundedRect roundedRect,
        IDeviceBrush brush,
        float strokeWidth,
        IStrokeStyle? strokeStyle)
    {
        DrawRoundedRectangle(in roundedRect, brush, strokeWidth, strokeStyle);
    }

    void IDeviceContext.DrawSvgGlyphRun(
        Point2Float baselineOrigin,
        in GlyphRun glyphRun,
        IDeviceBrush? defaultFillBrush,
        ISvgGlyphStyle? svgGlyphStyle,
        int colorPaletteIndex,
        TextMeasuringMode measuringMode)
    {
        DrawSvgGlyphRun(
            baselineOrigin,
            in glyphRun,
            defaultFillBrush,
            svgGlyphStyle,
            colorPaletteIndex,
            measuringMode);
    }

    void IDeviceContext.FillOpacityMask(
        IDeviceBitmap opacityMask,
        IDeviceBrush brush,
        in RectFloat? dstRect,
        in RectFloat? srcRect)
    {
        FillOpacityMask(opacityMask, brush, in dstRect, in srcRect);
    }

    void IDeviceContext.FillRoundedRectangle(
        in RoundedRect roundedRect,
        IDeviceBrush brush)
    {
        FillRoundedRectangle(in roundedRect, brush);
    }

    RectFloat IDeviceContext.GetGlyphRunWorldBounds(
        Point2Float baselineOrigin,
        in GlyphRun glyphRun,
        TextMeasuringMode measuringMode)
    {
        return GetGlyphRunWorldBounds(baselineOrigin, in glyphRun, measuringMode);
    }

    /// <summary>
    /// The inputDescriptions span is a view over the caller's memory and is handed on without
    /// copying. The returned list is whatever InnerRef produced.
    /// </summary>
    IReadOnlyList<RectFloat> IDeviceContext.GetEffectRequiredInputRectangles(
        IDeviceEffect renderEffect,
        in RectFloat? renderImageRectangle,
        ReadOnlySpan<EffectInputDescription> inputDescriptions)
    {
        return GetEffectRequiredInputRectangles(renderEffect, in renderImageRectangle, inputDescriptions);
    }

    /// <summary>
    /// Routes effect creation through the public CreateEffect, so it passes the same
    /// VerifyNotDisposed check as the IDeviceContext members above.
    /// </summary>
    IDeviceEffect IDeviceEffectFactory.CreateEffect(
        in DeviceEffectID effectID)
    {
        return CreateEffect(in effectID);
    }
}
