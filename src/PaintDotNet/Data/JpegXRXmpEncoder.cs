/*
 * Stores an XMP packet in a JPEG XR encoder's first frame by finding that frame's Adobe-compatible
 * metadata block writer and setting the packet there as a value.
 */
using System.Linq;
using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;

namespace PaintDotNet.Data;

internal sealed class JpegXRXmpEncoder
    : XmpEncoder
{
    public JpegXRXmpEncoder(IBitmapEncoder target, IBitmapFrameEncode frame0)
        : base(target, frame0)
    {
    }

    public override void CommitXmpPacket(XmpPacket xmpPacket)
    {
        using (var frameWriter = Frame0.CreateRef<IMetadataBlockWriter>())
        {
            // Writers with null type info never match, and First throws if no writer matches.
            using (var targetWriter = frameWriter.FindWriters(bw => bw.TypeInfo?.CompatibleVendor == MetadataTypeInfoVendor.Adobe).First())
            {
                using (var xmpWriter = xmpPacket.ToMetadataWriter())
                {
                    targetWriter.SetValue(null, 700, xmpWriter);
                }
            }
        }
    }
}
