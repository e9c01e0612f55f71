/*
 * Draws shapes and text, fills, pushes clips and creates gradient brushes for native callers. Each
 * generic helper gets the wrapper struct by ref, validates the pointers, turns native structs and
 * interface pointers into managed values, and calls the managed IDeviceContext that GetObject
 * returns. The unmanaged IComGetObject constraint lets several wrapper structs share one body, and
 * because the struct is passed by ref it is not boxed. The draw, fill and clip helpers return
 * nothing, so they can only record a failure through SetException, while the creation helpers also
 * return the exception's HResult.
 */
using System;
using PaintDotNet.Diagnostics;
using PaintDotNet.DirectWrite;
using PaintDotNet.Interop;
using PaintDotNet.Rendering;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using RectFloat = PaintDotNet.Rendering.RectFloat;

namespace PaintDotNet.Direct2D1;

// The render target helpers shared by the wrappers of the render target interfaces (bitmap, DC,
// HWND render targets), in the pattern of their neighbours: native structs are read into the
// managed types, the managed device context does the work, and an exception is kept for the
// managed caller (its HResult returned where the slot has one).
unsafe partial struct CD2D1RenderTargetCcw
{
    /// <summary>
    /// A null rectangle (an optional argument the caller left out) becomes null.
    /// </summary>
    internal static RectFloat? ConvertRect(D2D_RECT_F* rect)
    {
        // The native rectangle is reinterpreted in place by CastOperators.__cast and is not
        // validated, so a non-null pointer to an inverted rectangle passes through unchanged.
        return rect != null ? (RectFloat)CastOperators.__cast(in *rect) : null;
    }

    /// <summary>
    /// The pointers are validated first. After that the out slot is cleared, so any failure from
    /// here on leaves the caller holding null rather than stale memory. brushProperties is not
    /// checked and goes to ConvertBrushProperties as it comes.
    /// </summary>
    internal static HRESULT CreateLinearGradientBrushImpl<TSelf>(
        ref TSelf self,
        D2D1_LINEAR_GRADIENT_BRUSH_PROPERTIES* linearGradientBrushProperties,
        D2D1_BRUSH_PROPERTIES* brushProperties,
        ID2D1GradientStopCollection* gradientStopCollection,
        ID2D1LinearGradientBrush** linearGradientBrush)
        where TSelf : unmanaged, IComGetObject<IDeviceContext>
    {
        try
        {
            Validate.Begin()
                .IsNotNull(linearGradientBrushProperties)
                .IsNotNull(gradientStopCollection)
                .IsNotNull(linearGradientBrush)
                .Check();

            *linearGradientBrush = null;

            // NotNull rejects a null managed reference for the stop collection. The using releases
            // this wrapper's reference when the method returns, whether it succeeds or fails.
            using var gradientStops = ComObjectRef.CreateRef<IGradientStopCollection>(gradientStopCollection).NotNull();
            var outBrushProperties = ConvertBrushProperties(brushProperties);
            // The native linear properties are reinterpreted as LinearGradientBrushProperties
            // through a pointer cast. The two structs must keep the same layout, or the start and
            // end points would be misread.
            using var outBrush = self.GetObject().CreateLinearGradientBrush(
                in *(LinearGradientBrushProperties*)linearGradientBrushProperties,
                in outBrushProperties,
                gradientStops);

            // The native interface pointer is written into the caller's slot. If that fails,
            // ThrowOnError turns it into an exception, which then goes through the catch like any
            // other failure. The local wrapper is still disposed by its using.
            outBrush.GetIUnknown(linearGradientBrush).ThrowOnError();
            return HRESULT.S_OK;
        }
        catch (Exception ex)
        {
            ex.SetException();
            return ex.HResult;
        }
    }

