/*
 * Base for IPTC encoders. It holds references to the target encoder, frame 0 and an imaging
 * factory. WriteIptcPropertyItems builds one IPTC writer from a set of property items and attaches
 * it to a destination writer. Subclasses decide where that destination is placed.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;
using PaintDotNet.Imaging;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PaintDotNet.Data
{
    internal abstract class IptcEncoder
        : Disposable, IIptcEncoder
    {
        private IImagingComponentFactory factory;
        private IBitmapEncoder target;
        private IBitmapFrameEncode frame0;

        public abstract void CommitIptcPropertyItems(IReadOnlyList<IptcPropertyItem> iptcPropertyItems);

        public IptcEncoder(IBitmapEncoder target, IBitmapFrameEncode frame0)
        {
            // Both arguments are checked before any reference is taken, so a null argument throws
            // before anything has to be released.
            Validate.Begin()
                .IsNotNull(target, nameof(target))
                .IsNotNull(frame0, nameof(frame0))
                .Check();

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

        /// <summary>
        /// Each item is written under its key's SetValueObject. String arrays are joined with
        /// commas, for example ["a", "b"] becomes "a,b".
        /// </summary>
        protected void WriteIptcPropertyItems(IEnumerable<IptcPropertyItem> iptcPropertyItems, IMetadataWriter destination, object destinationId)
        {
            using (IMetadataWriter writer = this.Factory.CreateMetadataWriter(MetadataFormats.Iptc, VendorIDs.MicrosoftBuiltIn))
            {
                foreach (IptcPropertyItem iptcPropertyItem in iptcPropertyItems)
                {
                    object id = iptcPropertyItem.Key.SetValueObject;
                    IptcValue iptcValue = iptcPropertyItem.Value;

                    if (iptcValue.Type == IptcValueType.StringArray)
                    {
                        IptcStringArrayValue iptcStringArrayValue = (IptcStringArrayValue)iptcValue;
                        string combinedString = string.Join(',', iptcStringArrayValue.Value);
                        writer.SetValue(id, combinedString);
                    }
                    else
                    {
                        // Prevent a value of the wrong size from short-circuiting the entire set of metadata
                        try
                        {
                            // A PropertySizeException skips only this item, and the remaining
                            // items are still written.
                            writer.SetValue(id, iptcValue.SetValueObject);
                        }
                        catch (PropertySizeException)
                        {
                        }
                    }
                }

                // The IPTC writer is attached only after every item has been set, and it is
                // disposed when the using block ends.
                destination.SetValue(destinationId, writer);
            }
        }
    }
}
