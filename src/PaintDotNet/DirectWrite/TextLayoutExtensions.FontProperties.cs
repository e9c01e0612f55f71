/*
 * Extensions for ITextLayout that summarize its metrics as a TextMeasurement and apply every
 * attribute of a FontProperties, optionally with its size, to a text range. The sized overload
 * reuses the unsized one and then sets the size.
 */
using PaintDotNet.Diagnostics;

namespace PaintDotNet.DirectWrite
{
    public static partial class TextLayoutExtensions
    {
        public static TextMeasurement Measure(this ITextLayout textLayout)
        {
            Validate.IsNotNull(textLayout, nameof(textLayout));

            var textMetrics = textLayout.Metrics;
            var overhangMetrics = textLayout.OverhangMetrics;

            var width = textMetrics.WidthMax;
            var height = textMetrics.Height;
            var left = overhangMetrics.Left;
            var top = overhangMetrics.Top;
            // Layout overhangs are rebased onto the text's own box by adding the space the text
            // leaves unused. For example, with LayoutWidth 200, WidthMax 150 and a right overhang
            // of -45, right becomes 200 - 45 - 150 = 5. Left and top are taken unchanged.
            var right = textMetrics.LayoutWidth + overhangMetrics.Right - textMetrics.WidthMax;
            var bottom = textMetrics.LayoutHeight + overhangMetrics.Bottom - textMetrics.Height;

            return new TextMeasurement(width, height, left, top, right, bottom);
        }

        public static void SetFontProperties(this ITextLayout textLayout, TextRange textRange, FontProperties fontProperties)
        {
            Validate.Begin()
                .IsNotNull(textLayout, nameof(textLayout))
                .IsNotNull(fontProperties, nameof(fontProperties))
                .Check();

            textLayout.SetFontFamilyName(textRange, fontProperties.FontFamilyName);
            textLayout.SetFontWeight(textRange, fontProperties.Weight);
            textLayout.SetFontStretch(textRange, fontProperties.Stretch);
            textLayout.SetFontStyle(textRange, fontProperties.Style);
            // Each decoration flag maps to an explicit true or false, so a decoration missing from
            // the properties is turned off on the range rather than left as it was.
            textLayout.SetStrikethrough(textRange, fontProperties.Decorations.HasFlag(TextDecorations.Strikethrough));
            textLayout.SetUnderline(textRange, fontProperties.Decorations.HasFlag(TextDecorations.Underline));
        }

        public static void SetFontProperties(this ITextLayout textLayout, TextRange textRange, SizedFontProperties sizedFontProperties)
        {
            Validate.Begin()
                .IsNotNull(textLayout, nameof(textLayout))
                .IsNotNull(sizedFontProperties, nameof(sizedFontProperties))
                .Check();

            // The cast uses the implicit conversion and so selects the FontProperties overload
            // above; the size is applied last.
            SetFontProperties(textLayout, textRange, (FontProperties)sizedFontProperties);
            textLayout.SetFontSize(textRange, sizedFontProperties.DipSize);
        }
    }
}
