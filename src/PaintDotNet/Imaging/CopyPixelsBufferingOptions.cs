/*
 * Flags for copying pixels; the two options, 1 and 2, can be combined into 3.
 */
using System;

namespace PaintDotNet.Imaging
{
    [Flags]
    internal enum CopyPixelsBufferingOptions
    {
        Default = 0,
        LeftToRightProcessing = 1,
        ReadOnlySource = 2,
    }
}
