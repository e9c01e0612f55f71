/*
 * Presents an ITextFormat through an ObjectRefProxy. The font settings (collection, family name,
 * size, stretch, style, weight) and Locale can only be read here. Flow and reading direction, both
 * alignments, the tab stop, line spacing, trimming and word wrapping can be read and written.
 * Every accessor and method forwards to InnerRef with no caching, checks or wrapping, so a value
 * set here becomes the inner object's value and a later get reports whatever InnerRef then holds.
 */
using PaintDotNet.ComponentModel;
using System.Globalization;
using System.Runtime.CompilerServices;

namespace PaintDotNet.DirectWrite.Proxies
{
    public class TextFormatProxy 
        : ObjectRefProxy<ITextFormat>
        , ITextFormat
    {
        /// <summary>
        /// The constructor only hands objectRef and proxyOptions to the ObjectRefProxy base and
        /// sets up nothing further.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public TextFormatProxy(ITextFormat objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
        }

        public FlowDirection FlowDirection
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)] get => InnerRef.FlowDirection;
            // Setters write through to InnerRef immediately. Any validation of the value, such as
            // an enum value out of range, is done by the inner object, not by the proxy.
            [MethodImpl(MethodImplOptions.AggressiveInlining)] set => InnerRef.FlowDirection = value;
        }

        public IFontCollection FontCollection
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)] get => InnerRef.FontCollection;
        }

        public string FontFamilyName
        {
            // The family name and the font properties after it have no setter, so through this
            // proxy they can only be read.
            [MethodImpl(MethodImplOptions.AggressiveInlining)] get => InnerRef.FontFamilyName;
        }

        public float FontSize
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)] get => InnerRef.FontSize;
        }

        public FontStretch FontStretch
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)] get => InnerRef.FontStretch;
        }

        public FontStyle FontStyle
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)] get => InnerRef.FontStyle;
        }

        public FontWeight FontWeight
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)] get => InnerRef.FontWeight;
        }

        public float IncrementalTabStop
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)] get => InnerRef.IncrementalTabStop;
            [MethodImpl(MethodImplOptions.AggressiveInlining)] set => InnerRef.IncrementalTabStop = value;
        }

        public LineSpacingParameters LineSpacing
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)] get => InnerRef.LineSpacing;
            // LineSpacingParameters and, further down, TrimmingParameters are exchanged with
            // InnerRef as whole values in both directions.
            [MethodImpl(MethodImplOptions.AggressiveInlining)] set => InnerRef.LineSpacing = value;
        }

        public CultureInfo Locale
        {
            // Locale is read-only on the format. TextLayoutProxy, by contrast, lets a locale be
            // set for each text range.
            [MethodImpl(MethodImplOptions.AggressiveInlining)] get => InnerRef.Locale;
        }

        public ParagraphAlignment ParagraphAlignment
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)] get => InnerRef.ParagraphAlignment;
            [MethodImpl(MethodImplOptions.AggressiveInlining)] set => InnerRef.ParagraphAlignment = value;
        }

        public ReadingDirection ReadingDirection
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)] get => InnerRef.ReadingDirection;
            [MethodImpl(MethodImplOptions.AggressiveInlining)] set => InnerRef.ReadingDirection = value;
        }

        public TextAlignment TextAlignment
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)] get => InnerRef.TextAlignment;
            [MethodImpl(MethodImplOptions.AggressiveInlining)] set => InnerRef.TextAlignment = value;
        }

        public TrimmingParameters Trimming
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)] get => InnerRef.Trimming;
            // Trimming holds only the parameters. The inline object used as the trimming sign is
            // read and written separately through GetTrimmingSign and SetTrimmingSign.
            [MethodImpl(MethodImplOptions.AggressiveInlining)] set => InnerRef.Trimming = value;
        }

        public WordWrapping WordWrapping
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)] get => InnerRef.WordWrapping;
            [MethodImpl(MethodImplOptions.AggressiveInlining)] set => InnerRef.WordWrapping = value;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IInlineObject GetTrimmingSign()
        {
            // The IInlineObject is returned as InnerRef gives it, not wrapped in an
            // InlineObjectProxy.
            return InnerRef.GetTrimmingSign();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetTrimmingSign(IInlineObject trimmingSign)
        {
            // The sign, including null, goes to InnerRef without any check by the proxy.
            InnerRef.SetTrimmingSign(trimmingSign);
        }
    }
}
