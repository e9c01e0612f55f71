/*
 * Builds text layouts for UI drawing and shrinks existing layouts until they fit a given size.
 * UIText is a static front that forwards every call to one shared UITextFactory. Each factory
 * CreateLayout overload supplies one missing piece and passes the call down. The pieces are a GDI+
 * font turned into sized font properties, properties turned into a TextFormat, a drawing context
 * turned into a DIP scale and default layout algorithm, decorations, or an empty extent list. They
 * all reach the virtual overload taking a TextFormat and extent list, which handles ampersand
 * hotkeys and then calls the overload that constructs the TextLayout.
 */
using PaintDotNet.Collections;
using PaintDotNet.Diagnostics;
using PaintDotNet.Direct2D1;
using PaintDotNet.DirectWrite;
using PaintDotNet.Drawing;
using PaintDotNet.ObjectModel;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using FontStyle = PaintDotNet.DirectWrite.FontStyle;

namespace PaintDotNet.UI.Media
{
    internal static partial class UIText
    {
        /// <summary>
        /// One factory instance serves every static call here; it is a plain UITextFactory, so the
        /// base implementations of its virtual methods are the ones used on this path.
        /// </summary>
        private static readonly UITextFactory factory = new();

        /// <summary>
        /// Forwards unchanged; the layout is changed in place and nothing is returned, so callers
        /// read the adjusted FontSize from textLayout afterwards.
        /// </summary>
        public static void AdjustFontSizeToFitLayoutSize(
            IDrawingContext dc,
            TextLayout textLayout,
            double layoutWidth,
            double layoutHeight = 65535,
            double minFraction = 0.6,
            double fractionGranularity = 0.025)
        {
            factory.AdjustFontSizeToFitLayoutSize(
                dc,
                textLayout,
                layoutWidth,
                layoutHeight,
                minFraction,
                fractionGranularity);
        }

        public static TextFormat CreateFormat(
            string fontFamilyName,
            FontWeight fontWeight,
            FontStyle fontStyle,
            FontStretch fontStretch,
            double fontSize)
        {
            return factory.CreateFormat(fontFamilyName, fontWeight, fontStyle, fontStretch, fontSize);
        }

        /// <summary>
        /// These forwards mirror the factory overloads one for one with the same defaults; 65535 is
        /// the default maximum layout width and height throughout.
        /// </summary>
        public static TextLayout CreateLayout(
            IDrawingContext dc,
            string text,
            Font gdipFont,
            TextLayoutAlgorithm? layoutAlgorithm = null,
            HotkeyRenderMode hotkeyRenderMode = HotkeyRenderMode.Normal,
            double maxWidth = 65535,
            double maxHeight = 65535)
        {
            return factory.CreateLayout(dc, text, gdipFont, layoutAlgorithm, hotkeyRenderMode, maxWidth, maxHeight);
        }

        public static TextLayout CreateLayout(
            IDrawingContext dc,
            string text,
            Font gdipFont,
            IReadOnlyList<TextFormattingExtent> textFormattingExtents,
            TextLayoutAlgorithm? layoutAlgorithm = null,
            HotkeyRenderMode hotkeyRenderMode = HotkeyRenderMode.Normal,
            double maxWidth = 65535,
            double maxHeight = 65535)
        {
            return factory.CreateLayout(dc, text, gdipFont, textFormattingExtents, layoutAlgorithm, hotkeyRenderMode, maxWidth, maxHeight);
        }

        public static TextLayout CreateLayout(
            IDrawingContext dc,
            string text,
            SizedFontProperties sizedFontProps,
            TextLayoutAlgorithm? layoutAlgorithm = null,
            HotkeyRenderMode hotkeyRenderMode = HotkeyRenderMode.Normal,
            double maxWidth = 65535,
            double maxHeight = 65535)
        {
            return factory.CreateLayout(dc, text, sizedFontProps, layoutAlgorithm, hotkeyRenderMode, maxWidth, maxHeight);
        }

        public static TextLayout CreateLayout(
            IDrawingContext dc,
            string text,
            SizedFontProperties sizedFontProps,
            IReadOnlyList<TextFormattingExtent> textFormattingExtents,
            TextLayoutAlgorithm? layoutAlgorithm = null,
            HotkeyRenderMode hotkeyRenderMode = HotkeyRenderMode.Normal,
            double maxWidth = 65535,
            double maxHeight = 65535)
        {
            return factory.CreateLayout(dc, text, sizedFontProps, textFormattingExtents, layoutAlgorithm, hotkeyRenderMode, maxWidth, maxHeight);
        }

