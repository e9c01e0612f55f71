/*
 * Declares managed interfaces for DirectWrite text and font objects, each tied to its native
 * interface by the NativeInterface attribute. IDirectWriteFactory is the source of most other
 * objects: it hands out loaders, builders, layouts, formats, rendering parameters and glyph-run
 * analyses. Custom fonts follow a chain of calls: the in-memory loader turns byte buffers into
 * IFontFile references, IFontSetBuilder gathers those files into an IFontSet, and the factory
 * turns the set into an IFontCollection. Fallback works the same way: IFontFallbackBuilder
 * collects Unicode-range mappings and produces an IFontFallback. That fallback then reads text
 * through an ITextAnalysisSource to pick fonts.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D1;
using PaintDotNet.Direct2D1.Interop;
using PaintDotNet.DirectWrite.Interop;
using PaintDotNet.Gdi;
using PaintDotNet.Gdi.Interop;
using PaintDotNet.Imaging;
using PaintDotNet.Interop;
using PaintDotNet.Rendering;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;

namespace PaintDotNet.DirectWrite
{
    /// <summary>
    /// Produces coverage textures for one glyph run, which comes from
    /// IDirectWriteFactory.CreateGlyphRunAnalysis.
    /// </summary>
    [NativeInterface(typeof(IDWriteGlyphRunAnalysis))]
    internal interface IGlyphRunAnalysis
        : IInternalImpl, IObjectRef
    {
        RectInt32 GetAlphaTextureBounds(GlyphRunAnalysisTextureType textureType);

        /// <summary>
        /// Expects textureBounds from GetAlphaTextureBounds for the same texture type, and a buffer
        /// sized for that area. For example, 10×4 bounds with a one-byte-per-pixel type need 40
        /// bytes.
        /// </summary>
        void CreateAlphaTexture(GlyphRunAnalysisTextureType textureType, RectInt32 textureBounds, ExtentPtr<byte> alphaValues);
        GlyphRunAlphaBlendParameters GetAlphaBlendParameters(ITextRenderingParameters renderingParameters);
    }

    [NativeInterface(typeof(IDWriteInMemoryFontFileLoader))]
    internal interface IInMemoryFontFileLoader
        : IFontFileLoader
    {
        /// <summary>
        /// The font data is passed with ownerObject, so the owner can be kept alive for as long as
        /// the returned file references the bytes.
        /// </summary>
        IFontFile CreateInMemoryFontFileReference(
            IDirectWriteFactory factory,
            ExtentPtr<byte> fontData,
            IObjectRef ownerObject);

        /// <summary>
        /// Counts the files created through this loader.
        /// </summary>
        Int32 FileCount { get; }
    }

    /// <summary>
    /// Walks a color glyph's paint tree. First call SetCurrentGlyph, then step with
    /// MoveToFirstChild, MoveToNextSibling and MoveToParent.
    /// </summary>
    [NativeInterface(typeof(IDWritePaintReader))]
    internal interface IPaintReader
        : IInternalImpl, IObjectRef
    {
        (PaintElement element, RectFloat paintBounds, PaintAttributes paintAttributes) SetCurrentGlyph(int glyphIndex);
        /// <summary>
        /// Sets the text color and palette choice before reading elements, so colors resolved
        /// during the walk use them.
        /// </summary>
        void SetTextColor(ColorRgba128Float textColor);
        void SetColorPaletteIndex(int colorPaletteIndex);
        void SetCustomColorPalette(ReadOnlySpan<ColorRgba128Float> paletteEntries);
        /// <summary>
        /// Moves down one level and returns the element it lands on. MoveToParent undoes the move.
        /// </summary>
        PaintElement MoveToFirstChild();

        PaintElement MoveToNextSibling();

        void MoveToParent();

        /// <summary>
        /// Reads as many stops as the span holds, beginning at firstGradientStopIndex.
        /// </summary>
        void GetGradientStops(int firstGradientStopIndex, Span<GradientStop> gradientStops);
        void GetGradientStopColors(int firstGradientStopIndex, Span<PaintColor> gradientStopColors);
    }

    /// <summary>
    /// CustomImplementationAllowed lets managed code implement this source, which DirectWrite reads
    /// text from.
    /// </summary>
    [NativeInterface(typeof(IDWriteTextAnalysisSource))]
    [CustomImplementationAllowed]
    internal interface ITextAnalysisSource
        : IObjectRef
    {

        /// <summary>
        /// Returns the text that starts at textPosition. GetTextBeforePosition returns the text
        /// that ends there.
        /// </summary>
        ReadOnlyMemory<char> GetTextAtPosition(int textPosition);
        ReadOnlyMemory<char> GetTextBeforePosition(int textPosition);

        ReadingDirection ParagraphReadingDirection { get; }

        /// <summary>
        /// textLength receives how many characters from textPosition share the returned locale, so
        /// callers can skip ahead by that run.
        /// </summary>
        string GetLocaleName(int textPosition, out int textLength);

        INumberSubstitution GetNumberSubstitution(int textPosition, out int textLength);
    }

    /// <summary>
    /// Reference to one font file. GetReferenceKey is the key its loader uses to find the file
    /// data.
    /// </summary>
    [NativeInterface<IDWriteFontFile>]
    internal interface IFontFile
        : IInternalImpl, IObjectRef
    {
        FontFileAnalysis Analyze();
        IFontFileLoader GetLoader();
        ReadOnlyMemory<byte> GetReferenceKey();
    }

    [NativeInterface(typeof(IDWriteFontSet1))]
    internal interface IFontSet
        : IInternalImpl, IObjectRef
    {
        /// <summary>
        /// Number of fonts in the set, one per face the builder added.
        /// </summary>
        int FontCount { get; }
    }

    [NativeInterface(typeof(IDWriteFontFallbackBuilder))]
    internal interface IFontFallbackBuilder
        : IInternalImpl, IObjectRef
    {
        /// <summary>
        /// Maps the given Unicode ranges to the listed families. Leaving fontCollection null leaves
        /// the collection unspecified, and scale defaults to 1.0, which means no size change.
        /// </summary>
        void AddMapping(
            ReadOnlySpan<UnicodeRange> ranges,
            ReadOnlySpan<string> targetFamilyNames,
            IFontCollection? fontCollection = null,
            string? localeName = null,
            string? baseFamilyName = null,
            float scale = 1.0f);

        /// <summary>
        /// Copies every mapping of an existing fallback into this builder, so custom ranges can be
        /// layered on top of it.
        /// </summary>
        void AddMappings(IFontFallback fontFallback);

        /// <summary>
        /// Builds the fallback from all mappings added so far.
        /// </summary>
        IFontFallback CreateFontFallback();
    }

    /// <summary>
    /// Adds files one by one, then builds an IFontSet that the factory can turn into a collection.
    /// </summary>
    [NativeInterface(typeof(IDWriteFontSetBuilder1))]
    internal interface IFontSetBuilder
        : IInternalImpl, IObjectRef
    {
        void AddFontFile(IFontFile fontFile);

        IFontSet CreateFontSet();
    }

    /// <summary>
    /// Picks fonts for text that the base font cannot display.
    /// </summary>
    [NativeInterface(typeof(IDWriteFontFallback1))]
    [SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Keeping this consistent with the others we have to link to 'Native' libraries.")]
    internal interface IFontFallback
        : IInternalImpl, IObjectRef
    {
        (int mappedLength, IFont mappedFont, float scale) MapCharacters(
            ITextAnalysisSource analysisSource,
            int textPosition,
            int textLength,
            IFontCollection baseFontCollection,
            string baseFamilyName,
            FontWeight baseWeight,
            FontStyle baseStyle,
            FontStretch baseStretch);

        (int mappedLength, IFontFace mappedFontFace, float scale) MapCharacters(
            ITextAnalysisSource analysisSource,
            int textPosition,
            int textLength,
            IFontCollection baseFontCollection,
            string? baseFamilyName,
            ReadOnlySpan<FontAxisValue> fontAxisValues);
    }

    /// <summary>
    /// Represents a set of fonts.
    /// </summary>
    [NativeInterface(typeof(IDWriteFontList2))]
    public interface IFontList
        : IInternalImpl, IObjectRef
    {
        /// <summary>
        /// Collection that the listed fonts come from.
        /// </summary>
        IFontCollection FontCollection { get; }
        Int32 FontCount { get; }
        /// <summary>
        /// Valid indices run from 0 to FontCount − 1.
        /// </summary>
        IFont GetFont(Int32 index);
    }

    /// <summary>
    /// Represents a collection of font families.
    /// </summary>
    [NativeInterface(typeof(IDWriteFontCollection3))]
    public interface IFontCollection
        : IObjectRef
    {
        int FontFamilyCount { get; }
        /// <summary>
        /// Finds a family's index for use with GetFontFamily.
        /// </summary>
        int IndexOfFamilyName(string familyName);
        IFontFamily GetFontFamily(int index);
        IFont GetFontFromFontFace(IFontFace fontFace);
    }

    /// <summary>
    /// PreferDerivedInterface names IFontFace6, from which IFontFace7 derives.
    /// </summary>
    [NativeInterface(typeof(IDWriteFontFace5))]
    [PreferDerivedInterface(typeof(IFontFace6))]
    public interface IFontFace
        : IInternalImpl, IObjectRef
    {
        FontMetrics Metrics { get; }
        bool IsColorFont { get; }
        internal int ColorPaletteCount { get; }
        internal int PaletteEntryCount { get; }
        /// <summary>
        /// Appends the glyph outlines to geometrySink. Advances and offsets may be left empty.
        /// </summary>
        void GetGlyphRunOutline(
            float emSize,
            ReadOnlySpan<ushort> glyphIndices,
            [Optional] ReadOnlySpan<float> glyphAdvances,
            [Optional] ReadOnlySpan<GlyphOffset> glyphOffsets,
            bool isSideways,
            bool isRightToLeft,
            ISimplifiedGeometrySink geometrySink);
        /// <summary>
        /// The two overloads differ in input: one takes DIP scale only, the other takes DPI, a
        /// transform and sideways and outline-threshold settings.
        /// </summary>
        TextRenderingMode GetRecommendedRenderingMode(float emSize, float pixelsPerDip, TextMeasuringMode measuringMode, ITextRenderingParameters? renderingParameters);
        TextRenderingMode GetRecommendedRenderingMode(float emSize, Vector2Float dpi, in Matrix3x2Float? transform, bool isSideways, OutlineThreshold outlineThreshold, TextMeasuringMode measuringMode, ITextRenderingParameters? renderingParameters);
        /// <summary>
        /// Fills the span with entries of one palette, beginning at firstEntryIndex.
        /// PaletteEntryCount bounds those indices.
        /// </summary>
        internal void GetPaletteEntries(int colorPaletteIndex, int firstEntryIndex, Span<ColorRgba128Float> paletteEntries);
        internal ILocalizedStrings FamilyNames { get; }
        internal GlyphImageFormats GetGlyphImageFormats();

        /// <summary>
        /// Reports the formats available for one glyph across the pixels-per-em range from
        /// pixelsPerEmFirst to pixelsPerEmLast.
        /// </summary>
        internal GlyphImageFormats GetGlyphImageFormats(ushort glyphId, uint pixelsPerEmFirst, uint pixelsPerEmLast);
        internal GlyphImageData GetGlyphImageData(
            ushort glyphId,
            uint pixelsPerEm,
            GlyphImageFormats glyphImageFormat);

        /// <summary>
        /// Returns data obtained from GetGlyphImageData, so each fetch pairs with one call here.
        /// </summary>
        internal void ReleaseGlyphImageData(in GlyphImageData glyphImageData);
    }

    [NativeInterface(typeof(IDWriteFontFace7))]
    [SuppressMessage("Style", "SA1300:Element should begin with upper-case letter", Justification = WindowsConstants.InterfaceNameJustification)]
    internal interface IFontFace7
        : IFontFace6
    {
        /// <summary>
        /// Reports the paint feature level for a format, which is then passed to CreatePaintReader.
        /// </summary>
        PaintFeatureLevel GetPaintFeatureLevel(GlyphImageFormats glyphImageFormat);
        IPaintReader CreatePaintReader(GlyphImageFormats glyphImageFormat, PaintFeatureLevel paintFeatureLevel);
    }

    /// <summary>
    /// Represents a family of related fonts.
    /// </summary>
    [NativeInterface(typeof(IDWriteFontFamily2))]
    public interface IFontFamily
        :  IFontList
    {
        /// <summary>
        /// Family names per locale, read by index from ILocalizedStrings.
        /// </summary>
        ILocalizedStrings FamilyNames { get; }

        /// <summary>
        /// Gets the font in the font collection that best matches the specified properties.
        /// </summary>
        IFont GetFirstMatchingFont(FontWeight weight, FontStretch stretch, FontStyle style);

        /// <summary>
        /// Gets the collection of fonts in this family that match the specified properties.
        /// </summary>
        IFontList GetMatchingFonts(FontWeight weight, FontStretch stretch, FontStyle style);
    }

    /// <summary>
    /// Represents a collection of localized, human-readable strings.
    /// </summary>
    /// <remarks>
    /// All localized human-readable strings exposed by the font model are represented by <see cref="ILocalizedStrings" />.
    /// </remarks>
    [NativeInterface(typeof(IDWriteLocalizedStrings))]
    public interface ILocalizedStrings
        : IInternalImpl, IObjectRef
    {
        /// <summary>
        /// Gets the number of language/string pairs.
        /// </summary>
        Int32 Count { get; }

        /// <summary>
        /// GetLocaleName and GetString at the same index form one language/string pair.
        /// IndexOfLocaleName finds that index.
        /// </summary>
        String GetLocaleName(Int32 index);

        String GetString(Int32 index);

        Int32 IndexOfLocaleName(String localeName);
    }

    /// <summary>
    /// Root object that creates and links most of the other interfaces declared here.
    /// </summary>
    [NativeInterface(typeof(IDWriteFactory7))]
    [SuppressMessage("Style", "SA1300:Element should begin with upper-case letter", Justification=WindowsConstants.InterfaceNameJustification)]
    public interface IDirectWriteFactory
        : IInternalImpl, IObjectRef
    {
        /// <summary>
        /// Obtains the system font collection.
        /// </summary>
        /// <param name="checkForUpdates">
        /// If this parameter is TRUE, the function performs an immediate check for changes to the set of
        /// font families. If this parameter is FALSE, the function will return a cached font collection if available.
        /// </param>
        IFontCollection GetSystemFontCollection(bool checkForUpdates);

        IDirectWriteGdiInterop GdiInterop { get; }

        IInlineObject CreateEllipsisTrimmingSign(ITextFormat textFormat);

        internal IFontFallback GetSystemFontFallback();
        /// <summary>
        /// Registration pairs with UnregisterFontFileLoader for the same loader.
        /// </summary>
        internal void RegisterFontFileLoader(IFontFileLoader fontFileLoader);
        internal void UnregisterFontFileLoader(IFontFileLoader fontFileLoader);
        
        /// <summary>
        /// Creates a reference to a font file on disk. lastWriteTime is optional.
        /// </summary>
        internal IFontFile CreateFontFileReference(string filePath, DateTime? lastWriteTime = null);

        /// <summary>
        /// Splits a glyph run into color layers, each read through the returned enumerator and
        /// drawn with the chosen palette.
        /// </summary>
        internal IColorGlyphRunEnumerator TranslateColorGlyphRun(
            Point2Float baselineOrigin,
            in GlyphRun glyphRun,
            in GlyphRunDescription glyphRunDescription,
            GlyphImageFormats desiredGlyphImageFormats,
            TextMeasuringMode measuringMode,
            in Matrix3x2Float? worldAndDpiTransform,
            int colorPaletteIndex);

        internal IInMemoryFontFileLoader CreateInMemoryFontFileLoader();
        internal IFontSetBuilder CreateFontSetBuilder();
        /// <summary>
        /// Final step of the custom-font chain: turns a set built by IFontSetBuilder into a
        /// searchable collection.
        /// </summary>
        internal IFontCollection CreateFontCollectionFromFontSet(IFontSet fontSet);
        internal IFontFallbackBuilder CreateFontFallbackBuilder();
        /// <summary>
        /// The defaults are zero layout size, one pixel per DIP, no transform and GDI classic
        /// measuring unless useGdiNatural is set.
        /// </summary>
        ITextLayout CreateGdiCompatibleTextLayout(string text, ITextFormat textFormat, float layoutWidth = 0f, float layoutHeight = 0f, float pixelsPerDip = 1f, in Matrix3x2Float? transform = null, bool useGdiNatural = false);
        /// <summary>
        /// The analysis it returns supplies alpha textures for rasterizing this run at
        /// baselineOrigin.
        /// </summary>
        internal IGlyphRunAnalysis CreateGlyphRunAnalysis(in GlyphRun glyphRun, in Matrix3x2Float? transform, TextRenderingMode renderingMode, TextMeasuringMode measuringMode, GridFitMode gridFitMode, GlyphAntialiasMode antialiasMode, Vector2Float baselineOrigin);
        ITextFormat CreateTextFormat(string fontFamilyName, IFontCollection fontCollection, FontWeight fontWeight, FontStyle fontStyle, FontStretch fontStretch, float fontSize, string? localeName = null);

        /// <summary>
        /// With no limits given, maxWidth and maxHeight default to 65535, so text is laid out
        /// without a practical box limit.
        /// </summary>
        ITextLayout CreateTextLayout(string text, ITextFormat textFormat, float maxWidth = 65535, float maxHeight = 65535);
        ITextRenderingParameters CreateMonitorTextRenderingParameters(nint hMonitor);
        /// <summary>
        /// Every tuning value has a default, so callers can override only the settings they need.
        /// </summary>
        ITextRenderingParameters CreateCustomTextRenderingParameters(float gamma = 1.8f, float enhancedContrast = 0.5f, float grayscaleEnhancedContrast = 1f, float clearTypeLevel = 0.5f, PixelGeometry pixelGeometry = PixelGeometry.Rgb, TextRenderingMode renderingMode = TextRenderingMode.Default, GridFitMode gridFitMode = GridFitMode.Default);
        ITextRenderingParameters CreateTextRenderingParameters();

        /// <summary>
        /// The result is what ITextAnalysisSource.GetNumberSubstitution returns for text runs.
        /// </summary>
        internal INumberSubstitution CreateNumberSubstitution(NumberSubstitutionMethod substitutionMethod, string? localeName = null, bool ignoreUserOverride = false);
        ITypography CreateTypography();

    }

    /// <summary>
    /// Converts between DirectWrite fonts and GDI LOGFONT data or device contexts.
    /// </summary>
    [NativeInterface(typeof(IDWriteGdiInterop1))]
    public interface IDirectWriteGdiInterop
        : IInternalImpl, IObjectRef
    {
        IFont CreateFontFromLogFont(in GdiLogFont logFont);
        /// <summary>
        /// isSystemFont reports whether the font belongs to the system collection.
        /// </summary>
        GdiLogFont ConvertFontToLogFont(IFont font, out bool isSystemFont);
        GdiLogFont ConvertFontFaceToLogFont(IFontFace font);
        IFontFace CreateFontFaceFromHdc(IntPtr hdc);
    }
}
