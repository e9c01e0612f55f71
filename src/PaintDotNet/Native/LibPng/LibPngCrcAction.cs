namespace PaintDotNet.Native.LibPng;

/// <summary>
/// What libpng does on a CRC mismatch (png_set_crc_action's PNG_CRC_* values).
/// </summary>
internal enum LibPngCrcAction
{
    Default = 0,
    ErrorQuit = 1,
    WarnDiscard = 2,
    WarnUse = 3,
    QuietUse = 4,
    NoChange = 5
}
