using System;

namespace PaintDotNet.Imaging;

/// <summary>
/// Defines flags that indicate options used when persisting <see cref="IMetadataReader"/> and associated types.
/// </summary>
[Flags]
public enum MetadataPersistOptions
{
    Default = 0,
    /// <summary>
    /// This is zero, like Default, so HasFlag(LittleEndian) is always true. Test BigEndian instead.
    /// </summary>
    LittleEndian = 0,
    BigEndian = 0x1,
    StrictFormat = 0x2,
    NoCacheStream = 0x4,
    PreferUtf8 = 0x8,
}
