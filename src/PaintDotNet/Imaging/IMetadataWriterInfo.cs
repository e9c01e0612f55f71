/*
 * Describes a registered metadata writer component and supplies the header it writes for a
 * container.
 */
using PaintDotNet.Interop;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Imaging;

[NativeInterface<IWICMetadataWriterInfo>]
[CustomImplementationAllowed]
public interface IMetadataWriterInfo
    : IMetadataHandlerInfo
{
    IMetadataWriter CreateInstance();

    MetadataHeader GetHeader(in ContainerFormat containerFormat);
}
