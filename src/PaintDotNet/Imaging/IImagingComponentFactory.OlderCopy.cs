/*
 * Extends the imaging factory to create encoder property bags, metadata readers and writers, and
 * query-style views over block readers and writers. Reader and writer creation takes an optional
 * vendor and creation options that default to MetadataCreationOptions.Default.
 */
using System.IO;
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;

namespace PaintDotNet.Imaging;

[NativeInterfaceID("412d0c3a-9650-44fa-af5b-dd2a06c8e8fb")]
public interface IImagingComponentFactory
    : IImagingFactory
{
    IPropertyBag2 CreateEncoderPropertyBag();
    /// <summary>
    /// Reads a single known metadata format from the stream, while the container variant below
    /// selects a handler by container format.
    /// </summary>
    IMetadataReader CreateMetadataReader(
        Stream stream, 
        MetadataFormat metadataFormat,
        Vendor? vendor = null,
        MetadataCreationOptions options = MetadataCreationOptions.Default);

    IMetadataReader CreateMetadataReaderFromContainer(
        Stream stream,
        ContainerFormat containerFormat,
        Vendor? vendor = null,
        MetadataCreationOptions options = MetadataCreationOptions.Default);

    IMetadataWriter CreateMetadataWriter(
        MetadataFormat metadataFormat,
        Vendor? vendor = null,
        MetadataCreationOptions options = MetadataCreationOptions.Default);

    /// <summary>
    /// Creates a writer from an existing reader, so entries can be edited starting from what was
    /// read.
    /// </summary>
    IMetadataWriter CreateMetadataWriterFromReader(
        IMetadataReader reader,
        Vendor? vendor = null);

    IMetadataQueryReader CreateQueryReaderFromBlockReader(IMetadataBlockReader blockReader);
    IMetadataQueryWriter CreateQueryWriterFromBlockWriter(IMetadataBlockWriter blockWriter);
}
