using System.Collections.Generic;
using PaintDotNet.Interop;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Imaging;

/// <summary>
/// Defines the interface for a metadata handler object.
/// </summary>
[NativeInterface<IWICMetadataHandlerInfo>]
[CustomImplementationAllowed]
public unsafe interface IMetadataHandlerInfo
    : IImagingComponentInfo
{
    /// <summary>
    /// Gets a value indicating whether the metadata handler requires a fixed size area
    /// in order to persist.
    /// </summary>
    bool RequiresFixedSize { get; }

    /// <summary>
    /// Gets a value indicating whether the metadata handler requires the entire stream to
    /// be cached in memory before the metadata can successfully be loaded.
    /// </summary>
    /// <remarks>
    /// This value should be checked before selecting a metadata loading option.
    /// </remarks>
    bool RequiresFullStream { get; }

    /// <summary>
    /// Gets a value indicating whether the metadata hanlder persists padding.
    /// </summary>
    bool SupportsPadding { get; }

    /// <summary>
    /// Gets a list of container formats that are supported by the metadata handler.
    /// </summary>
    IReadOnlyList<ContainerFormat> ContainerFormats { get; }

    /// <summary>
    /// The manufacturer of the device this handler is registered for.
    /// </summary>
    string DeviceManufacturer { get; }

    /// <summary>
    /// The single metadata format this handler reads or writes. Compare it with a reader's
    /// MetadataFormat to match a handler to a block.
    /// </summary>
    MetadataFormat MetadataFormat { get; }
}
