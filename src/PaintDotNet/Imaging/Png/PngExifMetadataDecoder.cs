/*
 * Reads EXIF-style property items from the first frame of a PNG decoder, drawn from three places
 * in a fixed order: an eXIf chunk, text chunks whose keywords map to EXIF paths, and the frame's
 * color contexts converted to property items. The eXIf chunk is found by serializing each metadata
 * reader of the frame as a PNG chunk and checking its type bytes. Because enumeration is an
 * iterator, nothing is read until a caller enumerates, and frames after the first are never looked
 * at.
 */
using PaintDotNet.ComponentModel;
using System;
using System.Buffers;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Imaging.Png;

internal sealed class PngExifMetadataDecoder
    : ExifMetadataDecoder
{
    private IImagingComponentFactory factory;

    public PngExifMetadataDecoder(IBitmapDecoder source)
        : base(source)
    {
        this.factory = ImagingFactory.Instance.CreateRef<IImagingComponentFactory>();
    }

    protected override void Dispose(bool disposing)
    {
        this.factory.DisposeAndSetToNull();
        base.Dispose(disposing);
    }

    protected override IEnumerable<ExifPropertyItem> EnumerateExifPropertyItems()
    {
        // A decoder with no frames, or whose first frame has no metadata, yields nothing at all.
        if (this.Source.Frames.Count >= 1)
        {
            if (this.Source.Frames[0].Metadata is null)
            {
                yield break;
            }

            IBitmapFrameDecode frame0 = this.Source.Frames[0];

            if (frame0.Metadata is not null
                && TryGetExifData(frame0, out Stream? exifData))
            {
                foreach (ExifPropertyItem propertyItem in ExifBlobDecoder.Decode(exifData))
                {
                    if (ShouldIncludeExifPropertyItem(propertyItem))
                    {
                        yield return propertyItem;
                    }
                }
            }

            foreach (var entry in PngMetadataHelpers.EnumerateTextChunks(frame0))
            {
                string keyword = entry.Item1;
                string text = entry.Item2;

                // The XMP text chunk is skipped before the lookup, and the lookup ignores case, so
                // a chunk keyed "author" or "AUTHOR" both become the Artist item with its text
                // stored as UTF-8.
                if (!keyword.Equals("XML:com.adobe.xmp", StringComparison.OrdinalIgnoreCase)
                    && PngExifMetadataMapping.TryGetExifPropertyPath(keyword, out var propertyPath))
                {
                    ExifValue value = ExifConverter.EncodeUtf8(text);
                    ExifPropertyItem propertyItem = new(propertyPath, value);
                    yield return propertyItem;
                }
            }

            IReadOnlyList<IColorContext> colorContexts;
            // Reading the color contexts can throw; non-critical failures are treated as having
            // none, so the items already yielded are not lost.
            try
            {
                colorContexts = frame0.ColorContexts;
            }
            catch (Exception ex)
            {
                if (ex.IsCriticalException())
                {
                    throw;
                }

                colorContexts = [];
            }

            if (colorContexts.Any())
            {
                foreach (ExifPropertyItem propertyItem in ColorContextUtil.ConvertToExifPropertyItems(colorContexts))
                {
                    yield return propertyItem;
                }
            }
        }
    }

    /// <summary>
    /// Tries each reader of the frame's block reader in turn, and the first one that serializes to
    /// an eXIf chunk wins; a frame without a block reader gives false.
    /// </summary>
    private static bool TryGetExifData(
        IBitmapFrameDecode frame,
        [NotNullWhen(true)] out Stream? exifData)
    {
        using (IMetadataBlockReader? blockReader = frame.TryCreateRef<IMetadataBlockReader>())
        {
            if (blockReader is not null)
            {
                foreach (IMetadataReader reader in blockReader.EnumerateReaders())
                {
                    exifData = TryGetExifData(reader);
                    if (exifData is not null)
                    {
                        return true;
                    }
                }
            }

            exifData = null;
            return false;
        }
    }

    /// <summary>
    /// The serialized form is a PNG chunk: a 4-byte big-endian data length, a 4-byte type, then the
    /// data; only when the type is eXIf is a stream over the data returned, otherwise null.
    /// </summary>
    private static Stream? TryGetExifData(IMetadataReader writer)
    {
        byte[] buffer;
        int length;

        // Serialize into a byte[] and then parse that directly
        using (MemoryStream ms = new())
        {
            writer.SerializeMetadataContent(ms, ContainerFormats.Png);
            // GetBuffer hands back the stream's own array, which may be longer than what was
            // written, so only the first Length bytes are treated as valid.
            buffer = ms.GetBuffer();
            length = checked((int)ms.Length);
        }

        // At least the 8 header bytes plus one data byte are needed, so a chunk with empty data is
        // not returned.
        if (length > 8)
        {
            ReadOnlySpan<byte> bytes = buffer.AsSpan(0, length);
            int chunkLength = checked((int)BinaryPrimitives.ReadUInt32BigEndian(bytes));
            ReadOnlySpan<byte> chunkType = bytes.Slice(4, 4);

            if (chunkType.SequenceEqual("eXIf"u8))
            {
                // Wraps the same array without copying; for a length field of 00 00 01 00 the
                // stream covers 256 bytes starting at offset 8, past the length and type.
                return new MemoryStream(buffer, 8, chunkLength);
            }
        }

        return null;
    }
}
