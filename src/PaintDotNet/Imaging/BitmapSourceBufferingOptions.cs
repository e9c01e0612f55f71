/*
 * Flags enum whose only option besides None is in-place conversion, value 1.
 */
using System;

namespace PaintDotNet.Imaging
{
    [Flags]
    internal enum BitmapSourceBufferingOptions
    {
        None = 0,
        InPlaceConversion = 1,
    }
}
