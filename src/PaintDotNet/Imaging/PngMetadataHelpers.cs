/*
 * Reads and writes PNG text chunks and carries them through a JSON custom property.
 * EnumerateTextChunks collects keyword and text pairs from a decoded frame's tEXt and iTXt
 * metadata. ConvertTextChunksToCustomPropertyItem packs such pairs into one JSON property, and
 * EnumerateTextChunksFromCustomPropertyItem(s) unpacks them again. On the write side,
 * TryAddTextChunk first tries a tEXt chunk, whose keyword and text must pass the Latin-1 checks,
 * and falls back to an iTXt chunk.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PaintDotNet.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using PaintDotNet;
using PaintDotNet.Collections;

namespace PaintDotNet.Imaging
{
    internal static class PngMetadataHelpers
    {
        /// <summary>
        /// Name of the custom property that holds the JSON array; reading compares it ignoring
        /// case.
        /// </summary>
        private const string pngTextCustomPropertyName = "PNG:text";

        public static bool IsLatin1Text(ReadOnlySpan<char> text)
        {
            if (text.Length == 0)
            {
                return true;
            }

            foreach (var c in text)
            {
                switch (c)
                {
                    // null isn't allowed since it's used as a terminator
                    case '\0':
                        return false;
                    // newlines are allowed
                    case '\n':
                        break;
                    // Only allow 0x20-0x7e and 0xa1-0xff
                    default:
                        // Example: 'é' (233) and '~' (126) pass, while tab (9), 160 and '€' (8364)
                        // return false.
                        if (c < 32 || (c > 126 && c < 161) || c > 255)
                        {
                            return false;
                        }
                        break;
                }
            }

            return true;
        }

        /// <summary>
        /// Keyword rules for tEXt: non-empty, Latin-1 as above (so a newline is allowed), no space
        /// at either end and never two spaces in a row. Example: "Author" passes, while " Author"
        /// and "My  Title" fail.
        /// </summary>
        public static bool CanUseKeywordForChunk_tEXt(ReadOnlySpan<char> keyword)
        {
            if (keyword.Length == 0)
            {
                return false;
            }

            if (!IsLatin1Text(keyword))
            {
                return false;
            }

            // Leading/trailing whitespace aren't permitted
            if (keyword[0] == ' ' || keyword[keyword.Length - 1] == ' ')
            {
                return false;
            }

            // Multiple consecutive whitespaces aren't permitted
            for (int i = 1; i < keyword.Length; ++i)
            {
                if (keyword[i] == ' ' && keyword[i - 1] == ' ')
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Lazy iterator, so nothing is read until it is enumerated, and a frame without metadata
        /// yields nothing. tEXt pairs come first, then iTXt pairs; entries whose value isn't a
        /// string are skipped.
        /// </summary>
        public static IEnumerable<(string keyword, string text)> EnumerateTextChunks(IBitmapFrameDecode frame)
        {
            if (frame.Metadata is null)
            {
                yield break;
            }

            // tEXt metadata can come from the PNG decoder...
            foreach (var baseReader in frame.Metadata.FindReaders(reader => reader.ContainerFormat == ContainerFormats.Png))
            {
                foreach (var (key, value) in baseReader.GetEntries())
                {
                    // These come out with keys like "/{str=somekeyword}". We need only the keyword inside.
                    if (key.StartsWith("/{str=") && key.EndsWith("}"))
                    {
                        // Strips the six-char prefix "/{str=" and the closing brace:
                        // "/{str=Author}" has length 13, so Substring(6, 6) gives "Author".
                        var keyword = key.Substring(6, key.Length - 6 - 1);

                        if (VariantHelpers.TryGetAsString(value, out string text))
                        {
                            yield return (keyword, text);
                        }
                    }
                }
            }

            // ...and iTXt metadata from the PNG decoder...
            foreach (var baseReader in frame.Metadata.FindReaders(reader => reader.MetadataFormat == MetadataFormats.Chunk_iTXt))
            {
                // iTXt pairs need a string Keyword beginning with "/" and a string TextEntry. The
                // slash is dropped, so "/Title" becomes "Title".
                if (baseReader.TryGetMetadataByName("Keyword", out var keywordObj) &&
                    VariantHelpers.TryGetAsString(keywordObj, out string keyword) &&
                    keyword.StartsWith("/"))
                {
                    keyword = keyword.Substring(1);

                    if (baseReader.TryGetMetadataByName("TextEntry", out var textObj) &&
                        VariantHelpers.TryGetAsString(textObj, out string text))
                    {
                        yield return (keyword, text);
                    }
                }
            }
        }

        /// <summary>
        /// Returns false only when neither chunk type could be added. Text that is not Latin-1, or
        /// a keyword that breaks the tEXt rules, ends up in iTXt.
        /// </summary>
        public static bool TryAddTextChunk(IImagingComponentFactory factory, IBitmapFrameEncode frame, string keyword, object textObj)
        {
            // Try to write it as a tEXt chunk first, and if that doesn't work then write it as an iTXt chunk
            if (TryAddTextChunk_tEXt(factory, frame, keyword, textObj))
            {
                return true;
            }

            if (TryAddTextChunk_iTXt(factory, frame, keyword, textObj))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Each check returns false without touching the frame, so the caller can still fall back
        /// to iTXt. The text object must convert both to a char span, for the Latin-1 check, and to
        /// a char array, which is the value written.
        /// </summary>
        public static bool TryAddTextChunk_tEXt(IImagingComponentFactory factory, IBitmapFrameEncode frame, string keyword, object textObj)
        {
            if (!PngMetadataHelpers.CanUseKeywordForChunk_tEXt(keyword.AsSpan()))
            {
                return false;
            }

            if (!VariantHelpers.TryGetAsCharSpan(textObj, out var textSpan))
            {
                return false;
            }

            if (!IsLatin1Text(textSpan))
            {
                return false;
            }

            if (!VariantHelpers.TryAsOrToCharArray(textObj, out var textCharArray))
            {
                return false;
            }

            // Create a tEXt metadata chunk
            try
            {
                using var metadataWriter = OneShotDisposable.Create(factory.CreateMetadataWriter(MetadataFormats.Chunk_tEXt, VendorIDs.Microsoft));
                // The keyword goes in as the item name and the char array as its value.
                metadataWriter.Value.SetValue(name: null, variant: keyword, value: textCharArray);
                using var dispathcer = frame.AsObjectRef();
                dispathcer.Value.AddWriter(metadataWriter.Value);
                return true;
            }
            catch (Exception ex)
            {
                // Critical exceptions propagate. Any other failure while building or attaching the
                // chunk becomes false, which lets TryAddTextChunk move on to iTXt.
                if (ExceptionUtil.IsCriticalException(ex))
                {
                    throw;
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Accepts any keyword and any text that converts to a string, so it is the fallback with
        /// the fewest checks.
        /// </summary>
        public static bool TryAddTextChunk_iTXt(IImagingComponentFactory factory, IBitmapFrameEncode frame, string keyword, object textObj)
        {
            if (!VariantHelpers.TryAsOrToString(textObj, out var text))
            {
                return false;
            }

            // Create an iTXt metadata chunk
            try
            {
                using var metadataWriter = OneShotDisposable.Create(factory.CreateMetadataWriter(MetadataFormats.Chunk_iTXt, VendorIDs.Microsoft));
                // The keyword is stored under "Keyword" as a char array and the text under
                // "TextEntry" as a string, the same names EnumerateTextChunks reads back.
                metadataWriter.Value.SetValue(name: null, variant: "Keyword", value: keyword.ToCharArray());
                metadataWriter.Value.SetValue(name: null, variant: "TextEntry", value: text);
                using var dispathcer = frame.AsObjectRef();
                dispathcer.Value.AddWriter(metadataWriter.Value);
                return true;
            }
            catch (Exception ex)
            {
                if (ExceptionUtil.IsCriticalException(ex))
                {
                    throw;
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Writes the pairs as a JSON array of objects, for example
        /// [{"keyword":"Title","text":"Sunset"}]; an empty sequence gives "[]". The JSON writer is
        /// closed, and so flushed, before sw is read, so the array is complete.
        /// </summary>
        public static CustomPropertyItem ConvertTextChunksToCustomPropertyItem(IEnumerable<(string keyword, string text)> textChunks)
        {
            using (StringWriter sw = new StringWriter())
            {
                using (JsonTextWriter writer = new JsonTextWriter(sw))
                {
                    writer.WriteStartArray();
                    foreach (var (keyword, text) in textChunks)
                    {
                        writer.WriteStartObject();
                        writer.WriteProperty("keyword", keyword);
                        writer.WriteProperty("text", text);
                        writer.WriteEndObject();
                    }
                    writer.WriteEndArray();
                }
                var json = sw.ToString();
                return new CustomPropertyItem(pngTextCustomPropertyName, json);
            }
        }

        /// <summary>
        /// Flattens the pairs from every property in order; properties with another name contribute
        /// nothing.
        /// </summary>
        public static IEnumerable<(string keyword, string text)> EnumerateTextChunksFromCustomPropertyItems(IEnumerable<CustomPropertyItem> propertyItems)
            => propertyItems.SelectMany(pi => EnumerateTextChunksFromCustomPropertyItem(pi));

        /// <summary>
        /// Yields nothing for a property with another name, or for a value that fails to parse as a
        /// JSON array. Objects missing keyword or text, or holding null there, are skipped, so
        /// pairs written by ConvertTextChunksToCustomPropertyItem come back in their order.
        /// </summary>
        public static IEnumerable<(string keyword, string text)> EnumerateTextChunksFromCustomPropertyItem(CustomPropertyItem propertyItem)
        {
            if (!propertyItem.Name.Equals(pngTextCustomPropertyName, StringComparison.OrdinalIgnoreCase))
            {
                yield break;
            }

            JArray jsonArray;
            try
            {
                jsonArray = JArray.Parse(propertyItem.Value);
            }
            catch (JsonException)
            {
                yield break;
            }

            foreach (JObject jsonObject in jsonArray)
            {
                var keyword = (string)jsonObject["keyword"];
                var text = (string)jsonObject["text"];

                if (keyword is not null && text is not null)
                {
                    yield return (keyword, text);
                }
            }
        }
    }
}
