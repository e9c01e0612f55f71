/*
 * Finds and loads the XMP packet of an image's first frame. The constructor stores a bitmap
 * decoder, and TryGetXmpPacket walks a lazily produced sequence of candidate metadata readers from
 * GetXmpMetadataReaders, returning the first packet that XmpPacket.TryLoad accepts. To be a
 * candidate, a reader must be the "/xmp" child of the frame's first metadata block, must be a
 * query reader, and must carry the Microsoft vendor GUID and the XMP format GUID.
 */
using PaintDotNet.Collections;
using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;
using PaintDotNet.Imaging;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace PaintDotNet.Imaging;

internal sealed class XmpMetadataDecoder
    : Disposable,
    IXmpMetadataDecoder
{
    private IImagingComponentFactory wicFactory;
    private IBitmapDecoder decoder;

    public XmpMetadataDecoder(IBitmapDecoder source)
    {
        this.wicFactory = ImagingFactory.Instance.CreateRef<IImagingComponentFactory>();
        // The source is stored as given, without CreateRef, and Dispose frees it, so this instance
        // ends up releasing the caller's reference.
        this.decoder = Validate.IsNotNull(source, nameof(source));
    }

    protected override void Dispose(bool disposing)
    {
        DisposableUtil.Free(ref this.wicFactory, disposing);
        DisposableUtil.Free(ref this.decoder, disposing);
        base.Dispose(disposing);
    }

    public XmpPacket? TryGetXmpPacket()
    {
        // Returning from inside the loop ends the lazy enumeration early, which disposes the
        // iterator and the metadata block reader it holds.
        foreach (IMetadataReader reader in GetXmpMetadataReaders())
        {
            XmpPacket? xmpPacket = XmpPacket.TryLoad(reader);
            
            if (xmpPacket is not null)
            {
                return xmpPacket;
            }
        }

        return null;
    }

    private IEnumerable<IMetadataReader> GetXmpMetadataReaders()
    {
        return GetXmpMetadataReaders(this.decoder.Frames[0]);
    }

    private static IEnumerable<IMetadataReader> GetXmpMetadataReaders(
        IBitmapFrameDecode frameDecode)
    {
        using IMetadataBlockReader metadataBlockReader = frameDecode.CreateRef().CastOrThrow<IBitmapFrameDecode, IMetadataBlockReader>();
        // Only one reader is ever pushed, so the loop below runs at most once, and a candidate
        // that fails any check makes the sequence empty.
        Deque<IMetadataReader> stack = new Deque<IMetadataReader>();

        stack.PushBack(metadataBlockReader.GetReaderByIndex(0));

        while (stack.TryPopBack(out IMetadataReader? topLevelReader))
        {
            string xmpSubReaderLookup = "/xmp";
            IMetadataReader xmpBlockReader = topLevelReader.GetMetadataByName(xmpSubReaderLookup);
            string? fixedSchema = xmpBlockReader.FixedSchema;

            // ensure it's the right type of reader: IMetadataQueryReader
            if (xmpBlockReader is not IMetadataQueryReader xmpQueryReader)
            {
                continue;
            }

            // only xpacket blocks should be a part of this decoder
            if (!PropertySystem.Utility.PSStringComparer.GuidStyle.Equals(
                xmpBlockReader.Vendor,
                WICConstants.GUIDVendorMicrosoft))
            {
                continue;
            }

            // Schema GUIDs are compared as strings with the GUID-style comparer, and any nonzero
            // result skips the reader.
            if (0 != PropertySystem.Utility.PSStringComparer.GuidStyle.Compare(
                fixedSchema,
                WICConstants.GUIDMetadataFormatXMP))
            {
                continue;
            }

            yield return (IMetadataReader)xmpQueryReader;
        }
    }
}