    /// <summary>
    /// This mirrors CreateLinearGradientBrushImpl step for step: validate, clear the out slot,
    /// convert, create, then hand back the interface pointer. The only difference is that the
    /// properties are reinterpreted as RadialGradientBrushProperties.
    /// </summary>
    internal static HRESULT CreateRadialGradientBrushImpl<TSelf>(
        ref TSelf self,
        D2D1_RADIAL_GRADIENT_BRUSH_PROPERTIES* radialGradientBrushProperties,
        D2D1_BRUSH_PROPERTIES* brushProperties,
        ID2D1GradientStopCollection* gradientStopCollection,
        ID2D1RadialGradientBrush** radialGradientBrush)
        where TSelf : unmanaged, IComGetObject<IDeviceContext>
    {
        try
        {
            Validate.Begin()
                .IsNotNull(radialGradientBrushProperties)
                .IsNotNull(gradientStopCollection)
                .IsNotNull(radialGradientBrush)
                .Check();

            *radialGradientBrush = null;

            using var gradientStops = ComObjectRef.CreateRef<IGradientStopCollection>(gradientStopCollection).NotNull();
            var outBrushProperties = ConvertBrushProperties(brushProperties);
            using var outBrush = self.GetObject().CreateRadialGradientBrush(
                in *(RadialGradientBrushProperties*)radialGradientBrushProperties,
                in outBrushProperties,
                gradientStops);

            outBrush.GetIUnknown(radialGradientBrush).ThrowOnError();
            return HRESULT.S_OK;
        }
        catch (Exception ex)
        {
            ex.SetException();
            return ex.HResult;
        }
    }

    internal static void DrawRectangleImpl<TSelf>(
        ref TSelf self,
        D2D_RECT_F* rect,
        ID2D1Brush* brush,
        float strokeWidth,
        ID2D1StrokeStyle* strokeStyle)
        where TSelf : unmanaged, IComGetObject<IDeviceContext>
    {
        try
        {
            Validate.IsNotNull(rect);

            // The brush is required because of NotNull. The stroke style on the next line has no
            // NotNull, so a null style goes through to DrawRectangle as the default style.
            using var deviceBrush = ComObjectRef.CreateRef<IDeviceBrush>(brush).NotNull();
            using var strokeStyle1 = ComObjectRef.CreateRef<IStrokeStyle>(strokeStyle);
            self.GetObject().DrawRectangle((RectFloat)CastOperators.__cast(in *rect), deviceBrush, strokeWidth, strokeStyle1);
        }
        catch (Exception ex)
        {
            ex.SetException();
        }
    }

    /// <summary>
    /// Only the rectangle pointer is validated explicitly. A null brush is caught by NotNull, and
    /// the exception is recorded through SetException, since the slot cannot return a failure.
    /// </summary>
    internal static void FillRectangleImpl<TSelf>(
        ref TSelf self,
        D2D_RECT_F* rect,
        ID2D1Brush* brush)
        where TSelf : unmanaged, IComGetObject<IDeviceContext>
    {
        try
        {
            Validate.IsNotNull(rect);

            using var deviceBrush = ComObjectRef.CreateRef<IDeviceBrush>(brush).NotNull();
            self.GetObject().FillRectangle((RectFloat)CastOperators.__cast(in *rect), deviceBrush);
        }
        catch (Exception ex)
        {
            ex.SetException();
        }
    }

    internal static void DrawRoundedRectangleImpl<TSelf>(
        ref TSelf self,
        D2D1_ROUNDED_RECT* roundedRect,
        ID2D1Brush* brush,
        float strokeWidth,
        ID2D1StrokeStyle* strokeStyle)
        where TSelf : unmanaged, IComGetObject<IDeviceContext>
    {
        try
        {
            Validate.IsNotNull(roundedRect);

            using var deviceBrush = ComObjectRef.CreateRef<IDeviceBrush>(brush).NotNull();
            using var strokeStyle1 = ComObjectRef.CreateRef<IStrokeStyle>(strokeStyle);
            // The rounded rectangle is copied into a local before the call so that it can be
            // passed by in reference to the managed API.
            var roundedRect1 = (RoundedRect)CastOperators.__cast(in *roundedRect);
            self.GetObject().DrawRoundedRectangle(in roundedRect1, deviceBrush, strokeWidth, strokeStyle1);
        }
        catch (Exception ex)
        {
            ex.SetException();
        }
    }

