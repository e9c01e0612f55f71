/*
 * Builds a new classic FileTypeOptions from the modern options interface. It copies the load and
 * save extensions and maps saving-layers support and cancellation-exception support onto the
 * classic flags.
 */
using System.Diagnostics.CodeAnalysis;
using PaintDotNet.AppModel;
using PaintDotNet.ComponentModel;
using PaintDotNet.FileTypes;

namespace PaintDotNet.FileTypes;

internal static partial class FileTypeInfoOptionsCommon1Extensions
{
    internal static PaintDotNet.FileTypeOptions ToClassicFileTypeOptions(this IFileTypeInfoOptionsCommon1 instance)
    {
        return new()
        {
            LoadExtensions = instance.LoadExtensions,
            SaveExtensions = instance.SaveExtensions,
            SupportsLayers = instance.SupportsSavingLayers,
            SupportsCancellation = instance.SupportsCancellationExceptions,
        };
    }
}
