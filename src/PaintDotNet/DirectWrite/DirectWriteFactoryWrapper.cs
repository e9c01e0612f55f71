/*
 * Decorates an IDirectWriteFactory by forwarding every member unchanged to InnerRef. Every member
 * is virtual, so a subclass can override only the calls it needs to intercept, log or alter, and
 * inherits plain forwarding for the rest. The wrapper adds no state or checks of its own:
 * arguments, results and exceptions pass straight through. Optional-parameter defaults declared
 * here apply only when a call is made through an expression of this class type. When the call is
 * made through the interface, C# takes the defaults from the interface declaration instead.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using PaintDotNet.Rendering;
using System;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.DirectWrite;

internal class DirectWriteFactoryWrapper
    : ComObjectRefWrapper<IDirectWriteFactory>,
      IDirectWriteFactory
{
    public DirectWriteFactoryWrapper(IDirectWriteFactory factory)
        : base(factory)
    {
    }

    /// <summary>
    /// Read from the inner factory on every access and never cached here.
    /// </summary>
    public virtual IDirectWriteGdiInterop GdiInterop => InnerRef.GdiInterop;

    /// <summary>
    /// These defaults are bound at the call site. If an override changes them, calls made through
    /// IDirectWriteFactory still use the interface's values.
    /// </summary>
    public virtual ITextRenderingParameters CreateCustomTextRenderingParameters(
        float gamma = 1.8f,
        float enhancedContrast = 0.5f,
        float grayscaleEnhancedContrast = 1,
        float clearTypeLevel = 0.5f,
        PixelGeometry pixelGeometry = PixelGeometry.Rgb,
        TextRenderingMode renderingMode = TextRenderingMode.Default,
        GridFitMode gridFitMode = GridFitMode.Default)
    {
        return InnerRef.CreateCustomTextRenderingParameters(
            gamma,
            enhancedContrast,
            grayscaleEnhancedContrast,
            clearTypeLevel,
            pixelGeometry,
            renderingMode,
            gridFitMode);
    }

    /// <summary>
    /// Forwards textFormat to the inner factory unchanged.
    /// </summary>
    public virtual IInlineObject CreateEllipsisTrimmingSign(ITextFormat textFormat)
    {
        return InnerRef.CreateEllipsisTrimmingSign(textFormat);
    }

    public virtual IFontCollection CreateFontCollectionFromFontSet(IFontSet fontSet)
    {
        return InnerRef.CreateFontCollectionFromFontSet(fontSet);
    }

    public virtual IFontFallbackBuilder CreateFontFallbackBuilder()
    {
        return InnerRef.CreateFontFallbackBuilder();
    }

    /// <summary>
    /// A null lastWriteTime is forwarded as null, and the inner factory decides what that means.
    /// </summary>
    public virtual IFontFile CreateFontFileReference(
        string filePath,
        DateTime? lastWriteTime = null)
    {
        return InnerRef.CreateFontFileReference(filePath, lastWriteTime);
    }

    public virtual IFontSetBuilder CreateFontSetBuilder()
    {
        return InnerRef.CreateFontSetBuilder();
    }

    /// <summary>
    /// With both layout sizes defaulting to 0 and pixelsPerDip to 1, a call that supplies only text
    /// and format passes exactly those values on.
    /// </summary>
    public virtual ITextLayout CreateGdiCompatibleTextLayout(
        string text,
        ITextFormat textFormat,
        float layoutWidth = 0.0f,
        float layoutHeight = 0.0f,
        float pixelsPerDip = 1.0f,
        in Matrix3x2Float? transform = null,
        bool useGdiNatural = false)
    {
        // The nullable transform is passed on by in reference, as it arrived, without an extra
        // copy at this layer.
        return InnerRef.CreateGdiCompatibleTextLayout(
            text,
            textFormat,
            layoutWidth,
            layoutHeight,
            pixelsPerDip,
            in transform,
            useGdiNatural);
    }

    /// <summary>
    /// The glyph run and transform are taken as in parameters and passed on by reference. Overrides
    /// must not expect to change them.
    /// </summary>
    public virtual IGlyphRunAnalysis CreateGlyphRunAnalysis(
        in GlyphRun glyphRun,
        in Matrix3x2Float? transform,
        TextRenderingMode renderingMode,
        TextMeasuringMode measuringMode,
        GridFitMode gridFitMode,
        GlyphAntialiasMode antialiasMode,
        Vector2Float baselineOrigin)
    {
        return InnerRef.CreateGlyphRunAnalysis(
            in glyphRun,
            in transform,
            renderingMode,
            measuringMode,
            gridFitMode,
            antialiasMode,
            baselineOrigin);
    }

    public virtual IInMemoryFontFileLoader CreateInMemoryFontFileLoader()
    {
        return InnerRef.CreateInMemoryFontFileLoader();
    }

    public virtual ITextRenderingParameters CreateMonitorTextRenderingParameters(nint hMonitor)
    {
        return InnerRef.CreateMonitorTextRenderingParameters(hMonitor);
    }

    /// <summary>
    /// A null localeName is forwarded unchanged.
    /// </summary>
    public virtual INumberSubstitution CreateNumberSubstitution(
        NumberSubstitutionMethod substitutionMethod,
        string? localeName = null,
        bool ignoreUserOverride = false)
    {
        return InnerRef.CreateNumberSubstitution(substitutionMethod, localeName, ignoreUserOverride);
    }

    public virtual ITextFormat CreateTextFormat(
        string fontFamilyName,
        IFontCollection? fontCollection,
        FontWeight fontWeight,
        FontStyle fontStyle,
        FontStretch fontStretch,
        float fontSize,
        string? localeName = null)
    {
        return InnerRef.CreateTextFormat(
            fontFamilyName,
            fontCollection,
            fontWeight,
            fontStyle,
            fontStretch,
            fontSize,
            localeName);
    }

    /// <summary>
    /// Each size limit defaults to 65535 when omitted.
    /// </summary>
    public virtual ITextLayout CreateTextLayout(
        string text,
        ITextFormat textFormat,
        float maxWidth = 65535.0f,
        float maxHeight = 65535.0f)
    {
        return InnerRef.CreateTextLayout(text, textFormat, maxWidth, maxHeight);
    }

    public virtual ITextRenderingParameters CreateTextRenderingParameters()
    {
        return InnerRef.CreateTextRenderingParameters();
    }

    public virtual ITypography CreateTypography()
    {
        return InnerRef.CreateTypography();
    }

    /// <summary>
    /// The checkForUpdates flag is forwarded unchanged.
    /// </summary>
    public virtual IFontCollection GetSystemFontCollection(bool checkForUpdates)
    {
        return InnerRef.GetSystemFontCollection(checkForUpdates);
    }

    public virtual IFontFallback GetSystemFontFallback()
    {
        return InnerRef.GetSystemFontFallback();
    }

    /// <summary>
    /// Keeps no record of registered loaders. Pairing this call with UnregisterFontFileLoader is
    /// left to the caller and the inner factory.
    /// </summary>
    public virtual void RegisterFontFileLoader(IFontFileLoader fontFileLoader)
    {
        InnerRef.RegisterFontFileLoader(fontFileLoader);
    }

    /// <summary>
    /// Every argument, including colorPaletteIndex and the optional transform, reaches the inner
    /// factory unchanged. The returned enumerator is passed back without being wrapped.
    /// </summary>
    public virtual IColorGlyphRunEnumerator TranslateColorGlyphRun(
        Point2Float baselineOrigin, 
        in GlyphRun glyphRun,
        in GlyphRunDescription glyphRunDescription,
        GlyphImageFormats desiredGlyphImageFormats,
        TextMeasuringMode measuringMode,
        in Matrix3x2Float? worldAndDpiTransform,
        int colorPaletteIndex)
    {
        return InnerRef.TranslateColorGlyphRun(
            baselineOrigin,
            in glyphRun,
            in glyphRunDescription,
            desiredGlyphImageFormats,
            measuringMode,
            in worldAndDpiTransform,
            colorPaletteIndex);
    }

    /// <summary>
    /// Forwards to the inner factory. It does not check whether the loader was registered through
    /// this wrapper.
    /// </summary>
    public virtual void UnregisterFontFileLoader(IFontFileLoader fontFileLoader)
    {
        InnerRef.UnregisterFontFileLoader(fontFileLoader);
    }
}
