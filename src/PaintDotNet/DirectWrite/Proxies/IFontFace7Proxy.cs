/*
 * Wraps an IFontFace7 so that each call checks the proxy's disposal state before forwarding to the
 * wrapped object unchanged. Besides the font-face members it shares with the other face proxies,
 * it forwards two paint members: one asks which paint feature level a glyph image format supports,
 * and the other creates a paint reader for a format and level. The constructor checks the wrapped
 * object once. After that, every member runs VerifyNotDisposed on the proxy before calling
 * InnerRef. The explicit IFontFace members route into the public overloads so that both call paths
 * behave the same.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D1;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;

namespace PaintDotNet.DirectWrite.Proxies
{
    /// <summary>
    /// No fields are declared here. All results are read live from InnerRef, so the proxy adds
    /// nothing beyond the disposal check on each call.
    /// </summary>
    internal sealed class IFontFace7Proxy
        : ObjectRefProxy<IFontFace7>,
          IFontFace7
    {
        /// <summary>
        /// The base constructor stores the reference first. The body then checks objectRef itself,
        /// so construction fails at this point instead of on a later call if the wrapped object is
        /// already disposed.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IFontFace7Proxy(IFontFace7 objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
            IsDisposedExtensions.VerifyNotDisposed(objectRef);
        }

        /// <summary>
        /// The returned reader comes directly from InnerRef and is not wrapped by this proxy. Both
        /// arguments are forwarded without checking whether the level fits the format.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IPaintReader CreatePaintReader(
            GlyphImageFormats glyphImageFormat,
            PaintFeatureLevel paintFeatureLevel)
        {
            VerifyNotDisposed();
            return InnerRef.CreatePaintReader(glyphImageFormat, paintFeatureLevel);
        }

        /// <summary>
        /// The result can feed the paintFeatureLevel argument of CreatePaintReader for the same
        /// format. This method only forwards, though, and does not enforce that the two calls
        /// agree.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public PaintFeatureLevel GetPaintFeatureLevel(GlyphImageFormats glyphImageFormat)
        {
            VerifyNotDisposed();
            return InnerRef.GetPaintFeatureLevel(glyphImageFormat);
        }

        /// <summary>
        /// Like every getter in this class, it checks disposal and then reads InnerRef anew on each
        /// access, with no value kept between reads.
        /// </summary>
        public int ColorPaletteCount
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.ColorPaletteCount;
            }
        }

        public ILocalizedStrings FamilyNames
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.FamilyNames;
            }
        }

        public bool IsColorFont
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.IsColorFont;
            }
        }

        public FontMetrics Metrics
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.Metrics;
            }
        }

        public int PaletteEntryCount
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.PaletteEntryCount;
            }
        }

        /// <summary>
        /// The result is returned as is. Callers hand it back through ReleaseGlyphImageData, which
        /// also runs the disposal check.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public GlyphImageData GetGlyphImageData(
            ushort glyphId,
            uint pixelsPerEm,
            GlyphImageFormats glyphImageFormat)
        {
            VerifyNotDisposed();
            return InnerRef.GetGlyphImageData(glyphId, pixelsPerEm, glyphImageFormat);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public GlyphImageFormats GetGlyphImageFormats()
        {
            VerifyNotDisposed();
            return InnerRef.GetGlyphImageFormats();
        }

        /// <summary>
        /// This overload asks about one glyph across the pixels-per-em range from first to last.
        /// The bounds go through unchecked, so their order and range are left to InnerRef.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public GlyphImageFormats GetGlyphImageFormats(
            ushort glyphId,
            uint pixelsPerEmFirst,
            uint pixelsPerEmLast)
        {
            VerifyNotDisposed();
            return InnerRef.GetGlyphImageFormats(glyphId, pixelsPerEmFirst, pixelsPerEmLast);
        }

        /// <summary>
        /// Spans and the sink pass through unchanged. Lengths are not compared here, so any
        /// mismatch is detected, if at all, only by InnerRef.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void GetGlyphRunOutline(
            float emSize,
            ReadOnlySpan<ushort> glyphIndices,
            ReadOnlySpan<float> glyphAdvances,
            ReadOnlySpan<GlyphOffset> glyphOffsets,
            bool isSideways,
            bool isRightToLeft,
            ISimplifiedGeometrySink geometrySink)
        {
            VerifyNotDisposed();
            InnerRef.GetGlyphRunOutline(
                emSize,
                glyphIndices,
                glyphAdvances,
                glyphOffsets,
                isSideways,
                isRightToLeft,
                geometrySink);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void GetPaletteEntries(
            int colorPaletteIndex,
            int firstEntryIndex,
            Span<ColorRgba128Float> paletteEntries)
        {
            VerifyNotDisposed();
            InnerRef.GetPaletteEntries(
                colorPaletteIndex,
                firstEntryIndex,
                paletteEntries);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public TextRenderingMode GetRecommendedRenderingMode(
            float emSize,
            float pixelsPerDip,
            TextMeasuringMode measuringMode,
            ITextRenderingParameters renderingParameters)
        {
            VerifyNotDisposed();
            return InnerRef.GetRecommendedRenderingMode(
                emSize,
                pixelsPerDip,
                measuringMode,
                renderingParameters);
        }

        /// <summary>
        /// The nullable matrix is forwarded with 'in', so InnerRef reads the caller's own variable
        /// rather than a copy made by the proxy.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public TextRenderingMode GetRecommendedRenderingMode(
            float emSize,
            Vector2Float dpi,
            in Matrix3x2Float? transform,
            bool isSideways,
            OutlineThreshold outlineThreshold,
            TextMeasuringMode measuringMode,
            ITextRenderingParameters renderingParameters)
        {
            VerifyNotDisposed();
            return InnerRef.GetRecommendedRenderingMode(
                emSize,
                dpi,
                in transform,
                isSideways,
                outlineThreshold,
                measuringMode,
                renderingParameters);
        }

        /// <summary>
        /// The release is forwarded by reference. A disposed proxy fails the check before InnerRef
        /// is reached.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void ReleaseGlyphImageData(in GlyphImageData glyphImageData)
        {
            VerifyNotDisposed();
            InnerRef.ReleaseGlyphImageData(in glyphImageData);
        }

        /// <summary>
        /// Obsolete with error set to true turns any source reference to this member into a compile
        /// error. At run time it checks disposal and forwards through an IInternalImpl cast.
        /// </summary>
        [Obsolete("", error:true)]
        void IInternalImpl.InternalImplementationOnly()
        {
            VerifyNotDisposed();
            ((IInternalImpl)InnerRef).InternalImplementationOnly();
        }

        /// <summary>
        /// Calls made through IFontFace end up in the public overload here, so the check and
        /// forward are written once.
        /// </summary>
        TextRenderingMode IFontFace.GetRecommendedRenderingMode(
            float emSize,
            Vector2Float dpi,
            in Matrix3x2Float? transform,
            bool isSideways,
            OutlineThreshold outlineThreshold,
            TextMeasuringMode measuringMode,
            ITextRenderingParameters renderingParameters)
        {
            return GetRecommendedRenderingMode(
                emSize,
                dpi,
                in transform,
                isSideways,
                outlineThreshold,
                measuringMode,
                renderingParameters);
        }

        /// <summary>
        /// This sends IFontFace release calls to the public method, which does the check and
        /// forward.
        /// </summary>
        void IFontFace.ReleaseGlyphImageData(in GlyphImageData glyphImageData)
        {
            ReleaseGlyphImageData(in glyphImageData);
        }
    }
}
