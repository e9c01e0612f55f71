/*
 * Receives the output of ITextLayout.Draw. The layout calls these methods as it walks the text,
 * each time with the clientDrawingContext passed to Draw and the drawing effect stored on that
 * range, so an implementation decides how glyphs, inline objects and line decorations are painted.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using PaintDotNet.Rendering;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;

namespace PaintDotNet.DirectWrite;

[NativeInterface<IDWriteTextRenderer1>]
[CustomImplementationAllowed]
public partial interface ITextRenderer
    : ITextPixelSnapping
{
    /// <summary>
    /// baselineOrigin is the pen position on the baseline, not the top of the line;
    /// glyphRunDescription ties the glyphs back to their source text.
    /// </summary>
    unsafe void DrawGlyphRun(
        object? clientDrawingContext,
        Point2Float baselineOrigin,
        GlyphOrientationAngle orientationAngle,
        TextMeasuringMode measuringMode,
        in GlyphRun glyphRun,
        in GlyphRunDescription glyphRunDescription,
        IObjectRef? clientDrawingEffect);

    unsafe void DrawInlineObject(
        object? clientDrawingContext,
        Point2Float origin,
        GlyphOrientationAngle orientationAngle,
        IInlineObject inlineObject,
        bool isSideways,
        bool isRightToLeft,
        IObjectRef? clientDrawingEffect);

    unsafe void DrawStrikethrough(
        object? clientDrawingContext,
        Point2Float baselineOrigin,
        GlyphOrientationAngle orientationAngle,
        in TextStrikethrough strikethrough,
        IObjectRef? clientDrawingEffect);

    unsafe void DrawUnderline(
        object? clientDrawingContext,
        Point2Float baselineOrigin,
        GlyphOrientationAngle orientationAngle,
        in TextUnderline underline,
        IObjectRef? clientDrawingEffect);
}
