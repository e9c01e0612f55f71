/*
 * Abstract base for something that supplies imaging components: decoders, encoders and their info
 * objects, encoder property bags, and metadata readers, writers and query readers and writers.
 * EnumerateComponentInfos is the only member a derived class must implement. Every other member
 * defaults to reporting the component as absent, returning false with a null out value. A provider
 * therefore overrides only the kinds it actually supplies. As NotNullWhen(true) states, callers
 * must check the returned bool before using the out value.
 */
namespace PaintDotNet.Imaging;

internal abstract class ImagingComponentProvider
{
    /// <summary>
    /// componentTypes selects which kinds of component the provider lists.
    /// </summary>
    public abstract IEnumerable<IImagingComponentInfo> EnumerateComponentInfos(ImagingComponentType componentTypes);

    /// <summary>
    /// The default claims no components, so a provider that does not override this reports nothing
    /// as present.
    /// </summary>
    public virtual bool ContainsComponent(in ImagingComponentID componentID)
    {
        return false;
    }

    public virtual bool TryCreateComponentInfo(
        in ImagingComponentID componentID,
        [NotNullWhen(true)] out IImagingComponentInfo? componentInfo)
    {
        componentInfo = null;
        return false;
    }

    /// <summary>
    /// This overload takes the stream to decode, metadata options and an optional container format.
    /// The next overload takes only a container format and no stream.
    /// </summary>
    public virtual bool TryCreateDecoder(
        IImagingFactory factory,
        Stream stream,
        BitmapDecodeOptions metadataOptions,
        in ContainerFormat? containerFormat,
        [NotNullWhen(true)] out IBitmapDecoder? decoder)
    {
        decoder = null;
        return false;
    }

    public virtual bool TryCreateDecoder(
        IImagingFactory factory,
        in ContainerFormat containerFormat,
        [NotNullWhen(true)] out IBitmapDecoder? decoder)
    {
        decoder = null;
        return false;
    }

    public virtual bool TryCreateDecoderInfo(
        in ContainerFormat containerFormat,
        [NotNullWhen(true)] out IBitmapDecoderInfo? decoderInfo)
    {
        decoderInfo = null;
        return false;
    }

    /// <summary>
    /// Encoder creation likewise comes in a stream-bound overload and one without a stream.
    /// </summary>
    public virtual bool TryCreateEncoder(
        IImagingFactory factory,
        Stream stream,
        in ContainerFormat containerFormat,
        [NotNullWhen(true)] out IBitmapEncoder? encoder)
    {
        encoder = null;
        return false;
    }

    public virtual bool TryCreateEncoder(
        IImagingFactory factory,
        in ContainerFormat containerFormat,
        [NotNullWhen(true)] out IBitmapEncoder? encoder)
    {
        encoder = null;
        return false;
    }

    public virtual bool TryCreateEncoderInfo(
        in ContainerFormat containerFormat,
        [NotNullWhen(true)] out IBitmapEncoderInfo? encoderInfo)
    {
        encoderInfo = null;
        return false;
    }

    /// <summary>
    /// Builds a property bag from name and value pairs for encoder options. Values may be null.
    /// </summary>
    public virtual bool TryCreateEncoderPropertyBag(
        IEnumerable<KeyValuePair<string, object?>> properties,
        [NotNullWhen(true)] out IPropertyBag2? propertyBag)
    {
        propertyBag = null;
        return false;
    }

    public virtual bool TryCreateMetadataReader(
        Stream stream,
        in MetadataFormat metadataFormat,
        in VendorID? vendor,
        [NotNullWhen(true)] out IMetadataReader? reader)
    {
        reader = null;
        return false;
    }

    public virtual bool TryCreateMetadataWriter(
        in MetadataFormat metadataFormat,
        [NotNullWhen(true)] out IMetadataWriter? writer)
    {
        writer = null;
        return false;
    }

    /// <summary>
    /// This and the reader-based query writer overload create a writer from an existing reader. The
    /// block-based pair below converts between block and query objects.
    /// </summary>
    public virtual bool TryCreateMetadataWriterFromReader(
        IMetadataReader reader,
        [NotNullWhen(true)] out IMetadataWriter? writer)
    {
        writer = null;
        return false;
    }

    public virtual bool TryCreateQueryWriter(
        in MetadataFormat metadataFormat,
        [NotNullWhen(true)] out IMetadataQueryWriter? queryWriter)
    {
        queryWriter = null;
        return false;
    }

    public virtual bool TryCreateQueryWriterFromReader(
        IMetadataQueryReader queryReader,
        [NotNullWhen(true)] out IMetadataQueryWriter? queryWriter)
    {
        queryWriter = null;
        return false;
    }

    public virtual bool TryCreateQueryReaderFromBlockReader(
        IMetadataBlockReader blockReader,
        [NotNullWhen(true)] out IMetadataQueryReader? queryReader)
    {
        queryReader = null;
        return false;
    }

    public virtual bool TryCreateQueryWriterFromBlockWriter(
        IMetadataBlockWriter blockWriter,
        [NotNullWhen(true)] out IMetadataQueryWriter? queryWriter)
    {
        queryWriter = null;
        return false;
    }
}
