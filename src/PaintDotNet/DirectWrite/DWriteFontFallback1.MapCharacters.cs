using System;
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;

namespace PaintDotNet.DirectWrite
{
    internal unsafe partial class DWriteFontFallback1
    {
        /// <summary>
        /// Maps the text from textPosition to a font. When no font covers the run, mappedFont is
        /// null and mappedLength is the number of characters to skip. The returned font is owned
        /// by the caller.
        /// </summary>
        public (int mappedLength, IFont mappedFont, float scale) MapCharacters(
            ITextAnalysisSource analysisSource,
            int textPosition,
            int textLength,
            IFontCollection baseFontCollection,
            string baseFamilyName,
            FontWeight baseWeight,
            FontStyle baseStyle,
            FontStretch baseStretch)
        {
            using var self = AcquireSelfHandle();

            using ComPtr<IDWriteTextAnalysisSource> spAnalysisSource = default;
            ComObject.GetIUnknown(analysisSource, spAnalysisSource.GetAddressOf()).ThrowOnError();

            using ComPtr<IDWriteFontCollection> spBaseFontCollection = default;
            ComObject.GetIUnknown(baseFontCollection, spBaseFontCollection.GetAddressOf()).ThrowOnError();

            uint mappedLength = 0;
            float scale = 0;
            using ComPtr<IDWriteFont> spMappedFont = default;
            fixed (char* pBaseFamilyName = baseFamilyName)
            {
                self.pDWriteFontFallback1->MapCharacters(
                    spAnalysisSource.Get(),
                    (uint)textPosition,
                    (uint)textLength,
                    spBaseFontCollection.Get(),
                    pBaseFamilyName,
                    (DWRITE_FONT_WEIGHT)baseWeight,
                    (DWRITE_FONT_STYLE)baseStyle,
                    (DWRITE_FONT_STRETCH)baseStretch,
                    &mappedLength,
                    spMappedFont.GetAddressOf(),
                    &scale).ThrowOnError();
            }

            IFont mappedFont = ComObjectRef.CreateRef<IFont>(spMappedFont);
            return ((int)mappedLength, mappedFont, scale);
        }

        /// <summary>
        /// Maps the text from textPosition to a font face with the given axis values. When no
        /// font covers the run, mappedFontFace is null and mappedLength is the number of
        /// characters to skip. The returned face is owned by the caller.
        /// </summary>
        public (int mappedLength, IFontFace mappedFontFace, float scale) MapCharacters(
            ITextAnalysisSource analysisSource,
            int textPosition,
            int textLength,
            IFontCollection baseFontCollection,
            string? baseFamilyName,
            ReadOnlySpan<FontAxisValue> fontAxisValues)
        {
            using var self = AcquireSelfHandle();

            using ComPtr<IDWriteTextAnalysisSource> spAnalysisSource = default;
            ComObject.GetIUnknown(analysisSource, spAnalysisSource.GetAddressOf()).ThrowOnError();

            using ComPtr<IDWriteFontCollection> spBaseFontCollection = default;
            ComObject.GetIUnknown(baseFontCollection, spBaseFontCollection.GetAddressOf()).ThrowOnError();

            uint mappedLength = 0;
            float scale = 0;
            using ComPtr<IDWriteFontFace5> spMappedFontFace = default;
            // FontAxisValue has the layout of DWRITE_FONT_AXIS_VALUE (tag, then value).
            fixed (char* pBaseFamilyName = baseFamilyName)
            fixed (FontAxisValue* pFontAxisValues = fontAxisValues)
            {
                self.pDWriteFontFallback1->MapCharacters(
                    spAnalysisSource.Get(),
                    (uint)textPosition,
                    (uint)textLength,
                    spBaseFontCollection.Get(),
                    pBaseFamilyName,
                    (DWRITE_FONT_AXIS_VALUE*)pFontAxisValues,
                    (uint)fontAxisValues.Length,
                    &mappedLength,
                    &scale,
                    spMappedFontFace.GetAddressOf()).ThrowOnError();
            }

            IFontFace mappedFontFace = ComObjectRef.CreateRef<IFontFace>(spMappedFontFace);
            return ((int)mappedLength, mappedFontFace, scale);
        }
    }
}
