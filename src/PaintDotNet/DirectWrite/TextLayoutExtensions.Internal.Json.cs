/*
 * Serializes a text layout into indented JSON for inspection: its text, format, size limits,
 * overall metrics, per-line and per-cluster metrics, then per-attribute formatting runs. The
 * TextWriter overload of SerializeToJson drives the whole output, and the string overload wraps it
 * with a StringWriter. WriteRanges scans the text from position zero, asks the layout for each
 * attribute's value and the range it covers, merges neighbouring equal values into runs, and
 * writes only runs that differ from a base value. The small Write helpers emit one struct each,
 * and most of them switch the writer's Formatting to None and back to Indented so each struct fits
 * on one line.
 */
using Newtonsoft.Json;
using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;
using PaintDotNet.Json;
using System;
using System.IO;

namespace PaintDotNet.DirectWrite;

internal static partial class TextLayoutExtensionsInternal
{
    /// <summary>
    /// Returns the same JSON as the TextWriter overload; the StringWriter's content is captured by
    /// ToString before the using declaration disposes it.
    /// </summary>
    internal static string SerializeToJson(this ITextLayout textLayout)
    {
        using var stringWriter = new StringWriter();
        textLayout.SerializeToJson(stringWriter);
        return stringWriter.ToString();
    }

