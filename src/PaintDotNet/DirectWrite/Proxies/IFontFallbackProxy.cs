/*
 * Wraps an IFontFallback and exposes two MapCharacters overloads. Each one runs the proxy's
 * disposal check and then forwards all arguments to the wrapped fallback, returning its tuple
 * unchanged. One overload describes the base font by weight, style and stretch and yields a font.
 * The other describes it by a span of axis values and yields a font face. Neither overload
 * validates or adjusts the position, length or returned values.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D1;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using System;
using System.Drawing;
using System.Runtime.CompilerServices;

namespace PaintDotNet.DirectWrite.Proxies
{
    internal sealed class IFontFallbackProxy
        : ObjectRefProxy<IFontFallback>,
          IFontFallback
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IFontFallbackProxy(IFontFallback objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
            // The base constructor stores the reference first. This line then checks the wrapped
            // fallback so that a proxy is never built around an object that already fails the
            // check.
            IsDisposedExtensions.VerifyNotDisposed(objectRef);
        }

        /// <summary>
        /// The tuple returned by InnerRef is passed back as is. The proxy does not compare
        /// mappedLength with textLength, and it does not wrap mappedFont.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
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
            VerifyNotDisposed();
            return InnerRef.MapCharacters(
                analysisSource,
                textPosition,
                textLength,
                baseFontCollection,
                baseFamilyName,
                baseWeight,
                baseStyle,
                baseStretch);
        }

        /// <summary>
        /// The axis values span is forwarded untouched, including when it is empty. The font face
        /// in the returned tuple is not wrapped by this proxy.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public (int mappedLength, IFontFace mappedFontFace, float scale) MapCharacters(
            ITextAnalysisSource analysisSource,
            int textPosition,
            int textLength,
            IFontCollection baseFontCollection,
            string baseFamilyName,
            ReadOnlySpan<FontAxisValue> fontAxisValues)
        {
            VerifyNotDisposed();
            return InnerRef.MapCharacters(
                analysisSource,
                textPosition,
                textLength,
                baseFontCollection,
                baseFamilyName,
                fontAxisValues);
        }

        /// <summary>
        /// Because of Obsolete with error set to true, any source reference to this member fails to
        /// compile. At run time it checks disposal and forwards through an IInternalImpl cast.
        /// </summary>
        [Obsolete("", error:true)]
        void IInternalImpl.InternalImplementationOnly()
        {
            VerifyNotDisposed();
            ((IInternalImpl)InnerRef).InternalImplementationOnly();
        }
    }
}
