/*
 * Looks up localized AVIF file type strings. Each known AvifFileTypeStringNames value maps to its
 * own member name, which gets the prefix "AvifFileType." and is read from PdnResources. The
 * obsolete interface's method casts its enum to the current one and reuses the same lookup.
 */
using System;
using PaintDotNet;
using PaintDotNet.FileTypes.Avif;
using PaintDotNet.Resources;

namespace PaintDotNet.FileTypes;

internal sealed class AvifFileTypeStrings : PaintDotNet.FileTypes.Avif.IAvifFileTypeStrings, PaintDotNet.Avif.IAvifFileTypeStrings
{
    public string? TryGetString(AvifFileTypeStringNames name)
    {
        // The switch acts as an allow-list, so an unlisted value, such as an undefined number cast
        // to the enum, gives null instead of a resource key.
        string? resourceName = name switch
        {
            AvifFileTypeStringNames.Saving => nameof(AvifFileTypeStringNames.Saving),
            AvifFileTypeStringNames.SavingProgress => nameof(AvifFileTypeStringNames.SavingProgress),
            AvifFileTypeStringNames.Options => nameof(AvifFileTypeStringNames.Options),
            AvifFileTypeStringNames.SpeedPreset => nameof(AvifFileTypeStringNames.SpeedPreset),
            AvifFileTypeStringNames.SpeedPreset_SpeedOverCompression => nameof(AvifFileTypeStringNames.SpeedPreset_SpeedOverCompression),
            AvifFileTypeStringNames.SpeedPreset_Fastest => nameof(AvifFileTypeStringNames.SpeedPreset_Fastest),
            AvifFileTypeStringNames.SpeedPreset_Fast => nameof(AvifFileTypeStringNames.SpeedPreset_Fast),
            AvifFileTypeStringNames.SpeedPreset_Medium => nameof(AvifFileTypeStringNames.SpeedPreset_Medium),
            AvifFileTypeStringNames.SpeedPreset_Slow => nameof(AvifFileTypeStringNames.SpeedPreset_Slow),
            AvifFileTypeStringNames.SpeedPreset_Slowest => nameof(AvifFileTypeStringNames.SpeedPreset_Slowest),
            AvifFileTypeStringNames.SpeedPreset_CompressionOverSpeed => nameof(AvifFileTypeStringNames.SpeedPreset_CompressionOverSpeed),
            AvifFileTypeStringNames.HighBitDepth => nameof(AvifFileTypeStringNames.HighBitDepth),
            AvifFileTypeStringNames.RememberLastUsedAVIFOptions => nameof(AvifFileTypeStringNames.RememberLastUsedAVIFOptions),
            _ => null,
        };

        if (resourceName is null)
        {
            return null;
        }

        // Example: HighBitDepth reads "AvifFileType.HighBitDepth". ReturnNull asks for null when
        // that key is missing.
        return PdnResources.GetString($"AvifFileType.{resourceName}", KeyNotFoundResult.ReturnNull);
    }

    [Obsolete]
    string? PaintDotNet.Avif.IAvifFileTypeStrings.TryGetString(PaintDotNet.Avif.AvifFileTypeStringNames name)
    {
        // The cast keeps the numeric value, so matching names must share numbers in both enums. A
        // number with no listed counterpart yields null.
        return this.TryGetString((AvifFileTypeStringNames)name);
    }
}
