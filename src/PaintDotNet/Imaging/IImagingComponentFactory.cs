/*
 * Extends the imaging factory with metadata-level construction. Readers come from a stream given
 * either a metadata format or a container format. Writers are built empty or seeded from a reader.
 * Block readers and writers can be bridged to query readers and writers. An optional vendor ID and
 * MetadataCreationOptions steer handler choice and persistence.
 */
using System.Collections.Generic;
using System.IO;
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using TerraFX.Interop.Windows;
using IPropertyBag2 = PaintDotNet.ComponentModel.IPropertyBag2;

namespace PaintDotNet.Imaging;

[NativeInterface<IWICComponentFactory>]
public unsafe interface IImagingComponentFactory
    : IImagingFactory
{
    /// <summary>
    /// Each pair is a property name and its value; the value type allows null.
    /// </summary>
    IPropertyBag2 CreateEncoderPropertyBag(IEnumerable<KeyValuePair<string, object?>> properties);

    IMetadataReader CreateMetadataReader(
        Stream stream,
        in MetadataFormat metadataFormat,
        in VendorID? vendor = null,
        MetadataCreationOptions options = MetadataCreationOptions.Default);

    /// <summary>
    /// Differs from CreateMetadataReader in taking the format of the enclosing container rather
    /// than the metadata block itself.
    /// </summary>
    IMetadataReader CreateMetadataReaderFromContainer(
        Stream stream,
        in ContainerFormat containerFormat,
        in VendorID? vendor = null,
        MetadataCreationOptions options = MetadataCreationOptions.Default);

    IMetadataWriter CreateMetadataWriter(
        in MetadataFormat metadataFormat,
        in VendorID? vendor = null,
        MetadataCreationOptions options = MetadataCreationOptions.Default);

    /// <summary>
    /// Builds a writer that starts from the contents of an existing reader.
    /// </summary>
    IMetadataWriter CreateMetadataWriterFromReader(
        IMetadataReader reader,
        in VendorID? vendor = null);

    /// <summary>
    /// Bridges block-level access to name-based queries; CreateQueryWriterFromBlockWriter does the
    /// same for writing.
    /// </summary>
    IMetadataQueryReader CreateQueryReaderFromBlockReader(IMetadataBlockReader blockReader);

    IMetadataQueryWriter CreateQueryWriterFromBlockWriter(IMetadataBlockWriter blockWriter);
}
