/*
 * Maps five EXIF property paths to PNG text chunk keywords both ways, with both dictionaries built
 * once from a single table. Lookups by path use the path type's own equality, while lookups by
 * keyword ignore case.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace PaintDotNet.Imaging.Png;

internal static class PngExifMetadataMapping
{
    private static readonly IReadOnlyList<(ExifPropertyPath exifPropPath, string pngText)> table =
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
    /// ToDictionary throws on duplicate keys, so two keywords that match ignoring case would make
    /// type initialization fail.
    /// </summary>
    private static readonly IReadOnlyDictionary<string, ExifPropertyPath> pngTextKeywordToExifPropertyPathMap =
        table.Select(e => (pngText: e.pngText, exifProp: e.exifPropPath))
        .ToDictionary(StringComparer.OrdinalIgnoreCase);

    public static bool TryGetPngTextChunkKeywordName(ExifPropertyPath propertyPath, [NotNullWhen(true)] out string? pngTextKeyword)
        => exifPropertyPathToPngTextKeywordMap.TryGetValue(propertyPath, out pngTextKeyword);

    public static bool TryGetExifPropertyPath(string pngTextKeyword, [MaybeNullWhen(false)] out ExifPropertyPath exifPropertyPath)
        => pngTextKeywordToExifPropertyPathMap.TryGetValue(pngTextKeyword, out exifPropertyPath);
}