    /// <summary>
    /// Null arguments throw from the validation chain before any JSON is written; the output is a
    /// single top-level object whose property order follows the calls below.
    /// </summary>
    internal static void SerializeToJson(this ITextLayout textLayout, TextWriter textWriter)
    {
        Validate.Begin()
            .IsNotNull(textLayout, nameof(textLayout))
            .IsNotNull(textWriter, nameof(textWriter))
            .Check();

        using var jsonWriter = new JsonTextWriter(textWriter);
        // Disposing the JsonTextWriter at method exit flushes it, but with CloseOutput off the
        // caller's textWriter stays open and remains the caller's to close.
        jsonWriter.CloseOutput = false;
        jsonWriter.Formatting = Formatting.Indented;
        jsonWriter.WriteStartObject();

        // The Text property is left out entirely when the layout has no text, so readers of this
        // JSON must treat it as optional.
        if (textLayout.HasText)
        {
            jsonWriter.WriteProperty(nameof(textLayout.Text), textLayout.Text);
        }

        jsonWriter.WritePropertyName("Format");
        WriteFormat(jsonWriter, textLayout);

        jsonWriter.WriteProperty(nameof(textLayout.MinWidth), textLayout.MinWidth);
        jsonWriter.WriteProperty(nameof(textLayout.MaxWidth), textLayout.MaxWidth);
        jsonWriter.WriteProperty(nameof(textLayout.MaxHeight), textLayout.MaxHeight);

        jsonWriter.WritePropertyName(nameof(textLayout.Metrics));
        WriteTextMetrics(jsonWriter, textLayout.Metrics);

        jsonWriter.WritePropertyName(nameof(textLayout.OverhangMetrics));
        WriteOverhangMetrics(jsonWriter, textLayout.OverhangMetrics);

        // The line metrics are enumerated twice, first to total their lengths and then to write
        // them; for lines of length 5 and 3 the total is 8, and that total bounds every range scan
        // below.
        var lineMetrics = textLayout.GetLineMetrics();
        int textLength = 0;

        foreach (var lineMetric in lineMetrics)
        {
            textLength += lineMetric.Length;
        }

        jsonWriter.WritePropertyName("LineMetrics");
        jsonWriter.WriteStartArray();
        foreach (var lineMetric in lineMetrics)
        {
            WriteLineMetrics(jsonWriter, in lineMetric);
        }
        jsonWriter.WriteEndArray();

        jsonWriter.WritePropertyName("ClusterMetrics");
        jsonWriter.WriteStartArray();
        var clusterMetrics = textLayout.GetClusterMetrics();
        foreach (var clusterMetric in clusterMetrics)
        {
            WriteClusterMetrics(jsonWriter, in clusterMetric);
        }
        jsonWriter.WriteEndArray();

        // The Ranges object holds one optional array per attribute; an attribute whose runs all
        // equal its base value writes nothing at all, not even its property name.
        jsonWriter.WritePropertyName("Ranges");
        jsonWriter.WriteStartObject();
        // The base value is the default CharacterSpacing, so runs equal to that default are
        // skipped.
        WriteRanges(
            jsonWriter,
            "CharacterSpacing",
            textLength,
            default,
            textLayout.GetCharacterSpacing,
            (x, y) => x == y,
            (writer, value) => WriteCharacterSpacing(writer, in value));

        // Values are compared by innermost reference, so two wrappers around one object merge into
        // the same run; only the object's type name is written.
        WriteRanges(
            jsonWriter,
            "DrawingEffect",
            textLength,
            default(IObjectRef),
            textLayout.GetDrawingEffect,
            (x, y) => ObjectRefExtensions.InnermostRefEquals(x, y),
            (writer, value) => WriteObjectRefTypeName(writer, value));

        // The layout-wide value serves as the base, so only spans whose collection differs from
        // the layout's own appear in the output.
        WriteRanges(
            jsonWriter,
            "FontCollection",
            textLength,
            textLayout.FontCollection,
            textLayout.GetFontCollection,
            (x, y) => ObjectRefExtensions.InnermostRefEquals(x, y),
            (writer, value) => WriteObjectRefTypeName(writer, value));

        WriteRanges(
            jsonWriter,
            "FontFamilyName",
            textLength,
            textLayout.FontFamilyName,
            textLayout.GetFontFamilyName,
            (x, y) => x == y,
            (writer, value) => writer.WriteValue(value));

        WriteRanges(
            jsonWriter,
            "FontSize",
            textLength,
            textLayout.FontSize,
            textLayout.GetFontSize,
            (x, y) => x == y,
            (writer, value) => writer.WriteValue(value));

        // Stretch, style and weight are written as their ToString text rather than as numbers.
        WriteRanges(
            jsonWriter,
            "FontStretch",
            textLength,
            textLayout.FontStretch,
            textLayout.GetFontStretch,
            (x, y) => x == y,
            (writer, value) => writer.WriteValue(value.ToString()));

        WriteRanges(
            jsonWriter,
            "FontStyle",
            textLength,
            textLayout.FontStyle,
            textLayout.GetFontStyle,
            (x, y) => x == y,
            (writer, value) => writer.WriteValue(value.ToString()));

        WriteRanges(
            jsonWriter,
            "FontWeight",
            textLength,
            textLayout.FontWeight,
            textLayout.GetFontWeight,
            (x, y) => x == y,
            (writer, value) => writer.WriteValue(value.ToString()));

        // With a null base, only spans that actually carry an inline object are written, each with
        // its full detail.
        WriteRanges(
            jsonWriter,
            "InlineObject",
            textLength,
            default(IInlineObject),
            textLayout.GetInlineObject,
            (x, y) => ObjectRefExtensions.InnermostRefEquals(x, y),
            (writer, value) => WriteInlineObject(writer, value));

        WriteRanges(
            jsonWriter,
            "LocaleName",
            textLength,
            textLayout.LocaleName,
            textLayout.GetLocaleName,
            (x, y) => x == y,
            (writer, value) => writer.WriteValue(value));

        // Boolean attributes use false as the base, so only spans where the flag is set appear.
        WriteRanges(
            jsonWriter,
            "PairKerning",
            textLength,
            false,
            textLayout.GetPairKerning,
            (x, y) => x == y,
            (writer, value) => writer.WriteValue(value));

        WriteRanges(
            jsonWriter,
            "Strikethrough",
            textLength,
            false,
            textLayout.GetStrikethrough,
            (x, y) => x == y,
            (writer, value) => writer.WriteValue(value));

        WriteRanges(
            jsonWriter,
            "Typography",
            textLength,
            default(ITypography),
            textLayout.GetTypography,
            (x, y) => ObjectRefExtensions.InnermostRefEquals(x, y),
            (writer, value) => WriteTypography(writer, value));

        WriteRanges(
            jsonWriter,
            "Underline",
            textLength,
            false,
            textLayout.GetUnderline,
            (x, y) => x == y,
            (writer, value) => writer.WriteValue(value));

        // Closes the Ranges object; the next call closes the top-level object.
        jsonWriter.WriteEndObject();

        jsonWriter.WriteEndObject();
    }

