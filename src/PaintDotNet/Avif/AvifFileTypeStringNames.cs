using System;
using System.ComponentModel;

namespace PaintDotNet.Avif;

/// <summary>
/// The older name of the add-in's string names (PaintDotNet.FileTypes.Avif.AvifFileTypeStringNames, then the names
/// only the older add-in asks for), kept for
/// add-ins built against it: the same names with the same values, so the program casts one to the
/// other.
/// </summary>
[Obsolete]
[EditorBrowsable(EditorBrowsableState.Never)]
public enum AvifFileTypeStringNames : long
{
    Saving = 1,
    SavingProgress,
    Options,
    SpeedPreset,
    SpeedPreset_SpeedOverCompression,
    SpeedPreset_Fastest,
    SpeedPreset_Fast,
    SpeedPreset_Medium,
    SpeedPreset_Slow,
    SpeedPreset_Slowest,
    SpeedPreset_CompressionOverSpeed,
    HighBitDepth,
    RememberLastUsedAVIFOptions,

    // Names that only the older add-in asks for.
    RuntimeInitializationError,
    MemoryError,
    MalformedOrUnsupported,
    NoTrackError,
    UnknownTrackError,
    SaveFailureError,
    UnknownError,
    Lossless,
    Lossy,
    SaveSourceImage,
    SaveAs,
    BitDepth,
    HardwareDecode,
    AnimationFullFrame,
    AnimationBitDepthIgnoredError
}
