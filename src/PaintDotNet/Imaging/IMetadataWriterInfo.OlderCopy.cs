/*
 * Metadata writer handler description that creates writers and supplies per-container headers.
 */
using PaintDotNet.Interop;

namespace PaintDotNet.Imaging;

[NativeInterfaceID("b22e3fba-3925-4323-b5c1-9ebfc430f236")]
public interface IMetadataWriterInfo : IMetadataHandlerInfo
{
    IMetadataWriter CreateInstance();
    MetadataHeader GetHeader(ContainerFormat containerFormat);
}
