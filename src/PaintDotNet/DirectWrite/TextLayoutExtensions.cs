using System.Collections.Generic;
using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;
using PaintDotNet.Rendering;

namespace PaintDotNet.DirectWrite
{
    /// <summary>
    /// Extension methods for types that include the <see cref="ITextLayout"/> interface.
    /// </summary>
    public static partial class TextLayoutExtensions
    {
        /// <summary>
        /// Overload of HitTestPoint for convenience.
        /// </summary>
        /// <remarks>
        /// Performs hit-testing for a given pixel location and whether the hit-test location
        /// is at the leading or the trailing side of the character.
        /// When the output <see cref="HitTestPointResult.IsInside"/> is set to false,
        /// the output <see cref="HitTestPointResult.HitTestMetrics"/> represent
        /// the geometrically closest text position. This happens when the specified point
        /// is out of the layout bounds. If the pixel location is outside the flow direction,
        /// the output <see cref="HitTestPointResult.HitTestMetrics"/> represent the first/last text position,
        /// depending on which the point is closest to. If the pixel location is within the line's flow direction,
        /// the output metrics represent the beginning/end of the line.
        /// </remarks>
        /// <seealso cref="ITextLayout.HitTestPoint"/>
        public static HitTestPointResult HitTestPoint(this ITextLayout textLayout, float x, float y)
        {
            // Validation runs before any use because extension methods can be invoked on a null
            // receiver without a NullReferenceException at the call site.
            Validate.IsNotNull(textLayout);
            // The two coordinates are packed into a Point2Float only to forward to the interface
            // method; the result keeps IsInside false when the point falls outside the layout, so
            // callers must check it before trusting the metrics.
            return textLayout.HitTestPoint(new Point2Float(x, y));
        }

        /// <summary>
        /// Overload of HitTestTextRange for convenience.
        /// </summary>
        /// <seealso cref="ITextLayout.HitTestTextRange"/>
        public static IReadOnlyList<HitTestMetrics> HitTestTextRange(this ITextLayout textLayout, TextRange textRange, float originX, float originY)
        {
            Validate.IsNotNull(textLayout);
            // The result can hold several entries, one per line or bidi run the range crosses, so
            // callers should not assume a single rectangle. The origin is added to each returned
            // position.
            return textLayout.HitTestTextRange(textRange, new Point2Float(originX, originY));
        }

        // GetCharacterSpacing
        /// <summary>
        /// Overload of GetCharacterSpacing for convenience.
        /// </summary>
        /// <seealso cref="ITextLayout.GetCharacterSpacing"/>
        public static CharacterSpacing GetCharacterSpacing(this ITextLayout textLayout, int currentPosition)
        {
            Validate.IsNotNull(textLayout);
            // The out parameter is the run of text around currentPosition that shares this value;
            // it is discarded here, so callers scanning text must use the full overload to learn
            // where the run ends.
            return textLayout.GetCharacterSpacing(currentPosition, out _);
        }

        // GetDrawingEffect
        /// <summary>
        /// Overload of GetDrawingEffect for convenience.
        /// </summary>
        /// <seealso cref="ITextLayout.GetDrawingEffect"/>
        public static IObjectRef? GetDrawingEffect(this ITextLayout textLayout, int currentPosition)
        {
            Validate.IsNotNull(textLayout);
            // A null return means no drawing effect is applied at this position, not a failure.
            return textLayout.GetDrawingEffect(currentPosition, out _);
        }

        // GetFontCollection
        /// <summary>
        /// Overload of GetFontCollection for convenience.
        /// </summary>
        /// <seealso cref="ITextLayout.GetFontCollection"/>
        public static IFontCollection GetFontCollection(this ITextLayout textLayout, int currentPosition)
        {
            Validate.IsNotNull(textLayout);
            // Discarding the range means repeated calls for neighbouring positions each query the
            // layout again; walk runs with the full overload when reading many positions.
            return textLayout.GetFontCollection(currentPosition, out _);
        }

        // GetFontFamilyName
        /// <summary>
        /// Overload of GetFontFamilyName for convenience.
        /// </summary>
        /// <seealso cref="ITextLayout.GetFontFamilyName"/>
        public static string GetFontFamilyName(this ITextLayout textLayout, int currentPosition)
        {
            Validate.IsNotNull(textLayout);
            // The family name is read for the run containing the position, so every character of
            // that run yields the same string.
            return textLayout.GetFontFamilyName(currentPosition, out _);
        }

