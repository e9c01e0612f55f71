/*
 * Wraps a base IFontFace so that each property read and method call first runs the proxy's
 * disposal check and then forwards unchanged to the wrapped face. The constructor checks the
 * wrapped object once at creation. Every member afterwards calls VerifyNotDisposed before using
 * InnerRef, and values move through without validation or caching. Glyph image data obtained here
 * is returned through ReleaseGlyphImageData, and the explicit IFontFace members redirect into the
 * public overloads.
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
    /// The class has no fields of its own. Each result is fetched from InnerRef during the call
    /// that asks for it.
    /// </summary>
    internal sealed class IFontFaceProxy
        : ObjectRefProxy<IFontFace>,
          IFontFace
    {
        /// <summary>
        /// After the base constructor stores objectRef, the body checks that object directly, so a
        /// proxy is not created around an object that already fails the disposal check.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IFontFaceProxy(IFontFace objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
            IsDisposedExtensions.VerifyNotDisposed(objectRef);
        }

        /// <summary>
        /// Every getter checks disposal and then reads the matching InnerRef property. No value is
        /// held between calls, so each read reflects the wrapped face.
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
        /// The data returned here is meant to go back through ReleaseGlyphImageData. Since that
        /// method also checks disposal, disposing the proxy in between stops the release at the
        /// check.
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
        /// This overload queries one glyph over the pixels-per-em range from first to last. The two
        /// bounds are forwarded without checking their order.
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
        /// The spans and the sink are passed on untouched. Whether the three spans have matching
        /// lengths is left to InnerRef.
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
        /// 'in' forwards the nullable transform by reference, so InnerRef reads the caller's
        /// variable directly.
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
        /// The glyph data struct is forwarded by reference for InnerRef to release.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void ReleaseGlyphImageData(in GlyphImageData glyphImageData)
        {
            VerifyNotDisposed();
            InnerRef.ReleaseGlyphImageData(in glyphImageData);
        }

        /// <summary>
        /// With Obsolete and error set to true, any source code naming this member fails to
        /// compile. At run time it checks disposal and forwards via an IInternalImpl cast of
        /// InnerRef.
        /// </summary>
        [Obsolete("", error:true)]
        void IInternalImpl.InternalImplementationOnly()
        {
            VerifyNotDisposed();
            ((IInternalImpl)InnerRef).InternalImplementationOnly();
        }

        /// <summary>
        /// An IFontFace-typed call arriving here is passed to the public overload, so the check and
        /// forward exist in one place.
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
        /// This hands IFontFace release calls to the public method, which does the checking and
        /// forwarding.
        /// </summary>
        void IFontFace.ReleaseGlyphImageData(in GlyphImageData glyphImageData)
        {
            ReleaseGlyphImageData(in glyphImageData);
        }
    }
}
