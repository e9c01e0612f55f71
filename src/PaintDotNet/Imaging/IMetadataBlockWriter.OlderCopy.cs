/*
 * Writable form of a block reader, whose writers can be added, replaced or removed by index.
 * InitializeFromBlockReader seeds its blocks from an existing reader.
 */
using PaintDotNet.Interop;

namespace PaintDotNet.Imaging;

[NativeInterfaceID("08fb9676-b444-41e8-8dbe-6a53a542bff1")]
public interface IMetadataBlockWriter
    : IMetadataBlockReader
{
    void AddWriter(IMetadataWriter writer);
    InteropErrorInfo TryGetWriterByIndex(int index, out IMetadataWriter? writer);
    void InitializeFromBlockReader(IMetadataBlockReader blockReader);
    void RemoveWriterByIndex(int index);
    void SetWriterByIndex(int index, IMetadataWriter writer);
}
