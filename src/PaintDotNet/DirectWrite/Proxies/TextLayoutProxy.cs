/*
 * Presents an ITextLayout through an ObjectRefProxy. Layout-wide members cover the box size, the
 * measured results and hit testing. Formatting is read per position with Get* calls that also
 * report a TextRange through an out parameter, and written per range with Set* calls that take a
 * TextRange. The same paragraph and font members as TextFormatProxy appear at the end. Every
 * member forwards straight to InnerRef, so all state lives in the inner layout and nothing
 * returned is wrapped in a proxy.
 */
using PaintDotNet.ComponentModel;
using System.Globalization;
using System.Runtime.CompilerServices;

namespace PaintDotNet.DirectWrite.Proxies
{
    public class TextLayoutProxy 
        : ObjectRefProxy<ITextLayout>
        , ITextLayout
    {
        /// <summary>
        /// Only passes objectRef and proxyOptions to the ObjectRefProxy base, and adds no state of
        /// its own.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public TextLayoutProxy(ITextLayout objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
        }

        public float MaxHeight
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)] get => InnerRef.MaxHeight;
            // MaxHeight and MaxWidth can be written, so the layout box can be resized on the
            // existing object without creating a new layout.
            [MethodImpl(MethodImplOptions.AggressiveInlining)] set => InnerRef.MaxHeight = value;
        }

        public float MaxWidth
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)] get => InnerRef.MaxWidth;
            [MethodImpl(MethodImplOptions.AggressiveInlining)] set => InnerRef.MaxWidth = value;
        }

        public TextMetrics Metrics
        {
            // Metrics, MinWidth and OverhangMetrics have no setter. They are read from InnerRef on
            // each access rather than cached, so a get after MaxWidth or MaxHeight changes asks
            // InnerRef again.
            [MethodImpl(MethodImplOptions.AggressiveInlining)] get => InnerRef.Metrics;
        }

        public float MinWidth
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)] get => InnerRef.MinWidth;
        }

        public OverhangMetrics OverhangMetrics
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)] get => InnerRef.OverhangMetrics;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ClusterMetrics[] GetClusterMetrics()
        {
            // Returns the same array reference that InnerRef returns, without copying or checking
            // it.
            return InnerRef.GetClusterMetrics();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public PaintDotNet.ComponentModel.IObjectRef GetDrawingEffect(int currentPosition, out TextRange textRange)
        {
            // The out textRange is passed by reference straight into InnerRef, so whatever range
            // InnerRef writes reaches the caller unchanged. Every Get* method below that takes
            // currentPosition works the same way, and currentPosition itself is not checked here.
            return InnerRef.GetDrawingEffect(currentPosition, out textRange);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IFontCollection GetFontCollection(int currentPosition, out TextRange textRange)
        {
            // The IFontCollection for the position comes back as InnerRef's own object, not as a
            // proxy.
            return InnerRef.GetFontCollection(currentPosition, out textRange);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public string GetFontFamilyName(int currentPosition, out TextRange textRange)
        {
            return InnerRef.GetFontFamilyName(currentPosition, out textRange);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public float GetFontSize(int currentPosition, out TextRange textRange)
        {
            // The size is a float taken directly from InnerRef, with no unit conversion in the
            // proxy.
            return InnerRef.GetFontSize(currentPosition, out textRange);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public FontStretch GetFontStretch(int currentPosition, out TextRange textRange)
        {
            return InnerRef.GetFontStretch(currentPosition, out textRange);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public FontStyle GetFontStyle(int currentPosition, out TextRange textRange)
        {
            return InnerRef.GetFontStyle(currentPosition, out textRange);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public FontWeight GetFontWeight(int currentPosition, out TextRange textRange)
        {
            return InnerRef.GetFontWeight(currentPosition, out textRange);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IInlineObject GetInlineObject(int currentPosition, out TextRange textRange)
        {
            // The inline object is returned as InnerRef gives it. No InlineObjectProxy is created
            // here.
            return InnerRef.GetInlineObject(currentPosition, out textRange);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public LineMetrics[] GetLineMetrics()
        {
            // Like GetClusterMetrics, this passes InnerRef's array back as is.
            return InnerRef.GetLineMetrics();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public CultureInfo GetLocale(int currentPosition, out TextRange textRange)
        {
            return InnerRef.GetLocale(currentPosition, out textRange);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool GetStrikethrough(int currentPosition, out TextRange textRange)
        {
            return InnerRef.GetStrikethrough(currentPosition, out textRange);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ITypography GetTypography(int currentPosition, out TextRange textRange)
        {
            return InnerRef.GetTypography(currentPosition, out textRange);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool GetUnderline(int currentPosition, out TextRange textRange)
        {
            return InnerRef.GetUnderline(currentPosition, out textRange);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public HitTestPointResult HitTestPoint(float pointX, float pointY)
        {
            // The point coordinates reach InnerRef as given, with no offset, scaling or conversion
            // added by the proxy.
            return InnerRef.HitTestPoint(pointX, pointY);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public HitTestTextPositionResult HitTestTextPosition(int textPosition, bool isTrailingHit)
        {
            // textPosition and isTrailingHit are forwarded together unchanged, so which side of
            // the position is reported is decided entirely by InnerRef.
            return InnerRef.HitTestTextPosition(textPosition, isTrailingHit);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public HitTestMetrics[] HitTestTextRange(int textPosition, int textLength, float originX, float originY)
        {
            // This range is given as a start and a length rather than as a TextRange, together
            // with an origin. The HitTestMetrics array from InnerRef is passed straight back.
            return InnerRef.HitTestTextRange(textPosition, textLength, originX, originY);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetDrawingEffect(TextRange textRange, PaintDotNet.ComponentModel.IObjectRef drawingEffect)
        {
            // Each Set* method below takes a TextRange first and forwards it with the value to
            // InnerRef. No check of the range against the text is made in the proxy.
            InnerRef.SetDrawingEffect(textRange, drawingEffect);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetFontCollection(TextRange textRange, IFontCollection fontCollection)
        {
            InnerRef.SetFontCollection(textRange, fontCollection);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetFontFamilyName(TextRange textRange, string fontFamilyName)
        {
            InnerRef.SetFontFamilyName(textRange, fontFamilyName);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetFontSize(TextRange textRange, float fontSize)
        {
            // The float size is forwarded unchanged, so any rule on zero, negative or non-finite
            // sizes is the inner layout's.
            InnerRef.SetFontSize(textRange, fontSize);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetFontStretch(TextRange textRange, FontStretch fontStretch)
        {
            InnerRef.SetFontStretch(textRange, fontStretch);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetFontStyle(TextRange textRange, FontStyle fontStyle)
        {
            InnerRef.SetFontStyle(textRange, fontStyle);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetFontWeight(TextRange textRange, FontWeight fontWeight)
        {
            InnerRef.SetFontWeight(textRange, fontWeight);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetInlineObject(TextRange textRange, IInlineObject inlineObject)
        {
            // Any IInlineObject is accepted, including an InlineObjectProxy or null, and is handed
            // to InnerRef as given.
            InnerRef.SetInlineObject(textRange, inlineObject);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetLocale(TextRange textRange, CultureInfo locale)
        {
            // The locale is set per range here, while the Locale property further down can only be
            // read.
            InnerRef.SetLocale(textRange, locale);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetStrikethrough(TextRange textRange, bool hasStrikethrough)
        {
            InnerRef.SetStrikethrough(textRange, hasStrikethrough);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetTypography(TextRange textRange, ITypography typography)
        {
            // The ITypography reference goes to InnerRef as is. The proxy makes no copy of it.
            InnerRef.SetTypography(textRange, typography);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetUnderline(TextRange textRange, bool hasUnderline)
        {
            InnerRef.SetUnderline(textRange, hasUnderline);
        }

        /// <summary>
        /// From here on the members match TextFormatProxy and forward the paragraph and default
        /// font settings to InnerRef in the same way.
        /// </summary>
        public FlowDirection FlowDirection
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)] get => InnerRef.FlowDirection;
            [MethodImpl(MethodImplOptions.AggressiveInlining)] set => InnerRef.FlowDirection = value;
        }

        public IFontCollection FontCollection
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)] get => InnerRef.FontCollection;
        }

        public string FontFamilyName
        {
            // Only a getter is offered. Font settings on this proxy are changed through
            // SetFontFamilyName and the other Set* methods above, each for a given TextRange.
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
            [MethodImpl(MethodImplOptions.AggressiveInlining)] set => InnerRef.LineSpacing = value;
        }

        public CultureInfo Locale
        {
            // Read-only here. To set a locale, use SetLocale with a text range.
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
            // The trimming parameters, and the trimming sign handled by the two methods below, are
            // written straight through to InnerRef.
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
            // The sign is returned as InnerRef gives it, not wrapped in an InlineObjectProxy.
            return InnerRef.GetTrimmingSign();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetTrimmingSign(IInlineObject trimmingSign)
        {
            InnerRef.SetTrimmingSign(trimmingSign);
        }
    }
}
