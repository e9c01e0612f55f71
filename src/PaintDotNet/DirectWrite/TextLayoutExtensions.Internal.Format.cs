/*
 * Serializes a text format as one JSON object through a JsonWriter. It writes each format setting
 * as a named property, using the property's own name as the key. Nested values (line spacing,
 * trimming, trimming sign, font collection) go to shared helper writers, which are called right
 * after their property name is written. Objects taken from the format are disposed as soon as they
 * have been written.
 */
using Newtonsoft.Json;
using PaintDotNet.Json;

namespace PaintDotNet.DirectWrite;

internal static partial class TextLayoutExtensionsInternal
{
    /// <summary>
    /// Writes the format-level settings of a text format (or of a layout seen as its format) as
    /// one object, in the same style as the other writers here.
    /// </summary>
    private static void WriteFormat(JsonWriter writer, ITextFormat format)
    {
        // Every property below must be written between this start and the matching end; the
        // helpers emit only a value, so each must come right after its WritePropertyName.
        writer.WriteStartObject();

        writer.WritePropertyName(nameof(format.FontCollection));
        // The font collection getter hands back a reference that this method disposes once its
        // type name is written; only the type name is recorded, not the fonts.
        using (IFontCollection fontCollection = format.FontCollection)
        {
            WriteObjectRefTypeName(writer, fontCollection);
        }

        writer.WriteProperty(nameof(format.FontFamilyName), format.FontFamilyName);
        writer.WriteProperty(nameof(format.FontSize), format.FontSize);
        // Enum-valued settings are written by their ToString names, so the output shows readable
        // names rather than numbers.
        writer.WriteProperty(nameof(format.FontStretch), format.FontStretch.ToString());
        writer.WriteProperty(nameof(format.FontStyle), format.FontStyle.ToString());
        writer.WriteProperty(nameof(format.FontWeight), format.FontWeight.ToString());
        writer.WriteProperty(nameof(format.LocaleName), format.LocaleName);
        writer.WriteProperty(nameof(format.FlowDirection), format.FlowDirection.ToString());
        writer.WriteProperty(nameof(format.ReadingDirection), format.ReadingDirection.ToString());
        writer.WriteProperty(nameof(format.TextAlignment), format.TextAlignment.ToString());
        writer.WriteProperty(nameof(format.ParagraphAlignment), format.ParagraphAlignment.ToString());
        writer.WriteProperty(nameof(format.WordWrapping), format.WordWrapping.ToString());
        // Written as its own value with no ToString, unlike the enum settings around it.
        writer.WriteProperty(nameof(format.LastLineWrapping), format.LastLineWrapping);
        writer.WriteProperty(nameof(format.OpticalAlignment), format.OpticalAlignment.ToString());
        writer.WriteProperty(nameof(format.VerticalGlyphOrientation), format.VerticalGlyphOrientation.ToString());
        writer.WriteProperty(nameof(format.IncrementalTabStop), format.IncrementalTabStop);

        writer.WritePropertyName(nameof(format.LineSpacing));
        WriteLineSpacing(writer, format.LineSpacing);

        writer.WritePropertyName(nameof(format.Trimming));
        WriteTrimmingParameters(writer, format.Trimming);

        // This key is a literal because the sign comes from GetTrimmingSign() rather than a
        // property. The sign may be null, and WriteInlineObject receives it as nullable.
        writer.WritePropertyName("TrimmingSign");
        using (IInlineObject? trimmingSign = format.GetTrimmingSign())
        {
            WriteInlineObject(writer, trimmingSign);
        }

        writer.WriteEndObject();
    }
}
