/*
 * Copies a classic Metadata object's user values into a layer's custom metadata within one
 * transaction.
 */
using PaintDotNet.ComponentModel;

namespace PaintDotNet.FileTypes;

internal static class FileTypeLayerMetadataExtensions
{
    public static void ReplaceFrom(
        this IFileTypeLayerMetadata destination,
        PaintDotNet.Metadata source)
    {
        using var transaction = destination.Custom.CreateTransaction();
        // Clearing first means keys that exist only in the destination are removed, not kept.
        transaction.Clear();
        var kvps = source.GetUserValues();
        transaction.SetItems(kvps);
    }
}
