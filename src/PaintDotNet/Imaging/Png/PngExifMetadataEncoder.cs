/*
 * Writes a list of property items into the first frame of a PNG encoder in three stages. Items
 * that convert to an ICC profile, directly or as an sRGB EXIF color space, are gathered as color
 * contexts, and every other item is tried as a PNG text chunk. If any contexts were gathered, a
 * cICP chunk is written for the preferred one and the contexts are set on the frame and then
 * released. Last, the whole list is encoded as an EXIF blob and added as a raw eXIf chunk through
 * the frame's block writer. The encoder, frame and factory references are taken in the constructor
 * and released in Dispose.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.Linq;

namespace PaintDotNet.Imaging.Png;

internal sealed class PngExifMetadataEncoder
    : Disposable,
    IExifMetadataEncoder
{
    private IBitmapEncoder target;
    private IBitmapFrameEncode frame0;
    private IImagingComponentFactory factory;

    public PngExifMetadataEncoder(IBitmapEncoder target, IBitmapFrameEncode frame0)
    {
        this.target = target.CreateRef();
        this.frame0 = frame0.CreateRef();
        this.factory = ImagingFactory.Instance.CreateRef<IImagingComponentFactory>();
    }

    protected override void Dispose(bool disposing)
    {
        this.target.DisposeAndSetToNull();
        this.frame0.DisposeAndSetToNull();
        this.factory.DisposeAndSetToNull();
        base.Dispose(disposing);
    }

    /// <summary>
    /// Does nothing when the frame has no metadata or the list is null; an empty list adds no color
    /// contexts and no eXIf chunk.
    /// </summary>
    public void CommitExifPropertyItems(IReadOnlyList<ExifPropertyItem>? propertyItems)
    {
        if (frame0.Metadata is null || propertyItems is null)
        {
            return;
        }

        // Always try for color contexts first because ones found later in the
        // collection can blow away ones that we added earlier
        List<IColorContext> colorContexts = [];
        foreach (ExifPropertyItem propertyItem in propertyItems)
        {
            if (propertyItem is null)
            {
                continue;
            }

            // The converted context is disposed when this block ends, so a profile is kept through
            // CreateRef to give the list its own reference.
            using (IColorContext? colorContext = ColorContextUtil.TryConvertFromExifPropertyItem(propertyItem))
            {
                if (colorContext is not null && colorContext.Type == ColorContextType.Profile)
                {
                    colorContexts.Add(colorContext.CreateRef());
                    continue;
                }
                else if (colorContext is not null
                    && colorContext.Type == ColorContextType.ExifColorSpace
                    && colorContext.ExifColorSpace == ExifColorSpace.Srgb)
                {
                    try
                    {
                        // The converted profile goes into the list as is and is freed with the
                        // rest of the list later.
                        IColorContext srgbProfile = colorContext.AsOrToProfile();

                        colorContexts.Add(srgbProfile);
                        continue;
                    }
                    catch (Exception ex)
                    {
                        // Something abnormal occurred, just skip it. We don't want this to cause
                        // the entire file write to fail.
                        if (ex.IsCriticalException())
                        {
                            throw;
                        }

                        continue;
                    }
                }

                // If we got here we couldn't convert the color context from EXIF to WIC.
                // So just make sure we write it out as EXIF (to preserve it) and hope for the best.
                TryCommitAsNativePngMetadata(propertyItem);
            }
        }

        if (colorContexts.Any())
        {
            // iCCP overrides cICP, so just be sure we don't blow away the cICP we had.
            TryCommitCicpColorSpace(colorContexts);

            try
            {
                // A non-critical failure here is swallowed, and the finally block frees the
                // contexts whether or not this succeeds.
                frame0.SetColorContexts(colorContexts);
            }
            catch (Exception ex)
            {
                if (ex.IsCriticalException())
                {
                    throw;
                }

                // fall through
            }
            finally
            {
                DisposableUtil.FreeContents<IColorContext>(colorContexts);
            }
        }

        // Now write out all of the EXIF metadata.
        // WIC doesn't have any support for writing this natively.
        if (propertyItems.Count > 0)
        {
            using IMetadataBlockWriter blockWriter = frame0.CreateRef<IMetadataBlockWriter>();
            using IMetadataWriter exifChunkWriter = factory.CreateMetadataWriter(
                MetadataFormats.Unknown,
                VendorIDs.Microsoft,
                MetadataCreationOptions.None);

            // Built from the full list, so items already written as text chunks or color contexts
            // also appear in the EXIF blob.
            byte[] pngExifChunk = CreatePngExifChunk(propertyItems);
            // The blob already carries the chunk's length and type header, and no CRC is appended
            // here.
            exifChunkWriter.SetValue(
                VariantEmpty.Instance,
                VariantEmpty.Instance,
                new VariantBlob(pngExifChunk));

            blockWriter.AddWriter(exifChunkWriter);
        }
    }

    private bool TryCommitAsNativePngMetadata(ExifPropertyItem propertyItem)
    {
        if (frame0.Metadata is null)
        {
            return false;
        }

        // Short-circuits: it succeeds only if the path has a text keyword, the value decodes to a
        // variant, and the text chunk is added.
        return PngExifMetadataMapping.TryGetPngTextChunkKeywordName(propertyItem.Path, out string? pngTextKeyword)
            && ExifConverter.TryDecodeToVariant(propertyItem.Value, out object? value)
            && PngMetadataHelpers.TryAddTextChunk(this.factory, frame0, pngTextKeyword, value);
    }

    /// <summary>
    /// Lays out the big-endian data length, the type "eXIf", then the encoded data, with no CRC; a
    /// 100-byte blob gives a 108-byte array starting 00 00 00 64.
    /// </summary>
    private static byte[] CreatePngExifChunk(IReadOnlyList<ExifPropertyItem> propertyItems)
    {
        ReadOnlySpan<byte> exifChunkData = new ExifBlobEncoder(propertyItems).Encode();
        byte[] chunk = new byte[checked(8 + exifChunkData.Length)];
        var span = chunk.AsSpan();

        BinaryPrimitives.WriteUInt32BigEndian(span, (uint)exifChunkData.Length);
        "eXIf"u8.CopyTo(span.Slice(4));

        exifChunkData.CopyTo(span.Slice(8));

        return chunk;
    }

    /// <summary>
    /// Returns false when there is no preferred context, it has no exact cICP equivalent, or the
    /// lookup throws a non-critical error. Returns true when the color space is sRGB, in which case
    /// nothing is written, or once the chunk writer is added.
    /// </summary>
    private bool TryCommitCicpColorSpace(IReadOnlyList<IColorContext> colorContexts)
    {
        CicpColorSpace cicpColorSpace = default;

        try
        {
            using (IColorContext? preferred = colorContexts.GetPreferredColorContext())
            {
                if (preferred is null
                    || !preferred.TryGetCicpColorSpaceExact(out cicpColorSpace))
                {
                    return false;
                }
            }
        }
        catch (Exception ex)
        {
            if (ex.IsCriticalException())
            {
                throw;
            }

            return false;
        }

        // sRGB is redundant with implicit defaults.
        if (cicpColorSpace == CicpColorSpaces.Srgb)
        {
            return true;
        }

        using IMetadataBlockWriter blockWriter = frame0.CreateRef<IMetadataBlockWriter>();
        using IMetadataWriter cicpChunkWriter = factory.CreateMetadataWriter(
            MetadataFormats.Unknown,
            VendorIDs.Microsoft,
            MetadataCreationOptions.None);

        byte[] pngCicpChunk = CreatePngCicpChunk(cicpColorSpace);
        cicpChunkWriter.SetValue(
            VariantEmpty.Instance,
            VariantEmpty.Instance,
            new VariantBlob(pngCicpChunk));

        blockWriter.AddWriter(cicpChunkWriter);
        return true;
    }

    /// <summary>
    /// Produces 12 bytes: the length 4, the type "cICP", and the four bytes written by WriteTo.
    /// </summary>
    private static byte[] CreatePngCicpChunk(CicpColorSpace cicpColorSpace)
    {
        const int PayloadSize = 4;
        byte[] chunk = new byte[8 + PayloadSize];

        var span = chunk.AsSpan();
        BinaryPrimitives.WriteUInt32BigEndian(span, PayloadSize);
        "cICP"u8.CopyTo(span.Slice(4));
        cicpColorSpace.WriteTo(span.Slice(8, PayloadSize));

        return chunk;
    }
}
