/*
 * Capabilities shared by metadata reader and writer handler descriptions: size, stream and padding
 * requirements, supported containers, and the handled metadata format.
 */
using System.Collections.Generic;
using PaintDotNet.Interop;

namespace PaintDotNet.Imaging;

[NativeInterfaceID("aba958bf-c672-44d1-8d61-ce6df2e682c2")]
public interface IMetadataHandlerInfo
    : IImagingComponentInfo
{
    bool RequiresFixedSize { get; }
    bool RequiresFullStream { get; }
    bool SupportsPadding { get; }
    IReadOnlyList<ContainerFormat> ContainerFormats { get; }
    MetadataFormat MetadataFormat { get; }
}
