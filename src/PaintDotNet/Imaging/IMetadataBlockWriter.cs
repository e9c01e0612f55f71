using PaintDotNet.Interop;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Imaging;

/// <summary>
/// Defines the interface for writing metadata from a file.
/// </summary>
[NativeInterface<IWICMetadataBlockWriter>]
[CustomImplementationAllowed]
public unsafe interface IMetadataBlockWriter
    : IMetadataBlockReader
{
    void AddWriter(IMetadataWriter writer);

    IMetadataWriter GetWriterByIndex(int index);

    /// <summary>
    /// Copies every block of another reader, such as a decoded frame, so the blocks can be edited
    /// and written out.
    /// </summary>
    void InitializeFromBlockReader(IMetadataBlockReader blockReader);

    void RemoveWriterByIndex(int index);

    void SetWriterByIndex(int index, IMetadataWriter writer);
}
