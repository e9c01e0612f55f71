/*
 * Writes an XMP packet into frame 0 of a PNG encoder as an iTXt chunk, built with the factory
 * inherited from XmpEncoder and added to the frame's metadata block writer.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;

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
            using var mbw = this.Frame0.CreateRef<IMetadataBlockWriter>();
            var factory = this.Factory;
            using var iTXtEntry = factory.CreateMetadataWriter(MetadataFormats.Chunk_iTXt, VendorIDs.MicrosoftBuiltIn, 0);

            // Writing the version-currency "keyword" is required by the spec, not optional!
            // https://www.w3.org/TR/png-3/#11keywords
            iTXtEntry.SetValue(null!, "Keyword", "XML:com.adobe.xmp".ToCharArray());

            string packetString = xmpPacket.ToString(XmpPacketWrapperType.ReadOnly);
            iTXtEntry.SetValue(null!, "TextEntry", packetString);

            // The chunk only becomes part of the frame once it is added to the block writer; the
            // usings then drop this method's own references.
            mbw.AddWriter(iTXtEntry);
        }
    }
}
