/*
 * Maps five EXIF text properties to PNG text-chunk keywords in both directions from one table, so
 * the encoder and decoder use the same pairs.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using PaintDotNet.Imaging;

namespace PaintDotNet.Data
{
    internal static class PngExifMetadataMapping
    {
        public static bool TryGetPngTextChunkKeywordName(ExifPropertyPath propertyPath, [NotNullWhen(true)] out string? pngTextKeyword)
        {
            return exifPropertyPathToPngTextKeywordMap.TryGetValue(propertyPath, out pngTextKeyword);
        }

        public static bool TryGetExifPropertyKey(string pngTextKeyword, [MaybeNullWhen(false)] out ExifPropertyPath exifPropertyPath)
        {
            return pngTextKeywordToExifPropertyPathMap.TryGetValue(pngTextKeyword, out exifPropertyPath);
        }

        /// <summary>
        /// Each path and each keyword must appear only once, with keywords compared ignoring case,
        /// or building the dictionaries below throws when the class is first used.
        /// </summary>
        private static readonly IReadOnlyList<(ExifPropertyPath path, string pngTextKeyword)> table =
        [
            (ExifPropertyKeys.Image.ImageDescription.Path, "Title"),
            (ExifPropertyKeys.Image.Artist.Path, "Author"),
            (ExifPropertyKeys.Image.Copyright.Path, "Copyright"),
            (ExifPropertyKeys.Image.Software.Path, "Software"),
            (ExifPropertyKeys.Photo.UserComment.Path, "Comment"),
        ];

        private static readonly IReadOnlyDictionary<ExifPropertyPath, string> exifPropertyPathToPngTextKeywordMap =
            table.ToDictionary();

        /// <summary>
        /// Keyword lookup ignores case, so a chunk named "title" or "TITLE" still maps to
        /// ImageDescription.
        /// </summary>
        private static readonly IReadOnlyDictionary<string, ExifPropertyPath> pngTextKeywordToExifPropertyPathMap =
            table.Select(e => (e.pngTextKeyword, e.path)).ToDictionary(StringComparer.OrdinalIgnoreCase);
    }
}
