using System;

namespace PaintDotNet.Native.LibPng;

/// <summary>
/// The row filters that libpng may choose from (png_set_filter's PNG_FILTER_* flags). A single
/// flag fixes the filter of every row; All lets the writer choose per row (adaptive filtering).
/// </summary>
[Flags]
internal enum LibPngFilter
{
    None = 0x08,
    Sub = 0x10,
    Up = 0x20,
    Average = 0x40,
    Paeth = 0x80,
    All = None | Sub | Up | Average | Paeth,
    Adaptive = All
}
