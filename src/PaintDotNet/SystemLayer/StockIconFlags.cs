/*
 * Stock icon request flags; LargeIcon is zero, so it applies whenever SmallIcon is not set.
 */
using System;

namespace PaintDotNet.SystemLayer
{
    [Flags]
    internal enum StockIconFlags
        : int
    {
        None = 0,

        SmallIcon = 0x00000001, // SHGSI_SMALLICON
        ShellIconSize = 0x00000004, // SHGSI_SHELLICONSIZE
        LargeIcon = 0x00000000, // SHGSI_LARGEICON
        LinkOverlay = 0x00008000, // SHGSI_LINKOVERLAY
    }
}
