/*
 * Writes an XMP packet into the first frame of a PNG as one iTXt text chunk: a metadata writer is
 * filled with the keyword and the packet text, then attached to the frame's metadata block.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;
using PaintDotNet.SystemLayer;

namespace PaintDotNet.Data
{
    internal sealed class PngXmpEncoder
        : XmpEncoder
    {
        public PngXmpEncoder(IBitmapEncoder target, IBitmapFrameEncode frame0)
            : base(target, frame0)
        {
        }

        public override void CommitXmpPacket(XmpPacket xmpPacket)
        {
            using (IMetadataBlockWriter iTXtWriter = Frame0.CreateRef<IMetadataBlockWriter>())
            {
                using (IMetadataWriter iTXtEntryWriter = Factory.CreateMetadataWriter(MetadataFormats.Chunk_iTXt, VendorIDs.MicrosoftBuiltIn))
                {
                    // The keyword is passed as a char array rather than a string, and it marks the
                    // chunk as carrying XMP.
                    iTXtEntryWriter.SetValue(null, "Keyword", "XML:com.adobe.xmp".ToCharArray());

                    // this "no string wrapper" style will do: https://www.w3.org/TR/2003/CR-PNG-20031104/#11iTXt
                    string xmpString = xmpPacket.ToString(XmpPacketWrapperType.PartialXmp);
                    iTXtEntryWriter.SetValue(null, "TextEntry", xmpString);

                    // The entry reaches the frame only once it is added here, before both using
                    // blocks dispose their writers.
                    iTXtWriter.AddWriter(iTXtEntryWriter);
                }
            }
        }
    }
}