        /// <summary>
        /// layoutAlgorithm has no default here, unlike the overload that adds textDecorations, so a
        /// call that omits it binds to that other overload.
        /// </summary>
        public static TextLayout CreateLayout(
            IDrawingContext dc,
            string text,
            TextFormat textFormat,
            TextLayoutAlgorithm? layoutAlgorithm,
            HotkeyRenderMode hotkeyRenderMode = HotkeyRenderMode.Normal,
            double maxWidth = 65535,
            double maxHeight = 65535)
        {
            return factory.CreateLayout(dc, text, textFormat, layoutAlgorithm, hotkeyRenderMode, maxWidth, maxHeight);
        }

        public static TextLayout CreateLayout(
            IDrawingContext dc,
            string text,
            TextFormat textFormat,
            IReadOnlyList<TextFormattingExtent> textFormattingExtents,
            TextLayoutAlgorithm? layoutAlgorithm,
            HotkeyRenderMode hotkeyRenderMode = HotkeyRenderMode.Normal,
            double maxWidth = 65535,
            double maxHeight = 65535)
        {
            return factory.CreateLayout(dc, text, textFormat, textFormattingExtents, layoutAlgorithm, hotkeyRenderMode, maxWidth, maxHeight);
        }

        public static TextLayout CreateLayout(
            IDrawingContext dc,
            string text,
            FontProperties fontProps,
            double fontSize,
            TextLayoutAlgorithm? layoutAlgorithm = null,
            HotkeyRenderMode hotkeyRenderMode = HotkeyRenderMode.Normal,
            double maxWidth = 65535,
            double maxHeight = 65535)
        {
            return factory.CreateLayout(dc, text, fontProps, fontSize, layoutAlgorithm, hotkeyRenderMode, maxWidth, maxHeight);
        }

        public static TextLayout CreateLayout(
            IDrawingContext dc,
            string text,
            FontProperties fontProps,
            double fontSize,
            IReadOnlyList<TextFormattingExtent> textFormattingExtents,
            TextLayoutAlgorithm? layoutAlgorithm = null,
            HotkeyRenderMode hotkeyRenderMode = HotkeyRenderMode.Normal,
            double maxWidth = 65535,
            double maxHeight = 65535)
        {
            return factory.CreateLayout(dc, text, fontProps, fontSize, textFormattingExtents, layoutAlgorithm, hotkeyRenderMode, maxWidth, maxHeight);
        }

        public static TextLayout CreateLayout(
            IDrawingContext dc,
            string text,
            TextFormat textFormat,
            TextLayoutAlgorithm? layoutAlgorithm = null,
            HotkeyRenderMode hotkeyRenderMode = HotkeyRenderMode.Normal,
            TextDecorations textDecorations = TextDecorations.None,
            double maxWidth = 65535,
            double maxHeight = 65535)
        {
            return factory.CreateLayout(
                dc,
                text,
                textFormat,
                layoutAlgorithm,
                hotkeyRenderMode,
                textDecorations,
                maxWidth,
                maxHeight);
        }

        public static TextLayout CreateLayout(
            IDrawingContext dc,
            string text,
            TextFormat textFormat,
            IReadOnlyList<TextFormattingExtent> textFormattingExtents,
            TextLayoutAlgorithm? layoutAlgorithm = null,
            HotkeyRenderMode hotkeyRenderMode = HotkeyRenderMode.Normal,
            TextDecorations textDecorations = TextDecorations.None,
            double maxWidth = 65535,
            double maxHeight = 65535)
        {
            return factory.CreateLayout(dc, text, textFormat, textFormattingExtents, layoutAlgorithm, hotkeyRenderMode, textDecorations, maxWidth, maxHeight);
        }

        /// <summary>
        /// Needs no drawing context: the caller supplies the layout algorithm (default Ideal) and
        /// the GDI pixels-per-DIP scale (default 1) directly.
        /// </summary>
        public static TextLayout CreateLayout(string text, TextFormat textFormat, TextLayoutAlgorithm layoutAlgorithm = TextLayoutAlgorithm.Ideal,
            double gdiPixelsPerDip = 1, HotkeyRenderMode hotkeyRenderMode = HotkeyRenderMode.Normal, TextDecorations textDecorations = TextDecorations.None,
            double maxWidth = 65535, double maxHeight = 65535)
        {
            return factory.CreateLayout(text, textFormat, layoutAlgorithm, gdiPixelsPerDip, hotkeyRenderMode, textDecorations, maxWidth, maxHeight);
        }

