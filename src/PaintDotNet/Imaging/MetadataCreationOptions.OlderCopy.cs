/*
 * Flag options for creating metadata handlers. AllowUnknown and LittleEndian equal Default, zero,
 * so they mean the absence of bits rather than testable bits.
 */
using System;

namespace PaintDotNet.Imaging;

[Flags]
public enum MetadataCreationOptions
{
    Default = 0,
    AllowUnknown = Default,
    FailUnknown = 0x10000,
    LittleEndian = Default,
    BigEndian = 1,
    StrictFormat = 2,
    NoCacheStream = 4,
    PreferUtf8 = 8
}
