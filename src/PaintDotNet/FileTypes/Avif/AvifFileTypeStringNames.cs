using System.ComponentModel;

namespace PaintDotNet.FileTypes.Avif
{
    /// <summary>
    /// The names of the strings that the AvifFileType add-in asks the program for.
    /// </summary>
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
        RememberLastUsedAVIFOptions
    }
}