        public static TextLayout CreateLayout(
            string text,
            TextFormat textFormat,
            IReadOnlyList<TextFormattingExtent> textFormattingExtents,
            TextLayoutAlgorithm layoutAlgorithm = TextLayoutAlgorithm.Ideal,
            double gdiPixelsPerDip = 1,
            HotkeyRenderMode hotkeyRenderMode = HotkeyRenderMode.Normal,
            TextDecorations textDecorations = TextDecorations.None,
            double maxWidth = 65535,
            double maxHeight = 65535)
        {
            return factory.CreateLayout(text, textFormat, textFormattingExtents, layoutAlgorithm, gdiPixelsPerDip, hotkeyRenderMode, textDecorations, maxWidth, maxHeight);
        }

        /// <summary>
        /// Goes straight to the factory overload that constructs the layout, so the extents are
        /// used as given: no decoration extents are added and ampersands are not processed.
        /// </summary>
        public static TextLayout CreateLayout(
            string text,
            TextFormat textFormat,
            IEnumerable<TextFormattingExtent> formattingExtents,
            TextLayoutAlgorithm layoutAlgorithm,
            double gdiPixelesPerDip,
            double maxWidth,
            double maxHeight)
        {
            return factory.CreateLayout(text, textFormat, formattingExtents, layoutAlgorithm, gdiPixelesPerDip, maxWidth, maxHeight);
        }
    }

    /// <summary>
    /// Instance methods let a subclass override CreateFormat and the two final CreateLayout
    /// overloads, which every other overload reaches.
    /// </summary>
    internal class UITextFactory
    {
        /// <summary>
        /// Shared extent styles for underline and strikethrough, frozen once at type load so the
        /// same instances can be referenced by every extent that applies them, including
        /// per-character hotkey underlines.
        /// </summary>
        private static readonly TextFormattingStyle hasUnderlineStyle = new TextFormattingStyle(TextFormattingProperty.HasUnderline, true).EnsureFrozen();
        private static readonly TextFormattingStyle hasStrikethroughStyle = new TextFormattingStyle(TextFormattingProperty.HasStrikethrough, true).EnsureFrozen();

        public UITextFactory()
        {
        }

