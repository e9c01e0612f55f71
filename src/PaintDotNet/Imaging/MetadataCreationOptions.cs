using System;

namespace PaintDotNet.Imaging;

/// <summary>
/// Defines flags that specify options used when creating an <see cref="IMetadataReader"/>.
/// </summary>
[Flags]
public enum MetadataCreationOptions
{
    /// <summary>
    /// Default creation options, equivalent to using <see cref="AllowUnknown"/> in conjunction with <see cref="PersistLittleEndian"/>.
    /// </summary>
    Default = 0,

    None = Default,

    /// <summary>
    /// Allows the creation of the <see cref="IMetadataReader"/> even if the metadata format is not recognized. Unknown
    /// metadata is treated as a binary large object and presented to the caller as <see cref="byte"/>
    /// values.
    /// </summary>
    /// <remarks>
    /// If this flag is not specified, the caller must specify a metadata format that is recognized.
    /// </remarks>
    AllowUnknown = 0,

    /// <summary>
    /// Properties are persisted in little endian byte ordering.
    /// </summary>
    PersistLittleEndian = 0,

    /// <summary>
    /// All 16- or 32-bit values in the metadata element are persisted in big endian order.
    /// </summary>
    PersistBigEndian = 1,

    /// <summary>
    /// Metadata is persisted in a more standardized form. This is available for future use by
    /// the caller.
    /// </summary>
    /// <remarks>
    /// Use of this flag indicates that the metadata format must be recognized.
    /// </remarks>
    PersistStrictFormat = 2,

    /// <summary>
    /// Any data loaded with this flag will strictly load when accessed.
    /// </summary>
    /// <remarks>
    /// By default WIC caches the entire stream on initial load.
    /// </remarks>
    PersistNoCacheStream = 4,

    /// <summary>
    /// Strings are written as UTF-8.
    /// </summary>
    PersistPreferUtf8 = 8,

    /// <summary>
    /// The default behavior of WIC is to return the default metadata query reader.
    /// </summary>
    /// <remarks>
    /// Use of this flag forces WIC to fail with <see cref="WinError.WINCODEC_ERR_UNSUPPORTEDOPERATION"/>
    /// when the set of data stored in a region is unknown.
    /// </remarks>
    FailUnknown = 0x10000,
}
