using System;
using PaintDotNet.Imaging;
using PaintDotNet.Interop;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.DirectWrite;

partial class DWriteColorGlyphRunEnumerator1
{
    /// <summary>
    /// The run the last MoveNext reached. Its spans point into the enumerator's native memory and
    /// its font face is the cached one, so both stay valid only until the next MoveNext.
    /// </summary>
    public unsafe ColorGlyphRun Current
    {
        get
        {
            using SelfHandle handle = AcquireSelfHandle();

            DWRITE_COLOR_GLYPH_RUN1* pRun;
            handle.pDWriteColorGlyphRunEnumerator1->GetCurrentRun(&pRun).ThrowOnError();

            DWRITE_GLYPH_RUN* pGlyphRun = &pRun->glyphRun;
            IFontFace fontFace = GetOrCreateFontFace(pGlyphRun->fontFace);

            // With zero glyphs the index and advance pointers may be null and give empty spans;
            // offsets are optional.
            int glyphCount = checked((int)pGlyphRun->glyphCount);
            GlyphRun glyphRun = new GlyphRun(
                fontFace,
                pGlyphRun->fontEmSize,
                new ReadOnlySpan<ushort>(pGlyphRun->glyphIndices, glyphCount),
                new ReadOnlySpan<float>(pGlyphRun->glyphAdvances, glyphCount),
                pGlyphRun->glyphOffsets != null ? new ReadOnlySpan<GlyphOffset>(pGlyphRun->glyphOffsets, glyphCount) : default,
                pGlyphRun->isSideways,
                checked((int)pGlyphRun->bidiLevel));

            GlyphRunDescription glyphRunDescription;
            DWRITE_GLYPH_RUN_DESCRIPTION* pDescription = pRun->glyphRunDescription;
            if (pDescription == null)
            {
                glyphRunDescription = default;
            }
            else
            {
                // The string and the cluster map both take their length from stringLength.
                int stringLength = checked((int)pDescription->stringLength);
                glyphRunDescription = new GlyphRunDescription(
                    pDescription->localeName != null
                        ? new ReadOnlySpan<char>(pDescription->localeName, WindowsUtil.GetStringLength(pDescription->localeName))
                        : default,
                    pDescription->@string != null ? new ReadOnlySpan<char>(pDescription->@string, stringLength) : default,
                    pDescription->clusterMap != null ? new ReadOnlySpan<ushort>(pDescription->clusterMap, stringLength) : default,
                    checked((int)pDescription->textPosition));
            }

            return new ColorGlyphRun(
                glyphRun,
                glyphRunDescription,
                *(ColorRgba128Float*)&pRun->runColor,
                pRun->baselineOriginX,
                pRun->baselineOriginY,
                pRun->paletteIndex,
                (GlyphImageFormats)pRun->glyphImageFormat,
                (TextMeasuringMode)pRun->measuringMode);
        }
    }
}
