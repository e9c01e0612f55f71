/*
 * Extension methods over ITextLayout. Measure combines the layout's text metrics and overhang
 * metrics into a single TextMeasurement. Each remaining getter wraps a layout query that also
 * reports the run range holding the position: it supplies a local TextRange and returns only the
 * attribute value. Because the range is thrown away, a caller that needs run boundaries has to
 * call the ITextLayout methods directly. The getters share no state and can be called in any
 * order.
 */
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.DirectWrite
{
    [SuppressMessage("Design", "CA1050:Declare types in namespaces", Justification = "Intentional")]
    internal static class TextLayoutExtensions
    {
        /// <summary>
        /// Reads Metrics and OverhangMetrics once each. Width and height come straight from
        /// WidthMax and Height, and the left and top overhangs are passed through unchanged.
        /// </summary>
        public static TextMeasurement Measure(this ITextLayout textLayout)
        {
            TextMetrics metrics = textLayout.Metrics;
            OverhangMetrics overhang = textLayout.OverhangMetrics;
            float width = metrics.WidthMax;
            float height = metrics.Height;
            float overhangLeft = overhang.Left;
            float overhangTop = overhang.Top;
            // The right overhang is measured from the widest line rather than from the layout box
            // edge. For example, LayoutWidth 100, overhang.Right 5 and WidthMax 80 give 100 + 5 -
            // 80 = 25.
            float overhangRight = metrics.LayoutWidth + overhang.Right - metrics.WidthMax;
            // The bottom overhang is measured from the text height in the same way. For example,
            // LayoutHeight 50, overhang.Bottom 2 and Height 30 give 50 + 2 - 30 = 22.
            float overhangBottom = metrics.LayoutHeight + overhang.Bottom - metrics.Height;
            TextMeasurement measurement = new(
                width,
                height,
                overhangLeft,
                overhangTop,
                overhangRight,
                overhangBottom);

            return measurement;
        }

        public static IObjectRef? GetDrawingEffect(this ITextLayout textLayout, int currentPosition)
        {
            // The range starts zeroed and is passed by ref. Whatever the layout writes into it is
            // dropped when the method returns, and every ref-based getter below follows this same
            // pattern.
            TextRange textRange = default;
            IObjectRef? result = textLayout.GetDrawingEffect(currentPosition, ref textRange);
            return result;
        }

        public static IFontCollection? GetFontCollection(this ITextLayout textLayout, int currentPosition)
        {
            TextRange textRange = default;
            IFontCollection? result = textLayout.GetFontCollection(currentPosition, ref textRange);
            return result;
        }

        /// <summary>
        /// The result is nullable, so a caller must handle null for a position where the layout
        /// returns no family name.
        /// </summary>
        public static string? GetFontFamilyName(this ITextLayout textLayout, int currentPosition)
        {
            TextRange textRange = default;
            string? result = textLayout.GetFontFamilyName(currentPosition, ref textRange);
            return result;
        }

        /// <summary>
        /// Only the size at this one position is returned. Finding where that size stops applying
        /// requires the range that this wrapper discards.
        /// </summary>
        public static float GetFontSize(this ITextLayout textLayout, int currentPosition)
        {
            TextRange textRange = default;
            float result = textLayout.GetFontSize(currentPosition, ref textRange);
            return result;
        }

        public static FontStretch GetFontStretch(this ITextLayout textLayout, int currentPosition)
        {
            TextRange textRange = default;
            FontStretch result = textLayout.GetFontStretch(currentPosition, ref textRange);
            return result;
        }

        public static FontStyle GetFontStyle(this ITextLayout textLayout, int currentPosition)
        {
            TextRange textRange = default;
            FontStyle result = textLayout.GetFontStyle(currentPosition, ref textRange);
            return result;
        }

        public static FontWeight GetFontWeight(this ITextLayout textLayout, int currentPosition)
        {
            TextRange textRange = default;
            FontWeight result = textLayout.GetFontWeight(currentPosition, ref textRange);
            return result;
        }

        public static IInlineObject? GetInlineObject(this ITextLayout textLayout, int currentPosition)
        {
            TextRange textRange = default;
            IInlineObject? result = textLayout.GetInlineObject(currentPosition, ref textRange);
            return result;
        }

        public static CultureInfo GetLocale(this ITextLayout textLayout, int currentPosition)
        {
            // GetLocale takes its range as an out parameter, so the local needs no initial value,
            // unlike the ref-based getters.
            TextRange textRange;
            CultureInfo result = textLayout.GetLocale(currentPosition, out textRange);
            return result;
        }

        public static bool GetStrikethrough(this ITextLayout textLayout, int currentPosition)
        {
            TextRange textRange = default;
            bool result = textLayout.GetStrikethrough(currentPosition, ref textRange);
            return result;
        }

        /// <summary>
        /// The result is declared non-nullable here, unlike the drawing effect, font collection and
        /// inline object getters.
        /// </summary>
        public static ITypography GetTypography(this ITextLayout textLayout, int currentPosition)
        {
            TextRange textRange = default;
            ITypography result = textLayout.GetTypography(currentPosition, ref textRange);
            return result;
        }

        public static bool GetUnderline(this ITextLayout textLayout, int currentPosition)
        {
            TextRange textRange = default;
            bool result = textLayout.GetUnderline(currentPosition, ref textRange);
            return result;
        }
    }
}
