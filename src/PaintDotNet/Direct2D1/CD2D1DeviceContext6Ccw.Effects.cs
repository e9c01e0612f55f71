/*
 * Each slot checks its required pointers and clears any out pointer before the work starts, so a
 * failure leaves that pointer null. It wraps native interfaces in managed references scoped to the
 * slot, calls the managed device context from GetObject(), and writes results back into native
 * memory.
 */
using System;
using System.Collections.Generic;
using PaintDotNet.Diagnostics;
using PaintDotNet.DirectWrite;
using PaintDotNet.Interop;
using PaintDotNet.Rendering;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Direct2D1
{
    /// <summary>
    /// The device context slots for effects, metafiles, SVG-styled text and colour glyph images,
    /// forwarded to the managed device context like the render target members: native structs are
    /// read into the managed types, and an exception is kept for the managed caller (its HResult
    /// returned where the slot has one).
    /// </summary>
    unsafe partial struct CD2D1DeviceContext6Ccw
    {
        public HRESULT CreateEffect(Guid* effectId, ID2D1Effect** effect)
        {
            try
            {
                // Both pointers are required; the effect ID is read as a DeviceEffectID through a
                // pointer cast, which relies on matching layouts.
                Validate.Begin()
                    .IsNotNull(effectId)
                    .IsNotNull(effect)
                    .Check();

                *effect = null;

                using IDeviceEffect effectT = GetObject().CreateEffect(in *(DeviceEffectID*)effectId);
                // GetIUnknown writes the native interface of the new effect into the out pointer.
                // A failing result throws and is returned below, and effectT's managed reference
                // is released when the slot ends.
                effectT.GetIUnknown(effect).ThrowOnError();
                return HRESULT.S_OK;
            }
            catch (Exception ex)
            {
                ex.SetException();
                return ex.HResult;
            }
        }

        /// <summary>
        /// Builds managed input descriptions from the native array, asks the managed context for
        /// the required rectangles, and writes them back index for index into requiredInputRects.
        /// </summary>
        public HRESULT GetEffectRequiredInputRectangles(
            ID2D1Effect* renderEffect,
            D2D_RECT_F* renderImageRectangle,
            D2D1_EFFECT_INPUT_DESCRIPTION* inputDescriptions,
            D2D_RECT_F* requiredInputRects,
            uint inputCount)
        {
            int count = 0;
            // Declared outside the try so that the finally block can release input references made
            // before a failure.
            IDeviceEffect?[]? inputEffects = null;
            try
            {
                Validate.IsNotNull(renderEffect);
                count = checked((int)inputCount);
                // With a zero count both arrays may be null, and the loops below never touch them.
                if (count > 0)
                {
                    Validate.Begin()
                        .IsNotNull(inputDescriptions)
                        .IsNotNull(requiredInputRects)
                        .Check();
                }

                using IDeviceEffect renderEffectT = ComObjectRef.CreateRef<IDeviceEffect>(renderEffect).NotNull();
                RectFloat? renderImageRectangleT = renderImageRectangle != null
                    ? (RectFloat)CastOperators.__cast(in *renderImageRectangle)
                    : null;

                // Example: with inputCount 3 and a null effect in the second description, NotNull
                // throws at i = 1. The finally block then releases inputEffects[0] and skips the
                // null slots 1 and 2.
                inputEffects = new IDeviceEffect?[count];
                var descriptions = new EffectInputDescription[count];
                for (int i = 0; i < count; ++i)
                {
                    // Each input index is narrowed with checked, and each input rectangle is
                    // converted with __cast.
                    inputEffects[i] = ComObjectRef.CreateRef<IDeviceEffect>(inputDescriptions[i].effect).NotNull();
                    descriptions[i] = new EffectInputDescription
                    {
                        Effect = inputEffects[i]!,
                        InputIndex = checked((int)inputDescriptions[i].inputIndex),
                        InputRectangle = (RectFloat)CastOperators.__cast(in inputDescriptions[i].inputRectangle),
                    };
                }

                // The render image rectangle is optional and is passed by reference as a nullable.
                IReadOnlyList<RectFloat> rects = GetObject().GetEffectRequiredInputRectangles(renderEffectT, in renderImageRectangleT, descriptions);
                for (int i = 0; i < count; ++i)
                {
                    // Results are written in place. This loop reads rects[i] for every index below
                    // count, so a shorter list throws here after the earlier rectangles have
                    // already been written.
                    requiredInputRects[i] = (D2D_RECT_F)CastOperators.__cast(rects[i]);
                }

                return HRESULT.S_OK;
            }
            catch (Exception ex)
            {
                ex.SetException();
                return ex.HResult;
            }
            finally
            {
                // This runs on success and failure alike; the render effect itself is released by
                // its using declaration instead.
                if (inputEffects is not null)
                {
                    foreach (IDeviceEffect? inputEffect in inputEffects)
                    {
                        inputEffect?.Dispose();
                    }
                }
            }
        }

        public HRESULT InvalidateEffectInputRectangle(ID2D1Effect* effect, uint input, D2D_RECT_F* inputRectangle)
        {
            try
            {
                Validate.Begin()
                    .IsNotNull(effect)
                    .IsNotNull(inputRectangle)
                    .Check();

                using IDeviceEffect effectT = ComObjectRef.CreateRef<IDeviceEffect>(effect).NotNull();
                // The input index is narrowed with checked, so a value above int.MaxValue fails
                // instead of wrapping to a negative number.
                GetObject().InvalidateEffectInputRectangle(effectT, checked((int)input), (RectFloat)CastOperators.__cast(in *inputRectangle));
                return HRESULT.S_OK;
            }
            catch (Exception ex)
            {
                ex.SetException();
                return ex.HResult;
            }
        }

        /// <summary>
        /// The slot returns void, so a failure leaves nothing drawn and is seen only through the
        /// kept exception.
        /// </summary>
        public void DrawGdiMetafile(ID2D1GdiMetafile* gdiMetafile, D2D_RECT_F* destinationRectangle, D2D_RECT_F* sourceRectangle)
        {
            try
            {
                Validate.Begin()
                    .IsNotNull(gdiMetafile)
                    .IsNotNull(destinationRectangle)
                    .Check();

                using IGdiMetafile gdiMetafileT = ComObjectRef.CreateRef<IGdiMetafile>(gdiMetafile).NotNull();
                RectFloat? sourceRectangleT = sourceRectangle != null
                    ? (RectFloat)CastOperators.__cast(in *sourceRectangle)
                    : null;
                GetObject().DrawGdiMetafile(gdiMetafileT, (RectFloat)CastOperators.__cast(in *destinationRectangle), in sourceRectangleT);
            }
            catch (Exception ex)
            {
                ex.SetException();
            }
        }

        public void DrawText(
            char* @string,
            uint stringLength,
            IDWriteTextFormat* textFormat,
            D2D_RECT_F* layoutRect,
            ID2D1Brush* defaultFillBrush,
            ID2D1SvgGlyphStyle* svgGlyphStyle,
            uint colorPaletteIndex,
            D2D1_DRAW_TEXT_OPTIONS options,
            DWRITE_MEASURING_MODE measuringMode)
        {
            try
            {
                // Only the format and the layout rectangle are checked up front. The default brush
                // goes through NotNull below, unlike the glyph style, which may be null.
                Validate.Begin()
                    .IsNotNull(textFormat)
                    .IsNotNull(layoutRect)
                    .Check();

                // With a zero length the string pointer may be null.
                string text = stringLength != 0
                    ? new string(@string, 0, checked((int)stringLength))
                    : string.Empty;

                using ITextFormat textFormatT = ComObjectRef.CreateRef<ITextFormat>(textFormat).NotNull();
                using IDeviceBrush brushT = ComObjectRef.CreateRef<IDeviceBrush>(defaultFillBrush).NotNull();
                using ISvgGlyphStyle svgGlyphStyleT = ComObjectRef.CreateRef<ISvgGlyphStyle>(svgGlyphStyle);
                // Enums are passed by numeric cast, and the palette index is narrowed with
                // checked, so a value beyond int.MaxValue fails rather than turning negative.
                GetObject().DrawText(
                    text,
                    textFormatT,
                    (RectFloat)CastOperators.__cast(in *layoutRect),
                    brushT,
                    svgGlyphStyleT,
                    checked((int)colorPaletteIndex),
                    (Direct2D.DrawTextOptions)options,
                    (TextMeasuringMode)measuringMode);
            }
            catch (Exception ex)
            {
                ex.SetException();
            }
        }

        /// <summary>
        /// The by-value glyph origin is reinterpreted through its address as Point2Float, and the
        /// two DPI values are joined into one Vector2Float for the managed call.
        /// </summary>
        public HRESULT GetColorBitmapGlyphImage(
            DWRITE_GLYPH_IMAGE_FORMATS glyphImageFormat,
            D2D_POINT_2F glyphOrigin,
            IDWriteFontFace* fontFace,
            float fontEmSize,
            ushort glyphIndex,
            BOOL isSideways,
            D2D_MATRIX_3X2_F* worldTransform,
            float dpiX,
            float dpiY,
            D2D_MATRIX_3X2_F* glyphTransform,
            ID2D1Image** glyphImage)
        {
            try
            {
                Validate.Begin()
                    .IsNotNull(fontFace)
                    .IsNotNull(glyphTransform)
                    .IsNotNull(glyphImage)
                    .Check();

                *glyphImage = null;

                using IFontFace fontFaceT = ComObjectRef.CreateRef<IFontFace>(fontFace).NotNull();
                // A null world transform stays null; a present one is copied out of native memory
                // before the managed call.
                Matrix3x2Float? worldTransformT = worldTransform != null ? *(Matrix3x2Float*)worldTransform : null;
                using IDeviceImage image = GetObject().GetColorBitmapGlyphImage(
                    (GlyphImageFormats)glyphImageFormat,
                    *(Point2Float*)&glyphOrigin,
                    fontFaceT,
                    fontEmSize,
                    glyphIndex,
                    isSideways,
                    in worldTransformT,
                    new Vector2Float(dpiX, dpiY),
                    out Matrix3x2Float glyphTransformT);

                *(Matrix3x2Float*)glyphTransform = glyphTransformT;
                // The glyph transform is written back before the image is handed out. If
                // GetIUnknown fails, the caller still has the transform but a null image.
                image.GetIUnknown(glyphImage).ThrowOnError();
                return HRESULT.S_OK;
            }
            catch (Exception ex)
            {
                ex.SetException();
                return ex.HResult;
            }
        }

        /// <summary>
        /// Takes the same steps as GetColorBitmapGlyphImage, but the default brush is optional here
        /// and the result is a command list rather than an image.
        /// </summary>
        public HRESULT GetSvgGlyphImage(
            D2D_POINT_2F glyphOrigin,
            IDWriteFontFace* fontFace,
            float fontEmSize,
            ushort glyphIndex,
            BOOL isSideways,
            D2D_MATRIX_3X2_F* worldTransform,
            ID2D1Brush* defaultFillBrush,
            ID2D1SvgGlyphStyle* svgGlyphStyle,
            uint colorPaletteIndex,
            D2D_MATRIX_3X2_F* glyphTransform,
            ID2D1CommandList** glyphImage)
        {
            try
            {
                Validate.Begin()
                    .IsNotNull(fontFace)
                    .IsNotNull(glyphTransform)
                    .IsNotNull(glyphImage)
                    .Check();

                *glyphImage = null;

                using IFontFace fontFaceT = ComObjectRef.CreateRef<IFontFace>(fontFace).NotNull();
                using IDeviceBrush? brushT = ComObjectRef.CreateRef<IDeviceBrush>(defaultFillBrush);
                using ISvgGlyphStyle? svgGlyphStyleT = ComObjectRef.CreateRef<ISvgGlyphStyle>(svgGlyphStyle);
                Matrix3x2Float? worldTransformT = worldTransform != null ? *(Matrix3x2Float*)worldTransform : null;
                using ICommandList commandList = GetObject().GetSvgGlyphImage(
                    *(Point2Float*)&glyphOrigin,
                    fontFaceT,
                    fontEmSize,
                    glyphIndex,
                    isSideways,
                    in worldTransformT,
                    brushT,
                    svgGlyphStyleT,
                    checked((int)colorPaletteIndex),
                    out Matrix3x2Float glyphTransformT);

                *(Matrix3x2Float*)glyphTransform = glyphTransformT;
                // As above, the transform is already written when the command list is handed out,
                // and commandList's own reference is released when the slot ends.
                commandList.GetIUnknown(glyphImage).ThrowOnError();
                return HRESULT.S_OK;
            }
            catch (Exception ex)
            {
                ex.SetException();
                return ex.HResult;
            }
        }
    }
}
