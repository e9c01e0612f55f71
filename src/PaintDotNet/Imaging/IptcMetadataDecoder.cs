/*
 * Gives format-specific IPTC decoders a shared base. It holds counted references to the source
 * bitmap decoder and to the imaging factory, and releases both on dispose. It also supplies two
 * static helpers that subclasses chain inside GetIptcPropertyItems. One walks an IRB reader down
 * to its IPTC reader. The other converts that reader's raw values into IptcPropertyItem instances.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;

namespace PaintDotNet.Imaging;

internal abstract class IptcMetadataDecoder
    : Disposable,
      IIptcMetadataDecoder
{
    IBitmapDecoder decoder;
    IImagingComponentFactory factory;

    public abstract IEnumerable<IptcPropertyItem> GetIptcPropertyItems();

    protected IptcMetadataDecoder(IBitmapDecoder source)
    {
        // A new reference is taken so that this object owns its own share of the decoder, and
        // Dispose can free it without touching the caller's copy.
        this.decoder = Validate.IsNotNull(source, nameof(source)).CreateRef();
        this.factory = ImagingFactory.Instance.CreateRef<IImagingComponentFactory>();
    }

    protected override void Dispose(bool disposing)
    {
        DisposableUtil.Free(ref this.decoder, disposing);
        DisposableUtil.Free(ref this.factory, disposing);

        base.Dispose(disposing);
    }

    protected IBitmapDecoder Decoder => this.decoder;

    protected IImagingComponentFactory Factory => this.factory;

    protected static IEnumerable<IptcPropertyItem> EnumerateIptcMetadataReaderItems(IMetadataReader reader)
    {
        // This is a lazy iterator, so the reader must stay alive until enumeration finishes.
        foreach (IptcPropertyKey key in reader.EnumerateValueKeys())
        {
            object value = reader.GetValue(key);

            IptcValue? iptcValue;
            // Only three raw value types are mapped: byte[], char[] and string[]. For example, a
            // char[] of 'a','b' becomes the IptcStringValue "ab". Any other type leaves iptcValue
            // null, and the key is skipped without error.
            if (value is byte[] byteArray)
            {
                iptcValue = new IptcByteArrayValue(byteArray);
            }
            else if (value is char[] charArray)
            {
                string str = new string(charArray);

                iptcValue = new IptcStringValue(str);
            }
            else if (value is string[] stringArray)
            {
                iptcValue = new IptcStringArrayValue(stringArray);
            }
            else
            {
                iptcValue = null;
            }

            if (iptcValue is not null)
            {
                IptcPropertyItem item = new(key, iptcValue);
                yield return item;
            }
        }
    }

    /// <summary>
    /// Looks for the first child reader named "/8bimiptc" and, inside it, the first reader named
    /// "/iptc". A null IRB reader, or a missing level, yields null. The intermediate reader is
    /// disposed here, while the returned IPTC reader belongs to the caller.
    /// </summary>
    protected static IMetadataReader? TryGetIptcReaderFromIrb(IMetadataReader? irbReader)
    {
        IMetadataReader? iptcReader = null;

        if (irbReader is not null)
        {
            using (IMetadataReader? irb8bimMetadata = irbReader.FindReaders(m => m.Name == "/8bimiptc").FirstOrDefault())
            {
                if (irb8bimMetadata is not null)
                {
                    iptcReader = irb8bimMetadata.FindReaders(m => m.Name == "/iptc").FirstOrDefault();
                }
            }
        }

        return iptcReader;
    }
}
