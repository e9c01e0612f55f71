/*
 * Declares the operations a font face object exposes. These cover design and GDI-compatible
 * metrics, mapping code points to glyph indices, writing glyph outlines into an IGeometrySink, and
 * recommending a rendering mode. It also has read-only face properties such as glyph count, index,
 * simulations, type and the symbol-font flag.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Media;
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using PaintDotNet.Rendering;
using PaintDotNet.Direct2D;
namespace PaintDotNet.DirectWrite
{
    [NativeInterfaceID("5f49804d-7024-4d43-bfa9-d25984f53849")]
    public interface IFontFace
        : IDirectWriteObject,
          IObjectRef
    {
        GlyphMetrics[] GetDesignGlyphMetrics(ushort[] glyphIndices, bool isSideways);
        FontMetrics GetGdiCompatibleMetrics(float emSize, float pixelsPerDip, MatrixFloat? transform);
        GlyphMetrics[] GetGdiCompatibleGlyphMetrics(float emSize, float pixelsPerDip, MatrixFloat? transform, bool useGdiNatural, ushort[] glyphIndices, bool isSideways);
        int GlyphCount { get; }
        ushort[] GetGlyphIndices(uint[] codePoints);
        /// <summary>
        /// glyphAdvances and glyphOffsets may be omitted; the outline is written into geometrySink
        /// rather than being returned.
        /// </summary>
        void GetGlyphRunOutline(float emSize, ushort[] glyphIndices, [Optional]float[] glyphAdvances, [Optional]GlyphOffset[] glyphOffsets, bool isSideways, bool isRightToLeft, IGeometrySink geometrySink);
        int Index { get; }
        FontMetrics Metrics { get; }
        TextRenderingMode GetRecommendedRenderingMode(float emSize, float pixelsPerDip, TextMeasuringMode measuringMode, ITextRenderingParams renderingParams);
        FontSimulations Simulations { get; }
        FontFaceType Type { get; }
        bool IsSymbolFont { get; }
    }
}