    internal static void FillRoundedRectangleImpl<TSelf>(
        ref TSelf self,
        D2D1_ROUNDED_RECT* roundedRect,
        ID2D1Brush* brush)
        where TSelf : unmanaged, IComGetObject<IDeviceContext>
    {
        try
        {
            Validate.IsNotNull(roundedRect);

            using var deviceBrush = ComObjectRef.CreateRef<IDeviceBrush>(brush).NotNull();
            var roundedRect1 = (RoundedRect)CastOperators.__cast(in *roundedRect);
            self.GetObject().FillRoundedRectangle(in roundedRect1, deviceBrush);
        }
        catch (Exception ex)
        {
            ex.SetException();
        }
    }

    /// <summary>
    /// A stringLength above int.MaxValue, for example 3000000000, makes the checked cast throw
    /// OverflowException. Nothing is drawn, and that exception is the one recorded.
    /// </summary>
    internal static void DrawTextImpl<TSelf>(
        ref TSelf self,
        char* @string,
        uint stringLength,
        IDWriteTextFormat* textFormat,
        D2D_RECT_F* layoutRect,
        ID2D1Brush* defaultFillBrush,
        D2D1_DRAW_TEXT_OPTIONS options,
        DWRITE_MEASURING_MODE measuringMode)
        where TSelf : unmanaged, IComGetObject<IDeviceContext>
    {
        try
        {
            Validate.Begin()
                .IsNotNull(textFormat)
                .IsNotNull(layoutRect)
                .Check();

            // With a zero length the string pointer may be null.
            string text = stringLength != 0
                ? new string(@string, 0, checked((int)stringLength))
                : string.Empty;

            // The text format is required, and so is the default fill brush, even though only
            // textFormat and layoutRect are in the explicit validation list.
            using var textFormat1 = ComObjectRef.CreateRef<ITextFormat>(textFormat).NotNull();
            using var deviceBrush = ComObjectRef.CreateRef<IDeviceBrush>(defaultFillBrush).NotNull();
            // The options and measuring mode are cast straight from the native enum values. The
            // managed enums must therefore keep the native numbering.
            self.GetObject().DrawText(
                text,
                textFormat1,
                (RectFloat)CastOperators.__cast(in *layoutRect),
                deviceBrush,
                (Direct2D.DrawTextOptions)options,
                (TextMeasuringMode)measuringMode);
        }
        catch (Exception ex)
        {
            ex.SetException();
        }
    }

    internal static void PushAxisAlignedClipImpl<TSelf>(
        ref TSelf self,
        D2D_RECT_F* clipRect,
        D2D1_ANTIALIAS_MODE antialiasMode)
        where TSelf : unmanaged, IComGetObject<IDeviceContext>
    {
        try
        {
            Validate.IsNotNull(clipRect);

            // If this call throws, no clip is pushed, so the caller's later pop has no matching
            // push. The only sign of the failure is the exception recorded through SetException.
            self.GetObject().PushAxisAlignedClip((RectFloat)CastOperators.__cast(in *clipRect), (Direct2D.AntialiasMode)antialiasMode);
        }
        catch (Exception ex)
        {
            ex.SetException();
        }
    }

    /// <summary>
    /// The slot has no HRESULT: a null argument or an exception reads as not supported.
    /// </summary>
    internal static BOOL IsSupportedImpl<TSelf>(
        ref TSelf self,
        D2D1_RENDER_TARGET_PROPERTIES* renderTargetProperties)
        where TSelf : unmanaged, IComGetObject<IDeviceContext>
    {
        try
        {
            // The native render target properties are reinterpreted as DeviceContextProperties,
            // which relies on the two structs having the same layout. Because of the short
            // circuit, a null pointer gives false without ever touching the managed object.
            return renderTargetProperties != null
                && self.GetObject().IsSupported(in *(DeviceContextProperties*)renderTargetProperties);
        }
        catch (Exception ex)
        {
            ex.SetException();
            return false;
        }
    }
}