        // GetFontSize
        /// <summary>
        /// Overload of GetFontSize for convenience.
        /// </summary>
        /// <seealso cref="ITextLayout.GetFontSize"/>
        public static float GetFontSize(this ITextLayout textLayout, int currentPosition)
        {
            Validate.IsNotNull(textLayout);
            // The size is returned as stored on the layout; no unit conversion happens here.
            return textLayout.GetFontSize(currentPosition, out _);
        }

        // GetFontStretch
        /// <summary>
        /// Overload of GetFontStretch for convenience.
        /// </summary>
        /// <seealso cref="ITextLayout.GetFontStretch"/>
        public static FontStretch GetFontStretch(this ITextLayout textLayout, int currentPosition)
        {
            Validate.IsNotNull(textLayout);
            return textLayout.GetFontStretch(currentPosition, out _);
        }

        // GetFontStyle
        /// <summary>
        /// Overload of GetFontStyle for convenience.
        /// </summary>
        /// <seealso cref="ITextLayout.GetFontStyle"/>
        public static FontStyle GetFontStyle(this ITextLayout textLayout, int currentPosition)
        {
            Validate.IsNotNull(textLayout);
            return textLayout.GetFontStyle(currentPosition, out _);
        }

        // GetFontWeight
        /// <summary>
        /// Overload of GetFontWeight for convenience.
        /// </summary>
        /// <seealso cref="ITextLayout.GetFontWeight"/>
        public static FontWeight GetFontWeight(this ITextLayout textLayout, int currentPosition)
        {
            Validate.IsNotNull(textLayout);
            return textLayout.GetFontWeight(currentPosition, out _);
        }

        // GetInlineObject
        /// <summary>
        /// Overload of GetInlineObject for convenience.
        /// </summary>
        /// <seealso cref="ITextLayout.GetInlineObject"/>
        public static IInlineObject? GetInlineObject(this ITextLayout textLayout, int currentPosition)
        {
            Validate.IsNotNull(textLayout);
            // A null return means the position holds ordinary text rather than an inline object.
            return textLayout.GetInlineObject(currentPosition, out _);
        }

        // GetLocaleName
        /// <summary>
        /// Overload of GetLocaleName for convenience.
        /// </summary>
        /// <seealso cref="ITextLayout.GetLocaleName"/>
        public static string GetLocaleName(this ITextLayout textLayout, int currentPosition)
        {
            Validate.IsNotNull(textLayout);
            // The locale applies to the whole run containing the position, as with the other
            // per-position getters.
            return textLayout.GetLocaleName(currentPosition, out _);
        }

        // GetPairKerning
        /// <summary>
        /// Overload of GetPairKerning for convenience.
        /// </summary>
        /// <seealso cref="ITextLayout.GetPairKerning"/>
        public static bool GetPairKerning(this ITextLayout textLayout, int currentPosition)
        {
            Validate.IsNotNull(textLayout);
            // This reports whether pair kerning is enabled for the run at this position, not
            // whether any kerning pair actually applies there.
            return textLayout.GetPairKerning(currentPosition, out _);
        }

        // GetStrikethrough
        /// <summary>
        /// Overload of GetStrikethrough for convenience.
        /// </summary>
        /// <seealso cref="ITextLayout.GetStrikethrough"/>
        public static bool GetStrikethrough(this ITextLayout textLayout, int currentPosition)
        {
            Validate.IsNotNull(textLayout);
            return textLayout.GetStrikethrough(currentPosition, out _);
        }

        // GetTypography
        /// <summary>
        /// Overload of GetTypography for convenience.
        /// </summary>
        /// <seealso cref="ITextLayout.GetTypography"/>
        public static ITypography GetTypography(this ITextLayout textLayout, int currentPosition)
        {
            Validate.IsNotNull(textLayout);
            // The typography object covers the whole run containing the position; neighbouring
            // positions in the same run return the same settings.
            return textLayout.GetTypography(currentPosition, out _);
        }

        // GetUnderline
        /// <summary>
        /// Overload of GetUnderline for convenience.
        /// </summary>
        /// <seealso cref="ITextLayout.GetUnderline"/>
        public static bool GetUnderline(this ITextLayout textLayout, int currentPosition)
        {
            Validate.IsNotNull(textLayout);
            return textLayout.GetUnderline(currentPosition, out _);
        }
    }
}