    /// <summary>
    /// Builds runs by querying position, jumping to the end of the returned range, and repeating
    /// until textLength. Example: with textLength 10, value A over [0,4), A again over [4,7) and B
    /// over [7,10), the first two merge into one run with Start 0 and Length 7, then B follows; if
    /// A equals baseValue only B is written.
    /// </summary>
    private static void WriteRanges<T>(
        JsonWriter writer,
        string name,
        int textLength,
        T? baseValue,
        GetRangeValue<T?> getValue,
        AreRangeValuesEqual<T?> areEqual,
        WriteRangeValue<T?> writeValue)
    {
        int position = 0;
        bool isArrayStarted = false;
        bool hasRun = false;
        int runStart = 0;
        // A long, because the range end is computed as start plus an unsigned length, which yields
        // a long and so cannot wrap before it is clamped.
        long runEnd = 0;
        // Holds the current run's value, which stays alive until flushRun disposes it.
        T? runValue = default!;

        while (position < textLength)
        {
            var t = getValue(position, out var textRange);
            // A range running past the text is clamped, so start 5 with length 100 and textLength
            // 8 gives an end of 8.
            var newEnd = Math.Min(textRange.StartPosition + (uint)textRange.Length, textLength);

            // A range that does not move past the current position would make the loop repeat
            // forever, so the scan stops here; the fetched value is disposed because no run takes
            // it.
            if (newEnd <= position)
            {
                if (t is IDisposable disposable)
                {
                    disposable.Dispose();
                }

                break;
            }

            // An equal value extends the current run; the run keeps its first value, so the newly
            // fetched duplicate is disposed right away.
            if (hasRun && areEqual(runValue, t))
            {
                runEnd = newEnd;

                if (t is IDisposable disposable)
                {
                    disposable.Dispose();
                }
            }
            else
            {
                if (hasRun)
                {
                    flushRun();
                }

                hasRun = true;
                // The run's start comes from the range the layout reports, not from the scan
                // position.
                runStart = textRange.StartPosition;
                runEnd = newEnd;
                runValue = t;
            }

            // This cast cannot overflow, since newEnd never exceeds textLength.
            position = (int)newEnd;
        }

        if (hasRun)
        {
            flushRun();
        }

        // The array was only opened if at least one run was written, so the close must match that
        // lazy start.
        if (isArrayStarted)
        {
            writer.WriteEndArray();
        }

        // Writes the pending run only if it differs from baseValue, emitting the property name and
        // array start on the first written run. It disposes the run value whether or not it was
        // written, then clears hasRun.
        void flushRun()
        {
            if (!areEqual(runValue, baseValue))
            {
                if (!isArrayStarted)
                {
                    writer.WritePropertyName(name);
                    writer.WriteStartArray();
                    isArrayStarted = true;
                }

                writer.WriteStartObject();
                // Each run object is written on one line; Indented is restored after the object
                // closes so the following runs and properties indent normally.
                writer.Formatting = Formatting.None;
                writer.WriteProperty("Start", runStart);
                // Both ends lie within 0 to textLength, so the difference fits in an int.
                writer.WriteProperty("Length", (int)(runEnd - runStart));
                writer.WritePropertyName("Value");
                writeValue(writer, runValue);
                writer.WriteEndObject();
                writer.Formatting = Formatting.Indented;
            }

            if (runValue is IDisposable disposable)
            {
                disposable.Dispose();
            }

            hasRun = false;
        }
    }

    /// <summary>
    /// Enum members are written as names; the object stays on one line, and Indented formatting is
    /// restored afterwards.
    /// </summary>
    private static void WriteLineSpacing(JsonWriter writer, in LineSpacing lineSpacing)
    {
        writer.WriteStartObject();
        writer.Formatting = Formatting.None;
        writer.WriteProperty(nameof(lineSpacing.Method), lineSpacing.Method.ToString());
        writer.WriteProperty(nameof(lineSpacing.Height), lineSpacing.Height);
        writer.WriteProperty(nameof(lineSpacing.Baseline), lineSpacing.Baseline);
        writer.WriteProperty(nameof(lineSpacing.LeadingBefore), lineSpacing.LeadingBefore);
        writer.WriteProperty(nameof(lineSpacing.FontLineGapUsage), lineSpacing.FontLineGapUsage.ToString());
        writer.WriteEndObject();
        writer.Formatting = Formatting.Indented;
    }

