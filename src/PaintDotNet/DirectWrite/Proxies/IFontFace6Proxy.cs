/*
 * Wraps an IFontFace6 so that every member call first runs the proxy's disposal check and then
 * forwards unchanged to the wrapped object. The constructor checks the wrapped object once, when
 * the proxy is built. After that, each property getter and method calls VerifyNotDisposed on the
 * proxy itself before it touches InnerRef. Arguments, spans and results pass straight through with
 * no validation or caching at this layer. The explicit IFontFace members route back into the
 * public overloads, so calls through either interface take the same path.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D1;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using System;
using System.Runtime.CompilerServices;

namespace PaintDotNet.DirectWrite.Proxies
{
    /// <summary>
    /// The proxy holds no state of its own. Everything it returns comes from InnerRef at call time,
    /// so the proxy adds no caching and no conversion to any value.
    /// </summary>
    internal sealed class IFontFace6Proxy
        : ObjectRefProxy<IFontFace6>,
          IFontFace6
    {
        /// <summary>
        /// The base constructor runs first and stores the reference. The body then runs the
        /// disposal check on objectRef, so a proxy is not built around an object that already fails
        /// it.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IFontFace6Proxy(IFontFace6 objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
            IsDisposedExtensions.VerifyNotDisposed(objectRef);
        }

        /// <summary>
        /// Each property getter follows the same two steps: check that the proxy is not disposed,
        /// then read the same property from InnerRef. Nothing is stored here, so a later read goes
        /// back to the wrapped object again.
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
        /// The glyph data returned here comes straight from InnerRef. It is later handed back
        /// through ReleaseGlyphImageData, which also runs the disposal check, so disposing the
        /// proxy between the two calls makes the release go through that check first.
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
        /// Unlike the parameterless overload, this one queries a single glyph across the
        /// pixels-per-em range from first to last. Both bounds are forwarded unchecked.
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
        /// The three spans and the sink are forwarded unchanged. The proxy checks neither the span
        /// lengths nor whether they agree with each other, so any such rule is enforced only by
        /// InnerRef.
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
        /// The nullable transform is taken and passed on with 'in', so the inner call reads the
        /// caller's own variable by reference rather than a proxy-local copy.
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
        /// This is the counterpart to GetGlyphImageData. The struct travels by reference to
        /// InnerRef, which performs the release.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void ReleaseGlyphImageData(in GlyphImageData glyphImageData)
        {
            VerifyNotDisposed();
            InnerRef.ReleaseGlyphImageData(in glyphImageData);
        }

        /// <summary>
        /// Because of Obsolete with error set to true, any source code that calls this member gets
        /// a compile error. When it is reached, it still checks disposal and forwards through an
        /// IInternalImpl cast of InnerRef.
        /// </summary>
        [Obsolete("", error:true)]
        void IInternalImpl.InternalImplementationOnly()
        {
            VerifyNotDisposed();
            ((IInternalImpl)InnerRef).InternalImplementationOnly();
        }

        /// <summary>
        /// A call made through an IFontFace reference lands here and goes to the public overload.
        /// That way the disposal check runs once and the forwarding logic lives in a single place.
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
        /// This routes IFontFace callers to the public ReleaseGlyphImageData, which performs the
        /// check and the forward.
        /// </summary>
        void IFontFace.ReleaseGlyphImageData(in GlyphImageData glyphImageData)
        {
            ReleaseGlyphImageData(in glyphImageData);
        }
    }
}
