/*
 * Wraps a DirectWrite factory in a proxy that guards every call with a disposed check on the
 * proxy, then forwards the call unchanged to the wrapped factory (InnerRef). The companion factory
 * class builds the proxy from an IObjectRef, and the constructor rejects a wrapped factory that is
 * already disposed. Objects the wrapped factory creates, such as text formats, layouts and font
 * collections, are returned exactly as the inner call gives them. Three interface methods are
 * implemented explicitly and routed through public methods of the same name, which carry default
 * arguments.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Gdi;
using PaintDotNet.Rendering;
using System;
using TerraFX.Interop.Windows;

namespace PaintDotNet.DirectWrite.Proxies
{
    /// <summary>
    /// Casts the incoming IObjectRef to IDirectWriteFactory. An object that does not implement that
    /// interface makes the cast throw InvalidCastException before any proxy exists.
    /// </summary>
    internal sealed class IDirectWriteFactoryProxyFactory
        : ObjectRefProxyFactory
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions) =>
            new IDirectWriteFactoryProxy((IDirectWriteFactory)objectRef, proxyOptions);
    }

    internal sealed class IDirectWriteFactoryProxy
        : ObjectRefProxy<IDirectWriteFactory>, IDirectWriteFactory, IInternalImpl
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public IDirectWriteFactoryProxy(IDirectWriteFactory objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
            // Checks the wrapped factory, not this proxy, so a proxy is never built around an
            // object that is already disposed.
            objectRef.VerifyNotDisposed();
        }

        public IDirectWriteGdiInterop GdiInterop
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
            get
            {
                // GdiInterop is read from the wrapped factory on each access, after the disposed
                // check; this property stores nothing of its own.
                VerifyNotDisposed();
                return InnerRef.GdiInterop;
            }
        }

        /// <summary>
        /// These default values take effect only when the call is made through this class's type. A
        /// call through IDirectWriteFactory uses whatever defaults that interface declares.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public ITextRenderingParameters CreateCustomTextRenderingParameters(
            float gamma = 1.8F,
            float enhancedContrast = 0.5F,
            float grayscaleEnhancedContrast = 1.0F,
            float clearTypeLevel = 0.5F,
            PixelGeometry pixelGeometry = PixelGeometry.Rgb,
            TextRenderingMode renderingMode = TextRenderingMode.Default,
            GridFitMode gridFitMode = GridFitMode.Default)
        {
            // Every member runs the same two steps in this order: check that the proxy is not
            // disposed, then forward. Swapping them would let a call reach the wrapped object
            // through a disposed proxy.
            VerifyNotDisposed();
            return InnerRef.CreateCustomTextRenderingParameters(
                gamma, 
                enhancedContrast, 
                grayscaleEnhancedContrast,
                clearTypeLevel, 
                pixelGeometry, 
                renderingMode, 
                gridFitMode);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public IInlineObject CreateEllipsisTrimmingSign(ITextFormat textFormat)
        {
            VerifyNotDisposed();
            // The text format is passed through as given; the proxy neither checks it nor unwraps
            // it.
            return InnerRef.CreateEllipsisTrimmingSign(textFormat);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public IFontCollection CreateFontCollectionFromFontSet(IFontSet fontSet)
        {
            VerifyNotDisposed();
            return InnerRef.CreateFontCollectionFromFontSet(fontSet);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public IFontFallbackBuilder CreateFontFallbackBuilder()
        {
            VerifyNotDisposed();
            return InnerRef.CreateFontFallbackBuilder();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public IFontFile CreateFontFileReference(string filePath, DateTime? lastWriteTime = null)
        {
            VerifyNotDisposed();
            // A null lastWriteTime is handed on as null, with no substitution by the proxy.
            return InnerRef.CreateFontFileReference(filePath, lastWriteTime);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public IFontSetBuilder CreateFontSetBuilder()
        {
            VerifyNotDisposed();
            return InnerRef.CreateFontSetBuilder();
        }

        /// <summary>
        /// Calls made through IDirectWriteFactory land here and are routed to the public overload
        /// below, so the disposed check and the forwarding live in one place.
        /// </summary>
        ITextLayout IDirectWriteFactory.CreateGdiCompatibleTextLayout(
            string text, 
            ITextFormat textFormat, 
            float layoutWidth, 
            float layoutHeight, 
            float pixelsPerDip, 
            in Matrix3x2Float? transform, 
            bool useGdiNatural) => CreateGdiCompatibleTextLayout(text, textFormat, layoutWidth, layoutHeight, pixelsPerDip, in transform, useGdiNatural);

        /// <summary>
        /// With the defaults, layoutWidth and layoutHeight are 0, pixelsPerDip is 1, there is no
        /// transform and GDI-natural measuring is off.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public ITextLayout CreateGdiCompatibleTextLayout(
            string text, 
            ITextFormat textFormat, 
            float layoutWidth = 0.0F, 
            float layoutHeight = 0.0F, 
            float pixelsPerDip = 1.0F, 
            in Matrix3x2Float? transform = null, 
            bool useGdiNatural = false)
        {
            VerifyNotDisposed();
            // The transform is passed as an in reference all the way down, so the nullable matrix
            // is not copied at each forwarding step.
            return InnerRef.CreateGdiCompatibleTextLayout(text, textFormat, layoutWidth, layoutHeight, pixelsPerDip, in transform, useGdiNatural);
        }

        /// <summary>
        /// Same routing from the explicit implementation to the public method as
        /// CreateGdiCompatibleTextLayout; every argument, including the in parameters, is handed on
        /// unchanged.
        /// </summary>
        IGlyphRunAnalysis IDirectWriteFactory.CreateGlyphRunAnalysis(
            in GlyphRun glyphRun, 
            in Matrix3x2Float? transform, 
            TextRenderingMode renderingMode, 
            TextMeasuringMode measuringMode, 
            GridFitMode gridFitMode, 
            GlyphAntialiasMode antialiasMode, 
            Vector2Float baselineOrigin) => CreateGlyphRunAnalysis(
                in glyphRun, 
                in transform, 
                renderingMode, 
                measuringMode, 
                gridFitMode, 
                antialiasMode, 
                baselineOrigin);

        /// <summary>
        /// No defaults here: the caller must supply every parameter of a glyph run analysis.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public IGlyphRunAnalysis CreateGlyphRunAnalysis(
            in GlyphRun glyphRun,
            in Matrix3x2Float? transform,
            TextRenderingMode renderingMode,
            TextMeasuringMode measuringMode,
            GridFitMode gridFitMode,
            GlyphAntialiasMode antialiasMode,
            Vector2Float baselineOrigin)
        {
            VerifyNotDisposed();
            return InnerRef.CreateGlyphRunAnalysis(
                in glyphRun,
                in transform,
                renderingMode,
                measuringMode,
                gridFitMode,
                antialiasMode,
                baselineOrigin);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public IInMemoryFontFileLoader CreateInMemoryFontFileLoader()
        {
            VerifyNotDisposed();
            return InnerRef.CreateInMemoryFontFileLoader();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public ITextRenderingParameters CreateMonitorTextRenderingParameters(nint hMonitor)
        {
            // hMonitor is a raw native handle, passed through without any check by the proxy.
            VerifyNotDisposed();
            return InnerRef.CreateMonitorTextRenderingParameters(hMonitor);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public INumberSubstitution CreateNumberSubstitution(NumberSubstitutionMethod substitutionMethod, string? localeName = null, bool ignoreUserOverride = false)
        {
            VerifyNotDisposed();
            return InnerRef.CreateNumberSubstitution(substitutionMethod, localeName, ignoreUserOverride);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public ITextFormat CreateTextFormat(
            string fontFamilyName, 
            IFontCollection fontCollection,          
            FontWeight fontWeight,
            FontStyle fontStyle,
            FontStretch fontStretch, 
            float fontSize, 
            string? localeName = null)
        {
            VerifyNotDisposed();
            // fontCollection and localeName reach the wrapped factory as given, including a null
            // localeName, which is the default.
            return InnerRef.CreateTextFormat(fontFamilyName, fontCollection, fontWeight, fontStyle, fontStretch, fontSize, localeName);
        }

        /// <summary>
        /// When no bounds are given, maxWidth and maxHeight both default to 65535; for example,
        /// CreateTextLayout(text, format) forwards (text, format, 65535, 65535).
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public ITextLayout CreateTextLayout(string text, ITextFormat textFormat, float maxWidth = 65535.0F, float maxHeight = 65535.0F)
        {
            VerifyNotDisposed();
            return InnerRef.CreateTextLayout(text, textFormat, maxWidth, maxHeight);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public ITextRenderingParameters CreateTextRenderingParameters()
        {
            VerifyNotDisposed();
            return InnerRef.CreateTextRenderingParameters();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public ITypography CreateTypography()
        {
            VerifyNotDisposed();
            return InnerRef.CreateTypography();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public IFontCollection GetSystemFontCollection(bool checkForUpdates)
        {
            VerifyNotDisposed();
            // checkForUpdates is forwarded without interpretation, and each call goes to the
            // wrapped factory again.
            return InnerRef.GetSystemFontCollection(checkForUpdates);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public IFontFallback GetSystemFontFallback()
        {
            VerifyNotDisposed();
            return InnerRef.GetSystemFontFallback();
        }

        /// <summary>
        /// Registers the loader on the wrapped factory, not on the proxy. The proxy keeps no list
        /// of loaders; UnregisterFontFileLoader below forwards in the same way.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public void RegisterFontFileLoader(IFontFileLoader fontFileLoader)
        {
            VerifyNotDisposed();
            InnerRef.RegisterFontFileLoader(fontFileLoader);
        }

        /// <summary>
        /// Routes interface calls to the public TranslateColorGlyphRun. That method returns the
        /// wrapped factory's enumerator as it is, without wrapping it in an
        /// IColorGlyphRunEnumeratorProxy.
        /// </summary>
        IColorGlyphRunEnumerator IDirectWriteFactory.TranslateColorGlyphRun(
            Point2Float baselineOrigin, 
            in GlyphRun glyphRun, 
            in GlyphRunDescription glyphRunDescription, 
            GlyphImageFormats desiredGlyphImageFormats, 
            TextMeasuringMode measuringMode, 
            in Matrix3x2Float? worldAndDpiTransform, 
            int colorPaletteIndex) => TranslateColorGlyphRun(
                baselineOrigin, 
                in glyphRun, 
                in glyphRunDescription, 
                desiredGlyphImageFormats, 
                measuringMode, 
                in worldAndDpiTransform, 
                colorPaletteIndex);

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public IColorGlyphRunEnumerator TranslateColorGlyphRun(
            Point2Float baselineOrigin, 
            in GlyphRun glyphRun, 
            in GlyphRunDescription glyphRunDescription, 
            GlyphImageFormats desiredGlyphImageFormats, 
            TextMeasuringMode measuringMode, 
            in Matrix3x2Float? worldAndDpiTransform, 
            int colorPaletteIndex)
        {
            // colorPaletteIndex and worldAndDpiTransform go through untouched; the proxy does no
            // range check on the index.
            VerifyNotDisposed();
            return InnerRef.TranslateColorGlyphRun(
                baselineOrigin, 
                in glyphRun, 
                in glyphRunDescription, 
                desiredGlyphImageFormats, 
                measuringMode, 
                in worldAndDpiTransform, 
                colorPaletteIndex);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public void UnregisterFontFileLoader(IFontFileLoader fontFileLoader)
        {
            VerifyNotDisposed();
            InnerRef.UnregisterFontFileLoader(fontFileLoader);
        }

        /// <summary>
        /// Forwards the internal-only marker member to the wrapped factory after the usual disposed
        /// check. The cast throws InvalidCastException if the wrapped object does not implement
        /// IInternalImpl.
        /// </summary>
        [Obsolete("", true)]
        void IInternalImpl.InternalImplementationOnly()
        {
            VerifyNotDisposed();
            ((IInternalImpl)InnerRef).InternalImplementationOnly();
        }
    }
}