    /// <summary>
    /// The granularity is written under a fixed property name as enum text, followed by the
    /// delimiter and its count.
    /// </summary>
    private static void WriteTrimmingParameters(JsonWriter writer, in TrimmingParameters trimming)
    {
        writer.WriteStartObject();
        writer.Formatting = Formatting.None;
        writer.WriteProperty("Granularity", trimming.Granularity.ToString());
        writer.WriteProperty(nameof(trimming.Delimiter), trimming.Delimiter);
        writer.WriteProperty(nameof(trimming.DelimiterCount), trimming.DelimiterCount);
        writer.WriteEndObject();
        writer.Formatting = Formatting.Indented;
    }

    /// <summary>
    /// Writes the layout's overall metrics on one line, then restores indentation for the
    /// properties that follow.
    /// </summary>
    private static void WriteTextMetrics(JsonWriter writer, in TextMetrics metrics)
    {
        writer.WriteStartObject();
        writer.Formatting = Formatting.None;
        writer.WriteProperty(nameof(metrics.Left), metrics.Left);
        writer.WriteProperty(nameof(metrics.Top), metrics.Top);
        writer.WriteProperty(nameof(metrics.Width), metrics.Width);
        writer.WriteProperty(nameof(metrics.WidthIncludingTrailingWhitespace), metrics.WidthIncludingTrailingWhitespace);
        writer.WriteProperty(nameof(metrics.Height), metrics.Height);
        writer.WriteProperty(nameof(metrics.HeightIncludingTrailingWhitespace), metrics.HeightIncludingTrailingWhitespace);
        writer.WriteProperty(nameof(metrics.LayoutWidth), metrics.LayoutWidth);
        writer.WriteProperty(nameof(metrics.LayoutHeight), metrics.LayoutHeight);
        writer.WriteProperty(nameof(metrics.MaxBidiReorderingDepth), metrics.MaxBidiReorderingDepth);
        writer.WriteEndObject();
        writer.Formatting = Formatting.Indented;
    }

    /// <summary>
    /// Writes the four overhang edges on one line.
    /// </summary>
    private static void WriteOverhangMetrics(JsonWriter writer, in OverhangMetrics metrics)
    {
        writer.WriteStartObject();
        writer.Formatting = Formatting.None;
        writer.WriteProperty(nameof(metrics.Left), metrics.Left);
        writer.WriteProperty(nameof(metrics.Top), metrics.Top);
        writer.WriteProperty(nameof(metrics.Right), metrics.Right);
        writer.WriteProperty(nameof(metrics.Bottom), metrics.Bottom);
        writer.WriteEndObject();
        writer.Formatting = Formatting.Indented;
    }

    /// <summary>
    /// Called once per line inside the LineMetrics array, so each line becomes a compact object.
    /// </summary>
    private static void WriteLineMetrics(JsonWriter writer, in LineMetrics metrics)
    {
        writer.WriteStartObject();
        writer.Formatting = Formatting.None;
        writer.WriteProperty(nameof(metrics.Length), metrics.Length);
        writer.WriteProperty(nameof(metrics.TrailingWhitespaceLength), metrics.TrailingWhitespaceLength);
        writer.WriteProperty(nameof(metrics.NewlineLength), metrics.NewlineLength);
        writer.WriteProperty(nameof(metrics.Height), metrics.Height);
        writer.WriteProperty(nameof(metrics.Baseline), metrics.Baseline);
        writer.WriteProperty(nameof(metrics.IsTrimmed), metrics.IsTrimmed);
        writer.WriteProperty(nameof(metrics.LeadingBefore), metrics.LeadingBefore);
        writer.WriteProperty(nameof(metrics.LeadingAfter), metrics.LeadingAfter);
        writer.WriteEndObject();
        writer.Formatting = Formatting.Indented;
    }

    /// <summary>
    /// Called once per cluster, in the order the layout returns them.
    /// </summary>
    private static void WriteClusterMetrics(JsonWriter writer, in ClusterMetrics metrics)
    {
        writer.WriteStartObject();
        writer.Formatting = Formatting.None;
        writer.WriteProperty(nameof(metrics.Width), metrics.Width);
        writer.WriteProperty(nameof(metrics.Length), metrics.Length);
        writer.WriteProperty(nameof(metrics.CanWrapLineAfter), metrics.CanWrapLineAfter);
        writer.WriteProperty(nameof(metrics.IsWhitespace), metrics.IsWhitespace);
        writer.WriteProperty(nameof(metrics.IsNewline), metrics.IsNewline);
        writer.WriteProperty(nameof(metrics.IsSoftHyphen), metrics.IsSoftHyphen);
        writer.WriteProperty(nameof(metrics.IsRightToLeft), metrics.IsRightToLeft);
        writer.WriteEndObject();
        writer.Formatting = Formatting.Indented;
    }

