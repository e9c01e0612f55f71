using System.Runtime.CompilerServices;
using PaintDotNet.DirectWrite;
using PaintDotNet.Interop;
using PaintDotNet.Rendering;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using TextMeasuringMode = PaintDotNet.DirectWrite.TextMeasuringMode;

namespace PaintDotNet.Direct2D1;

// The two queries of IDeviceContext that the rest of the class does not answer.
internal partial class D2D1DeviceContext6
{
    /// <summary>
    /// Whether this context could serve as a render target with the given properties: the same
    /// struct is passed as the native render target properties, which it lays out alike.
    /// </summary>
    public unsafe bool IsSupported(in DeviceContextProperties deviceContextProperties)
    {
        using var self = AcquireSelfHandle();

        fixed (DeviceContextProperties* pProperties = &deviceContextProperties)
        {
            return self.pD2D1DeviceContext6->IsSupported((D2D1_RENDER_TARGET_PROPERTIES*)pProperties);
        }
    }

    /// <summary>
    /// The bounds of the glyph run in device-independent pixels, with the current transform
    /// applied; the run is passed as in <see cref="DrawGlyphRun"/>, without a description.
    /// </summary>
    public unsafe RectFloat GetGlyphRunWorldBounds(
        Point2Float baselineOrigin,
        in GlyphRun glyphRun,
        TextMeasuringMode measuringMode = TextMeasuringMode.Natural)
    {
        using var self = AcquireSelfHandle();

        using ComPtr<IDWriteFontFace> spFontFace = default;
        HRESULT hr = ComObject.GetIUnknown(glyphRun.FontFace, &spFontFace);
        hr.ThrowOnError(this);

        fixed (ushort* pGlyphIndices = &glyphRun.GlyphIndices.GetPinnableReference())
        fixed (float* pGlyphAdvances = &glyphRun.GlyphAdvances.GetPinnableReference())
        fixed (GlyphOffset* pGlyphOffsets = &glyphRun.GlyphOffsets.GetPinnableReference())
        {
            var d2dGlyphRun = new DWRITE_GLYPH_RUN
            {
                fontFace = spFontFace,
                fontEmSize = glyphRun.FontEmSize,
                glyphCount = checked((uint)glyphRun.GlyphIndices.Length),
                glyphIndices = pGlyphIndices,
                glyphAdvances = pGlyphAdvances,
                glyphOffsets = (DWRITE_GLYPH_OFFSET*)pGlyphOffsets,
                isSideways = glyphRun.IsSideways,
                bidiLevel = checked((uint)glyphRun.BidiLevel),
            };

            D2D_RECT_F bounds;
            hr = self.pD2D1DeviceContext6->GetGlyphRunWorldBounds(
                baselineOrigin: Unsafe.BitCast<Point2Float, D2D_POINT_2F>(baselineOrigin),
                glyphRun: &d2dGlyphRun,
                measuringMode: (DWRITE_MEASURING_MODE)measuringMode,
                bounds: &bounds);
            hr.ThrowOnError(this);

            return (RectFloat)bounds;
        }
    }
}