        /// <summary>
        /// Lowers textLayout's font size in steps of fractionGranularity of the original size until
        /// the width and height measured through dc fit, and never goes below minFraction of the
        /// original. With the defaults and a 12 DIP font the sizes tried are 12, 11.7, 11.4, 11.1
        /// and so on, never below 7.2. If the text never fits, the last size applied is kept.
        /// </summary>
        public void AdjustFontSizeToFitLayoutSize(
            IDrawingContext dc,
            TextLayout textLayout,
            double layoutWidth,
            double layoutHeight = 65535,
            double minFraction = 0.6,
            double fractionGranularity = 0.025)
        {
            Validate.Begin()
                .IsNotNull(dc)
                .IsNotNull(textLayout)
                .Check();

            textLayout.CheckAccess();
            // Keeps at least 5% of the original size; e.g. 0 becomes 0.05, and 1.5 becomes 1,
            // which leaves only the original size to try.
            minFraction = Math.Clamp(minFraction, 0.05, 1);

            // Null or empty text needs no measuring and keeps its size.
            if (string.IsNullOrEmpty(textLayout.Text))
            {
                return;
            }

            // Every scaled size is computed from this starting size rather than the previous step,
            // so the steps are linear and do not compound.
            double origFontSize = textLayout.FontSize;
            // Left default until the first failed fit, so layouts that already fit never copy
            // their extents.
            RentedArray<TextFormattingExtent> originalExtents = default;
            // Iteration cap: the factors of 100 cancel, leaving (1 - minFraction) /
            // fractionGranularity truncated, about 16 for the defaults; coarse steps are raised to
            // at least 5, e.g. minFraction 0.6 with granularity 0.2 gives roughly 2, raised to 5.
            int maxCount = (int)(100 * ((1 - minFraction) / (100 * fractionGranularity)));
            maxCount = Math.Max(5, maxCount);

            for (int iteration = 0; iteration < maxCount; ++iteration)
            {
                // Measured through the device resource dc holds for this layout, read again on
                // each pass after the previous size change.
                TextMetrics textMetrics = dc.GetCachedOrCreateResource(textLayout).Metrics;

                if (textMetrics.Width <= layoutWidth && textMetrics.Height <= layoutHeight)
                {
                    break;
                }

                // Snapshot taken on the first failed fit and reused afterwards, so scaled extent
                // sizes always derive from their original values.
                originalExtents = originalExtents.IsEmpty ? textLayout.FormattingExtents.ToRentedArray(true) : originalExtents;
                // Iteration 0 gives 1.0, so the first pass re-applies the original size and
                // shrinking starts at iteration 1; with granularity 0.025, iteration 4 gives 0.9.
                double unclampedFraction = 1.0 - (iteration * fractionGranularity);
                double fraction = Math.Max(unclampedFraction, minFraction);

                // The size for a fraction below minFraction is never applied, so the last size
                // already set stays in effect.
                if (fraction != unclampedFraction)
                {
                    // reached the minimum scaling size -- no need to iterate any further
                    break;
                }

                // Set before the extents are rescaled; the next measurement sees both changes.
                textLayout.FontSize = origFontSize * fraction;

                // Any overridden font sizes need to be scaled as well, or else they'll
                // take precedence over the change we just made above.
                for (int i = 0; i < originalExtents.Length; ++i)
                {
                    // Index i addresses both the live extent list and the snapshot, so the
                    // layout's extents must keep the same count and order during the loop. Only
                    // FontSize styles are rescaled; e.g. an extent originally at 20 becomes 18 at
                    // fraction 0.9.
                    if (originalExtents[i].Style is { Property: TextFormattingProperty.FontSize })
                    {
                        textLayout.FormattingExtents[i].Style!.Value = (double)originalExtents[i].Style!.Value.NotNull() * fraction;
                    }
                }
            }

            // Releases the rented snapshot, which is still default when the layout fit at the
            // first measurement.
            originalExtents.Dispose();
        }

        /// <summary>
        /// Virtual hook used by the FontProperties overload, so a subclass can change how formats
        /// are built for every layout derived from font properties.
        /// </summary>
        public virtual TextFormat CreateFormat(
            string fontFamilyName,
            FontWeight fontWeight,
            FontStyle fontStyle,
            FontStretch fontStretch,
            double fontSize)
        {
            return new TextFormat(fontFamilyName, fontWeight, fontStyle, fontStretch, fontSize);
        }

        /// <summary>
        /// Overloads without an extent list pass an empty collection and otherwise forward their
        /// arguments unchanged.
        /// </summary>
        public TextLayout CreateLayout(
            IDrawingContext dc,
            string text,
            Font gdipFont,
            TextLayoutAlgorithm? layoutAlgorithm = null,
            HotkeyRenderMode hotkeyRenderMode = HotkeyRenderMode.Normal,
            double maxWidth = 65535,
            double maxHeight = 65535)
        {
            return CreateLayout(
                dc,
                text,
                gdipFont,
                [],
                layoutAlgorithm,
                hotkeyRenderMode,
                maxWidth,
                maxHeight);
        }

        public TextLayout CreateLayout(
            IDrawingContext dc,
            string text,
            Font gdipFont,
            IReadOnlyList<TextFormattingExtent> textFormattingExtents,
            TextLayoutAlgorithm? layoutAlgorithm = null,
            HotkeyRenderMode hotkeyRenderMode = HotkeyRenderMode.Normal,
            double maxWidth = 65535,
            double maxHeight = 65535)
        {
            // The GDI+ font is converted to sized font properties, whose DipSize then becomes the
            // layout's font size.
            SizedFontProperties sizedFontProps = gdipFont.ConvertToSizedFontProperties();
            return CreateLayout(dc, text, sizedFontProps, textFormattingExtents, layoutAlgorithm, hotkeyRenderMode, maxWidth, maxHeight);
        }