    /// <summary>
    /// Formatting is left untouched here; when called from a run object, where it is already None,
    /// the spacing stays on the same line.
    /// </summary>
    private static void WriteCharacterSpacing(JsonWriter writer, in CharacterSpacing characterSpacing)
    {
        writer.WriteStartObject();
        writer.WriteProperty(nameof(characterSpacing.LeadingSpacing), characterSpacing.LeadingSpacing);
        writer.WriteProperty(nameof(characterSpacing.TrailingSpacing), characterSpacing.TrailingSpacing);
        writer.WriteProperty(nameof(characterSpacing.MinimumAdvanceWidth), characterSpacing.MinimumAdvanceWidth);
        writer.WriteEndObject();
    }

    /// <summary>
    /// Null becomes a JSON null. Otherwise it writes the innermost object's type name and break
    /// conditions as enum text, then flattens metrics and overhangs into one object, prefixing the
    /// overhang fields so they stay distinct from the metrics fields.
    /// </summary>
    private static void WriteInlineObject(JsonWriter writer, IInlineObject? inlineObject)
    {
        if (inlineObject is null)
        {
            writer.WriteNull();
            return;
        }

        writer.WriteStartObject();
        writer.WriteProperty("Type", inlineObject.GetInnermostRef().GetType().FullName);
        writer.WriteProperty(nameof(inlineObject.BreakConditionBefore), inlineObject.BreakConditionBefore.ToString());
        writer.WriteProperty(nameof(inlineObject.BreakConditionAfter), inlineObject.BreakConditionAfter.ToString());
        var metrics = inlineObject.Metrics;
        writer.WriteProperty(nameof(metrics.Width), metrics.Width);
        writer.WriteProperty(nameof(metrics.Height), metrics.Height);
        writer.WriteProperty(nameof(metrics.Baseline), metrics.Baseline);
        writer.WriteProperty(nameof(metrics.SupportsSideways), metrics.SupportsSideways);
        var overhangMetrics = inlineObject.OverhangMetrics;
        writer.WriteProperty("OverhangLeft", overhangMetrics.Left);
        writer.WriteProperty("OverhangTop", overhangMetrics.Top);
        writer.WriteProperty("OverhangRight", overhangMetrics.Right);
        writer.WriteProperty("OverhangBottom", overhangMetrics.Bottom);
        writer.WriteEndObject();
    }

    /// <summary>
    /// Null becomes a JSON null; otherwise each font feature is written in index order, with its
    /// tag as text and its parameter.
    /// </summary>
    private static void WriteTypography(JsonWriter writer, ITypography? typography)
    {
        if (typography is null)
        {
            writer.WriteNull();
            return;
        }

        writer.WriteStartArray();
        int featureCount = typography.FontFeatureCount;

        for (int j = 0; j < featureCount; ++j)
        {
            var feature = typography.GetFontFeature(j);
            writer.WriteStartObject();
            writer.WriteProperty(nameof(feature.NameTag), feature.NameTag.ToString());
            writer.WriteProperty(nameof(feature.Parameter), feature.Parameter);
            writer.WriteEndObject();
        }

        writer.WriteEndArray();
    }

    /// <summary>
    /// Writes only the full type name of the innermost referenced object, or null.
    /// </summary>
    private static void WriteObjectRefTypeName(JsonWriter writer, IObjectRef? objectRef)
    {
        if (objectRef is null)
        {
            writer.WriteNull();
            return;
        }

        writer.WriteValue(objectRef.GetInnermostRef().GetType().FullName);
    }

    private delegate bool AreRangeValuesEqual<T>(T x, T y);

    /// <summary>
    /// Returns the value at a position and the range over which it holds; this signature matches
    /// the layout's per-attribute getters passed in above.
    /// </summary>
    private delegate T GetRangeValue<T>(int position, out TextRange textRange);

    private delegate void WriteRangeValue<T>(JsonWriter writer, T value);
}
