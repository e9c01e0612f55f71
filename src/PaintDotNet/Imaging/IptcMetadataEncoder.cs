/*
 * Gives format-specific IPTC encoders a shared base. It holds counted references to the bitmap
 * encoder, its first frame encoder and the imaging factory, and frees all three on dispose.
 * Subclasses implement CommitIptcPropertyItems and can call WriteIptcPropertyItems, which builds a
 * standalone IPTC metadata writer, fills it with the items and attaches it to a destination writer
 * under a caller-chosen id.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;

namespace PaintDotNet.Imaging;

internal abstract class IptcMetadataEncoder
    : Disposable,
      IIptcMetadataEncoder
{
    IImagingComponentFactory factory;
    IBitmapEncoder target;
    IBitmapFrameEncode frame0;

    public abstract void CommitIptcPropertyItems(IReadOnlyList<IptcPropertyItem> iptcPropertyItems);

    public IptcMetadataEncoder(IBitmapEncoder target, IBitmapFrameEncode frame0)
    {
        // Both arguments are checked before any reference is taken, so a null argument throws
        // without acquiring anything.
        Validate.Begin().IsNotNull(target, nameof(target)).IsNotNull(frame0, nameof(frame0)).Check();

        this.factory = ImagingFactory.Instance.CreateRef<IImagingComponentFactory>();
        this.target = target.CreateRef();
        this.frame0 = frame0.CreateRef();
    }

    protected override void Dispose(bool disposing)
    {
        DisposableUtil.Free(ref this.factory, disposing);
        DisposableUtil.Free(ref this.target, disposing);
        DisposableUtil.Free(ref this.frame0, disposing);

        base.Dispose(disposing);
    }

    protected IBitmapEncoder Target => this.target;

    protected IBitmapFrameEncode Frame0 => this.frame0;

    protected IImagingComponentFactory Factory => this.factory;

    protected void WriteIptcPropertyItems(IEnumerable<IptcPropertyItem> iptcPropertyItems, IMetadataWriter destination, object destinationId)
    {
        IImagingComponentFactory factory = this.Factory;
        using IMetadataWriter iptcMetadataWriter = factory.CreateMetadataWriter(MetadataFormats.Iptc, VendorIDs.Microsoft);

        foreach (IptcPropertyItem iptcPropertyItem in iptcPropertyItems)
        {
            object setValueObject = iptcPropertyItem.Key.SetValueObject;
            IptcValue iptcValue = iptcPropertyItem.Value;

            // String arrays are flattened into one comma-joined string, for example "a","b"
            // becomes "a,b". Every other value type is passed through as its SetValueObject.
            if (iptcValue.Type == IptcValueType.StringArray)
            {
                IptcStringArrayValue stringArrayValue = (IptcStringArrayValue)iptcValue;
                string str = string.Join(',', stringArrayValue.Value);
                iptcMetadataWriter.SetValue(null, setValueObject, str);
            }
            else
            {
                // If the writer rejects a value's size with PropertySizeException, that item is
                // dropped and the loop goes on with the remaining items.
                try
                {
                    iptcMetadataWriter.SetValue(null, setValueObject, iptcValue.SetValueObject);
                }
                catch (PropertySizeException)
                {
                }
            }
        }

        // The IPTC writer is attached only after all items have been set. The local writer is then
        // disposed by its using declaration.
        destination.SetValue(null, destinationId, iptcMetadataWriter);
    }
}
