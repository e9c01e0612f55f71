/*
 * Native view of a container's metadata blocks: Count readers, fetched by index, with failures
 * returned as InteropErrorInfo instead of thrown.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;

namespace PaintDotNet.Imaging;

[NativeInterfaceID("feaa2a8d-b3f3-43e4-b25c-d1de990a1ae1")]
[PreferDerivedInterface(typeof(IMetadataBlockWriter))]
public interface IMetadataBlockReader
    : IObjectRef
{
    ContainerFormat ContainerFormat { get; }
    int Count { get; }
    
    InteropErrorInfo TryGetReaderByIndex(int index, out IMetadataReader reader);
}
