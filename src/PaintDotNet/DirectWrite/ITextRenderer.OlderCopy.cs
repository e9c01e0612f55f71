/*
 * Extends IPixelSnapping with drawing callbacks for glyph runs, inline objects, strikethroughs and
 * underlines. Each callback takes the caller's opaque drawing-context pointer, an origin, and an
 * opaque drawing-effect object.
 */
using System;
using System.Windows;
using System.Windows.Media;
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using PaintDotNet.Rendering;
using PaintDotNet.Direct2D;
namespace PaintDotNet.DirectWrite
{
    [NativeInterfaceID("ef8a8135-5cc6-45fe-8825-c5a0724eb819")]
    public interface ITextRenderer
        : IPixelSnapping
    {
        /// <summary>
        /// GlyphRun and GlyphRunDescription arrive as struct copies, but their arrays are still
        /// shared with the caller.
        /// </summary>
        void DrawGlyphRun(IntPtr clientDrawingContext, float baselineOriginX, float baselineOriginY, TextMeasuringMode measuringMode, GlyphRun glyphRun, GlyphRunDescription glyphRunDescription, object clientDrawingEffect);
        void DrawInlineObject(IntPtr clientDrawingContext, float originX, float originY, IInlineObject inlineObject, bool isSideways, bool isRightToLeft, object clientDrawingEffect);
        void DrawStrikethrough(IntPtr clientDrawingContext, float baselineOriginX, float baselineOriginY, Strikethrough strikethrough, object clientDrawingEffect);
        void DrawUnderline(IntPtr clientDrawingContext, float baselineOriginX, float baselineOriginY, Underline underline, object clientDrawingEffect);
    }
}