        public TextLayout CreateLayout(
            IDrawingContext dc,
            string text,
            SizedFontProperties sizedFontProps,
            TextLayoutAlgorithm? layoutAlgorithm = null,
            HotkeyRenderMode hotkeyRenderMode = HotkeyRenderMode.Normal,
            double maxWidth = 65535,
            double maxHeight = 65535)
        {
            return CreateLayout(
                dc,
                text,
                sizedFontProps,
                [],
                layoutAlgorithm,
                hotkeyRenderMode,
                maxWidth,
                maxHeight);
        }

        public TextLayout CreateLayout(
            IDrawingContext dc,
            string text,
            SizedFontProperties sizedFontProps,
            IReadOnlyList<TextFormattingExtent> textFormattingExtents,
            TextLayoutAlgorithm? layoutAlgorithm = null,
            HotkeyRenderMode hotkeyRenderMode = HotkeyRenderMode.Normal,
            double maxWidth = 65535,
            double maxHeight = 65535)
        {
            // Resolves to the FontProperties overload with DipSize as fontSize, so decorations are
            // taken from the properties there.
            return CreateLayout(
                dc,
                text,
                sizedFontProps,
                sizedFontProps.DipSize,
                textFormattingExtents,
                layoutAlgorithm,
                hotkeyRenderMode,
                maxWidth,
                maxHeight);
        }

        public TextLayout CreateLayout(
            IDrawingContext dc,
            string text,
            TextFormat textFormat,
            TextLayoutAlgorithm? layoutAlgorithm,
            HotkeyRenderMode hotkeyRenderMode = HotkeyRenderMode.Normal,
            double maxWidth = 65535,
            double maxHeight = 65535)
        {
            return CreateLayout(
                dc,
                text,
                textFormat,
                [],
                layoutAlgorithm,
                hotkeyRenderMode,
                maxWidth,
                maxHeight);
        }

        public TextLayout CreateLayout(
            IDrawingContext dc,
            string text,
            TextFormat textFormat,
            IReadOnlyList<TextFormattingExtent> textFormattingExtents,
            TextLayoutAlgorithm? layoutAlgorithm,
            HotkeyRenderMode hotkeyRenderMode = HotkeyRenderMode.Normal,
            double maxWidth = 65535,
            double maxHeight = 65535)
        {
            // This TextFormat overload has no decorations parameter and always passes
            // TextDecorations.None.
            return CreateLayout(
                dc,
                text,
                textFormat,
                textFormattingExtents,
                layoutAlgorithm,
                hotkeyRenderMode,
                TextDecorations.None,
                maxWidth,
                maxHeight);
        }

        public TextLayout CreateLayout(
            IDrawingContext dc,
            string text,
            FontProperties fontProps,
            double fontSize,
            TextLayoutAlgorithm? layoutAlgorithm = null,
            HotkeyRenderMode hotkeyRenderMode = HotkeyRenderMode.Normal,
            double maxWidth = 65535,
            double maxHeight = 65535)
        {
            return CreateLayout(
                dc,
                text,
                fontProps,
                fontSize,
                [],
                layoutAlgorithm,
                hotkeyRenderMode,
                maxWidth,
                maxHeight);
        }

        public TextLayout CreateLayout(
            IDrawingContext dc,
            string text,
            FontProperties fontProps,
            double fontSize,
            IReadOnlyList<TextFormattingExtent> textFormattingExtents,
            TextLayoutAlgorithm? layoutAlgorithm = null,
            HotkeyRenderMode hotkeyRenderMode = HotkeyRenderMode.Normal,
            double maxWidth = 65535,
            double maxHeight = 65535)
        {
            // The format comes from the overridable CreateFormat, and the properties' Decorations
            // are forwarded as the underline and strikethrough flags.
            TextFormat textFormat = CreateFormat(fontProps.FontFamilyName, fontProps.Weight, fontProps.Style, fontProps.Stretch, fontSize);
            return CreateLayout(dc, text, textFormat, textFormattingExtents, layoutAlgorithm, hotkeyRenderMode, fontProps.Decorations, maxWidth, maxHeight);
        }

        public TextLayout CreateLayout(
            IDrawingContext dc,
            string text,
            TextFormat textFormat,
            TextLayoutAlgorithm? layoutAlgorithm = null,
            HotkeyRenderMode hotkeyRenderMode = HotkeyRenderMode.Normal,
            TextDecorations textDecorations = TextDecorations.None,
            double maxWidth = 65535,
            double maxHeight = 65535)
        {
            return CreateLayout(
                dc,
                text,
                textFormat,
                [],
                layoutAlgorithm,
                hotkeyRenderMode,
                textDecorations,
                maxWidth,
                maxHeight);
        }

