using System;

namespace PaintDotNet.AppModel;

[Flags]
internal enum SessionFileCompression
{
    /// <summary>
    /// This sets the default compression level to use when not otherwise specified.
    /// </summary>
    Default = 0,

    /// <summary>
    /// No compression.
    /// </summary>
    None = 1,

    /// <summary>
    /// Compare with ==: GZipFastest (3) also carries None's bit 1.
    /// </summary>
    LZ4 = 2,

    GZipFastest = 3,

    GZipOptimal = 4,
}
