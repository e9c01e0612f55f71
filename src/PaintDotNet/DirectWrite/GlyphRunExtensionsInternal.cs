/*
 * Turns a glyph run into indented JSON text for inspection. The output holds the font face (family
 * names per locale, the color-font flag and the glyph image formats), the em size, the sideways
 * flag, the bidi level, the glyph count and the three per-glyph arrays. The string overload wraps
 * a StringWriter in a JsonTextWriter and passes it to the writer overload, which builds the object
 * in a fixed property order. Each array is prebuilt as a one-line string and written raw, so
 * indentation never splits it. The locale map is written with formatting switched off so it also
 * stays on one line.
 */
using System.Text;
using Newtonsoft.Json;
using PaintDotNet.Diagnostics;
using PaintDotNet.Json;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.DirectWrite
{
    internal static partial class GlyphRunExtensionsInternal
    {
        internal static string SerializeToJson(this in GlyphRun glyphRun)
        {
            using var stringWriter = new StringWriter();
            // The inner block ends the JSON writer before ToString reads the StringWriter, so all
            // written text is flushed into the result.
            using (var jsonWriter = new JsonTextWriter(stringWriter))
            {
                glyphRun.SerializeToJson(jsonWriter);
            }
            return stringWriter.ToString();
        }

        internal static void SerializeToJson(this in GlyphRun glyphRun, JsonWriter writer)
        {
            Validate.IsNotNull(writer);

            // The caller's formatting is saved here and put back after the closing brace, so a
            // caller's unindented writer is not left indented.
            var originalFormatting = writer.Formatting;
            writer.Formatting = Formatting.Indented;

            writer.WriteStartObject();

            writer.WritePropertyName(nameof(GlyphRun.FontFace));
            WriteFontFace(writer, glyphRun.FontFace);
            writer.WriteProperty(nameof(GlyphRun.FontEmSize), glyphRun.FontEmSize);
            writer.WriteProperty(nameof(GlyphRun.IsSideways), glyphRun.IsSideways);
            writer.WriteProperty(nameof(GlyphRun.BidiLevel), glyphRun.BidiLevel);
            // Derived rather than stored: a run with three glyph indices writes "GlyphCount": 3.
            writer.WriteProperty("GlyphCount", glyphRun.GlyphIndices.Length);

            writer.WritePropertyName(nameof(GlyphRun.GlyphIndices));
            // WriteRawValue inserts the prebuilt text verbatim, which keeps the whole array on one
            // line.
            writer.WriteRawValue(FormatArray(glyphRun.GlyphIndices));

            writer.WritePropertyName(nameof(GlyphRun.GlyphAdvances));
            writer.WriteRawValue(FormatArray(glyphRun.GlyphAdvances));

            writer.WritePropertyName(nameof(GlyphRun.GlyphOffsets));
            writer.WriteRawValue(FormatArray(glyphRun.GlyphOffsets));

            writer.WriteEndObject();

            writer.Formatting = originalFormatting;
        }

        private static void WriteFontFace(JsonWriter writer, IFontFace fontFace)
        {
            writer.WriteStartObject();

            writer.WritePropertyName(nameof(IFontFace.FamilyNames));
            WriteLocalizedStrings(writer, fontFace.FamilyNames);

            writer.WriteProperty(nameof(IFontFace.IsColorFont), fontFace.IsColorFont);
            // The image formats are written as the enum's ToString text rather than as a number.
            writer.WriteProperty(nameof(GlyphImageFormats), fontFace.GetGlyphImageFormats().ToString());

            writer.WriteEndObject();
        }

        private static void WriteLocalizedStrings(JsonWriter writer, ILocalizedStrings strings)
        {
            writer.WriteStartObject();
            // Switching to None writes every locale pair on one line, e.g. {"en-us":"Arial"}.
            writer.Formatting = Formatting.None;

            for (int i = 0; i < strings.Count; ++i)
            {
                // Each locale name becomes a property name and its string the value, in the order
                // the collection gives them.
                writer.WriteProperty(strings.GetLocaleName(i), strings.GetString(i));
            }

            writer.WriteEndObject();
            // This sets Indented again rather than restoring a saved value, so it matches the
            // state only while called from SerializeToJson, which set Indented.
            writer.Formatting = Formatting.Indented;
        }

        // Formats an array onto one line.
        private static string FormatArray(ReadOnlySpan<ushort> values)
        {
            var sb = new StringBuilder();

            for (int i = 0; i < values.Length; ++i)
            {
                // The first value gets "[ " and every later one ", ". For 3 and 7 this builds "[
                // 3, 7", and FinishArray appends " ]".
                sb.Append(i == 0 ? "[ " : ", ");
                sb.Append(values[i]);
            }

            return FinishArray(sb);
        }

        private static string FormatArray(ReadOnlySpan<float> values)
        {
            var sb = new StringBuilder();

            for (int i = 0; i < values.Length; ++i)
            {
                sb.Append(i == 0 ? "[ " : ", ");
                // JsonConvert.ToString writes the float in JSON number form with invariant
                // culture, unlike a culture-dependent Append(float).
                sb.Append(JsonConvert.ToString(values[i]));
            }

            return FinishArray(sb);
        }

        private static string FinishArray(StringBuilder builder)
        {
            // An empty span leaves the builder empty, so the result is "[]" and not "[ ]" or " ]".
            if (builder.Length == 0)
            {
                return "[]";
            }

            builder.Append(" ]");
            return builder.ToString();
        }
    }
}