        public TextLayout CreateLayout(
            IDrawingContext dc,
            string text,
            TextFormat textFormat,
            IReadOnlyList<TextFormattingExtent> textFormattingExtents,
            TextLayoutAlgorithm? layoutAlgorithm = null,
            HotkeyRenderMode hotkeyRenderMode = HotkeyRenderMode.Normal,
            TextDecorations textDecorations = TextDecorations.None,
            double maxWidth = 65535,
            double maxHeight = 65535)
        {
            // DIP scale is the context's horizontal DPI over the 96 DPI baseline; e.g. 144 DPI
            // gives 1.5. Dpi.Y is not consulted.
            double gdiPixelsPerDip = dc.Dpi.X / 96;
            // A null algorithm falls back to the drawing context's default; an explicit one is
            // used as given.
            TextLayoutAlgorithm layoutAlgorithm2 = layoutAlgorithm ?? dc.GetDefaultTextLayoutAlgorithm();

            return CreateLayout(
                text,
                textFormat,
                textFormattingExtents,
                layoutAlgorithm2,
                gdiPixelsPerDip,
                hotkeyRenderMode,
                textDecorations,
                maxWidth,
                maxHeight);
        }

        /// <summary>
        /// Context-free entry that supplies an empty extent list.
        /// </summary>
        public TextLayout CreateLayout(string text, TextFormat textFormat, TextLayoutAlgorithm layoutAlgorithm = TextLayoutAlgorithm.Ideal,
            double gdiPixelsPerDip = 1, HotkeyRenderMode hotkeyRenderMode = HotkeyRenderMode.Normal, TextDecorations textDecorations = TextDecorations.None,
            double maxWidth = 65535, double maxHeight = 65535)
        {
            return CreateLayout(
                text,
                textFormat,
                [],
                layoutAlgorithm,
                gdiPixelsPerDip,
                hotkeyRenderMode,
                textDecorations,
                maxWidth,
                maxHeight);
        }

        /// <summary>
        /// Shared step of the overload chain. It adds whole-text strikethrough and underline
        /// extents for textDecorations. With HotkeyRenderMode.Normal it keeps the text and extents
        /// as given; in any other mode it removes ampersand hotkey markers and remaps the caller's
        /// extents onto the shortened text before the layout is built.
        /// </summary>
        public virtual TextLayout CreateLayout(
            string text,
            TextFormat textFormat,
            IReadOnlyList<TextFormattingExtent> textFormattingExtents,
            TextLayoutAlgorithm layoutAlgorithm = TextLayoutAlgorithm.Ideal,
            double gdiPixelsPerDip = 1,
            HotkeyRenderMode hotkeyRenderMode = HotkeyRenderMode.Normal,
            TextDecorations textDecorations = TextDecorations.None,
            double maxWidth = 65535,
            double maxHeight = 65535)
        {
            // Null text is laid out as empty, and the hotkey pass then produces empty output.
            text ??= string.Empty;

            // Decoration extents go in first, so caller extents appended later follow them in the
            // list.
            List<TextFormattingExtent> extents = [];
            bool drawStrikethrough = (textDecorations & TextDecorations.Strikethrough) == TextDecorations.Strikethrough;
            bool drawUnderline = (textDecorations & TextDecorations.Underline) == TextDecorations.Underline;

            if (drawStrikethrough)
            {
                extents.Add(new TextFormattingExtent(TextRange.All, hasStrikethroughStyle));
            }

            if (drawUnderline)
            {
                extents.Add(new TextFormattingExtent(TextRange.All, hasUnderlineStyle));
            }

            string mappedText;

            // Normal mode renders ampersands literally, so no position mapping is needed.
            if (hotkeyRenderMode == HotkeyRenderMode.Normal)
            {
                mappedText = text;
                extents.AddRange(textFormattingExtents);
            }
            else
            {
                var mappedTextBuilder = new StringBuilder(text.Length);

                // Maps each input index to the output index of the character at or after it; the
                // extra slot at text.Length holds the output length so ranges ending at the end of
                // the text stay valid. Example: "S&ave" maps to 0,1,1,2,3,4 and outputs "Save".
                using var inPosToOutPos = new RentedArray<int>(text.Length + 1, true);
                for (int i = 0; i < text.Length; ++i)
                {
                    inPosToOutPos[i] = mappedTextBuilder.Length;

                    // A doubled ampersand emits one literal '&'; the second input index maps past
                    // it and ++i skips it, so "A&&B" becomes "A&B".
                    if (text[i] == '&' && i < text.Length - 1 && text[i + 1] == '&')
                    {
                        mappedTextBuilder.Append('&');
                        ++i;
                        inPosToOutPos[i] = mappedTextBuilder.Length;
                    }
                    else if (text[i] == '&' && i == text.Length - 1)
                    {
                        // A lone ampersand at the very end has no character to mark and is kept as
                        // a literal.
                        mappedTextBuilder.Append('&');
                    }
                    else if (text[i] == '&')
                    {
                        // Any other ampersand is dropped. In ShowHotkeys mode the next emitted
                        // character, whose index is the current output length (e.g. 'a' at 1 in
                        // "S&ave"), gets a one-character underline unless the whole text is
                        // already underlined. Other non-Normal modes only drop it.
                        if (hotkeyRenderMode == HotkeyRenderMode.ShowHotkeys && !drawUnderline)
                        {
                            extents.Add(new TextFormattingExtent(mappedTextBuilder.Length, 1, hasUnderlineStyle));
                        }
                    }
                    else
                    {
                        mappedTextBuilder.Append(text[i]);
                    }
                }

                inPosToOutPos[text.Length] = mappedTextBuilder.Length;
                mappedText = mappedTextBuilder.ToString();

                // Caller extents are in input positions; they are remapped onto the output string
                // and appended after any hotkey underlines.
                foreach (var formattingExtent in textFormattingExtents)
                {
                    // remap
                    extents.Add(MapFormattingExtent(formattingExtent, inPosToOutPos));
                }
            }

            // Binds to the constructing overload taking IEnumerable, whose parameter list matches
            // this call, so ampersand handling runs only once.
            return CreateLayout(mappedText, textFormat, extents, layoutAlgorithm, gdiPixelsPerDip, maxWidth, maxHeight);
        }

