/*
 * File association options as bit flags; HasThumbnails is the only nonzero bit, so a value is
 * either None or HasThumbnails.
 */
using System;

namespace PaintDotNet.SetupActions;

[Flags]
internal enum FileAssociationOptions
{
    None = 0,
    HasThumbnails = 1
}
