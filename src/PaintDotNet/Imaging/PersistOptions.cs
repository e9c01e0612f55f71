/*
 * Persistence flags; LittleEndian and None both equal Default, zero.
 */
using System;

namespace PaintDotNet.Imaging;

[Flags]
public enum PersistOptions
{
    Default,
    LittleEndian = Default,
    None = Default,
    BigEndian = 1,
    StrictFormat = 2,
    NoCacheStream = 4,
    PreferUtf8 = 8
}