        /// <summary>
        /// Converts an input-position range to output positions with the hotkey map. The start is
        /// clamped into the map, and a negative length is kept with only the start moved. Otherwise
        /// the end is start plus length, summed as long so a huge length cannot overflow int, then
        /// clamped to the last slot. The new length is the distance between the mapped ends; with
        /// "S&amp;ave", range (2,3) becomes (1,3).
        /// </summary>
        private static TextFormattingExtent MapFormattingExtent(TextFormattingExtent extent, ReadOnlySpan<int> inPosToOutPos)
        {
            TextRange old = extent.Range;
            int maxIndex = inPosToOutPos.Length - 1;
            int oldPosClamped = Math.Clamp(old.StartPosition, 0, maxIndex);
            int newPos = inPosToOutPos[oldPosClamped];
            TextRange remapped;

            if (old.Length < 0)
            {
                remapped = new TextRange(newPos, old.Length);
            }
            else
            {
                int oldMidpoint = (int)Math.Clamp((long)oldPosClamped + old.Length, oldPosClamped, maxIndex);
                int newMidpoint = inPosToOutPos[oldMidpoint];
                remapped = new TextRange(newPos, newMidpoint - newPos);
            }

            // An unchanged range returns the original extent instance; otherwise a new extent
            // reuses the same Style object.
            if (remapped == old)
            {
                return extent;
            }
            else
            {
                return new TextFormattingExtent(remapped, extent.Style);
            }
        }

        /// <summary>
        /// Final step of every CreateLayout path: builds the layout with the given extents and
        /// maximum size, then sets its algorithm and DIP scale. Overriding this changes how every
        /// layout from this factory is constructed.
        /// </summary>
        public virtual TextLayout CreateLayout(
            string text,
            TextFormat textFormat,
            IEnumerable<TextFormattingExtent> formattingExtents,
            TextLayoutAlgorithm layoutAlgorithm,
            double gdiPixelsPerDip,
            double maxWidth,
            double maxHeight)
        {
            var layout = new TextLayout(text, textFormat, formattingExtents, maxWidth, maxHeight)
            {
                LayoutAlgorithm = layoutAlgorithm,
                GdiPixelsPerDip = gdiPixelsPerDip
            };

            return layout;
        }
    }
}
