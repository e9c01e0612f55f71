/*
 * Embeds an ICC color profile into a BMP that is already fully written to the stream, by rewriting
 * the stream in place. AddExifPropertyItem collects color contexts from EXIF items, and Commit
 * picks one. If the chosen context is not sRGB, Commit upgrades a smaller info header to a V5
 * header, shifts the color table and pixel data to make room, and writes the profile just before
 * the pixel data. Commit and InsertZerosAt both restore the stream position they found.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CommunityToolkit.HighPerformance;
using PaintDotNet.Imaging;
using PaintDotNet.IO;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Data;

internal sealed class BmpRawMetadataEncoder
    : IMetadataEncoder
{
    private const uint LcsSrgb = 0x73524742;
    private const uint ProfileEmbedded = 0x4D424544;
    private const uint LcsGmImages = 4;

    private readonly Stream stream;
    /// <summary>
    /// Filled by AddExifPropertyItem in call order; Commit chooses among them, and an empty list
    /// leaves the file untouched.
    /// </summary>
    private readonly List<IColorContext> colorContexts = [];

    public BmpRawMetadataEncoder(Stream stream)
    {
        this.stream = stream;
    }

    public void AddExifPropertyItem(ExifPropertyItem propertyItem)
    {
        var colorContext = ColorContextUtil.TryConvertFromExifPropertyItem(propertyItem);

        if (colorContext is not null)
        {
            this.colorContexts.Add(colorContext);
        }
    }

    public void AddIptcPropertyItem(IptcPropertyItem propertyItem)
    {
    }

    public void SetXmpPacket(XmpPacket xmpPacket)
    {
    }

    public unsafe void Commit()
    {
        var originalPosition = this.stream.Position;

        try
        {
            // EXIF color-space contexts other than sRGB are dropped before choosing, and the pick
            // is passed through AsOrToProfile so profile bytes can be taken from it.
            var colorContext = this.colorContexts
                .Where(cc => cc.Type != ColorContextType.ExifColorSpace || cc.ExifColorSpace == ExifColorSpace.Srgb)
                .GetPreferredColorContext()?
                .AsOrToProfile();

            // An sRGB result needs no embedded profile, so the file stays as written.
            if (colorContext is null
                || colorContext.IsDefinitelySrgb())
            {
                return;
            }

            var profileBytes = colorContext.GetProfileBytes();

            // BMP sizes and offsets are 32-bit, so a result that can't fit is skipped rather than
            // written.
            if (this.stream.Length + profileBytes.Length > uint.MaxValue)
            {
                return;
            }

            this.stream.Position = 0;

            if (!this.stream.TryReadValue<BITMAPFILEHEADER>(out var oldFileHeader))
            {
                return;
            }

            var infoHeaderPosition = this.stream.Position;

            if (!this.stream.TryReadValue<BITMAPINFOHEADER>(out var infoHeader))
            {
                return;
            }

            var newNumBitmapBits = infoHeader.biBitCount;

            if (newNumBitmapBits is not (1 or 4 or 8 or 24 or 32))
            {
                // Don't support encoding of ICC profiles for 16-bit BMP data at this time.
                return;
            }

            // Example: a 40-byte header at offset 14 with a 1024-byte color table (bfOffBits 1078)
            // and a 3000-byte profile gets 124 - 40 + 3000 = 3084 zero bytes inserted after the
            // old header.
            if (infoHeader.biSize < sizeof(BITMAPV5HEADER))
            {
                // Convert the file to use a V5 header.
                var insertedBytes = sizeof(BITMAPV5HEADER) - checked((int)infoHeader.biSize) + profileBytes.Length;
                var newFileSize = this.stream.Length + insertedBytes;

                if (newFileSize > uint.MaxValue)
                {
                    return;
                }

                InsertZerosAt(this.stream, infoHeaderPosition + infoHeader.biSize, insertedBytes);

                // The color table lies between the old header and the pixel data. After the insert
                // it sits 3084 bytes further on, and it is copied back to follow the 124-byte
                // header directly, which leaves the profile gap right before the pixels.
                var colorTableLength = checked((int)(oldFileHeader.bfOffBits - infoHeaderPosition - infoHeader.biSize));

                if (colorTableLength > 0)
                {
                    var buffer = System.Buffers.ArrayPool<byte>.Shared.Rent(colorTableLength);

                    this.stream.Position = infoHeaderPosition + infoHeader.biSize + insertedBytes;
                    this.stream.ReadExactly(buffer, 0, colorTableLength);

                    this.stream.Position = infoHeaderPosition + sizeof(BITMAPV5HEADER);
                    this.stream.Write(buffer, 0, colorTableLength);

                    System.Buffers.ArrayPool<byte>.Shared.Return(buffer);
                }

                // fileHeader is a ref alias of oldFileHeader, so these edits also update
                // oldFileHeader, which the shared V5 step below builds on.
                ref var fileHeader = ref oldFileHeader;
                fileHeader.bfSize = checked((uint)newFileSize);
                // In the example, bfOffBits becomes 1078 + 84 + 3000 = 4162, while bfSize grows by
                // the full 3084 bytes.
                fileHeader.bfOffBits = checked((uint)(oldFileHeader.bfOffBits + (sizeof(BITMAPV5HEADER) - infoHeader.biSize) + profileBytes.Length));

                this.stream.Position = 0;
                this.stream.WriteValue(fileHeader);
                oldFileHeader = fileHeader;

                var newInfoHeader = default(BITMAPV5HEADER);
                // Copies the old header's bytes over the start of a zeroed V5 header, so the
                // shared fields carry over and the V5-only fields start at zero.
                new ReadOnlySpan<BITMAPINFOHEADER>(ref infoHeader).AsBytes().CopyTo(new Span<BITMAPV5HEADER>(ref newInfoHeader).AsBytes());
                newInfoHeader.bV5Size = (uint)sizeof(BITMAPV5HEADER);
                if (newNumBitmapBits is 24 or 32)
                {
                    // The bmp normally defaults to BGR, so provide a native mask override
                    newInfoHeader.bV5RedMask = 0x00FF0000;
                    newInfoHeader.bV5GreenMask = 0x0000FF00;
                    newInfoHeader.bV5BlueMask = 0x000000FF;
                    newInfoHeader.bV5AlphaMask = 0x00000000;
                }
                newInfoHeader.bV5CSType = LcsSrgb;
                newInfoHeader.bV5Intent = LcsGmImages;
                // The profile ends where the pixel data begins: 4162 - 3000 - 14 = 1148 bytes
                // after the header start, just past the moved color table. The reserved space
                // already equals the profile size, so the later step inserts nothing.
                newInfoHeader.bV5ProfileData = checked((uint)(oldFileHeader.bfOffBits - profileBytes.Length - infoHeaderPosition));
                newInfoHeader.bV5ProfileSize = checked((uint)profileBytes.Length);

                this.stream.Position = infoHeaderPosition;
                this.stream.WriteValue(newInfoHeader);
            }

            // Both paths now have a V5 header, and re-reading it lets the same code replace an
            // existing profile of any size.
            this.stream.Position = infoHeaderPosition;

            if (!this.stream.TryReadValue<BITMAPV5HEADER>(out var infoHeaderV5))
            {
                return;
            }

            if (infoHeaderV5.bV5Size < sizeof(BITMAPV5HEADER))
            {
                throw new InternalErrorException();
            }

            // Positive when the new profile is larger than the recorded one, negative when
            // smaller, and zero after a fresh conversion; e.g. replacing a 500-byte profile with a
            // 3000-byte one gives 2500.
            var sizeDelta = checked((int)(profileBytes.Length - infoHeaderV5.bV5ProfileSize));

            ref var newFileHeader = ref oldFileHeader;
            newFileHeader.bfSize = checked((uint)this.stream.Length);
            newFileHeader.bfOffBits = checked((uint)(oldFileHeader.bfOffBits + sizeDelta));

            this.stream.Position = 0;
            this.stream.WriteValue(newFileHeader);

            // Grows or shrinks the area ending at the old pixel-data offset by sizeDelta, moving
            // the pixel data with it, so the profile slot before the pixels fits exactly.
            InsertZerosAt(this.stream, newFileHeader.bfOffBits - sizeDelta, sizeDelta);

            ref var newInfoHeaderV5 = ref infoHeaderV5;
            newInfoHeaderV5.bV5CSType = ProfileEmbedded;
            newInfoHeaderV5.bV5ProfileData = checked((uint)(newFileHeader.bfOffBits - profileBytes.Length - infoHeaderPosition));
            newInfoHeaderV5.bV5ProfileSize = checked((uint)profileBytes.Length);

            this.stream.Position = infoHeaderPosition;
            this.stream.WriteValue(newInfoHeaderV5);

            // The offset is relative to the info header, matching how BmpRawMetadataDecoder
            // resolves it.
            this.stream.Position = infoHeaderPosition + newInfoHeaderV5.bV5ProfileData;
            this.stream.Write(profileBytes.Span);
        }
        finally
        {
            this.stream.Position = originalPosition;
        }
    }

    /// <summary>
    /// Shifts everything from startPosition to the end forward by count bytes and fills the gap
    /// with zeros; a negative count removes the -count bytes before startPosition instead. The
    /// caller's position is kept.
    /// </summary>
    private static void InsertZerosAt(Stream stream, long startPosition, long count)
    {
        if (count == 0)
        {
            return;
        }

        var originalPosition = stream.Position;

        try
        {
            stream.Position = startPosition;
            // The buffer is capped at 64 KiB, or at the bytes after startPosition if fewer, and
            // serves both for moving data and as the source of zeros.
            var buffer = System.Buffers.ArrayPool<byte>.Shared.Rent(checked((int)Math.Min(stream.Length - startPosition, 64 << 10)));
            var bufferSpan = buffer.AsSpan();

            if (count < 0)
            {
                // Shrinking copies forwards so that no block is overwritten before it has been
                // moved, then truncates the stream.
                var readPos = startPosition;

                while (readPos < stream.Length)
                {
                    var blockLength = checked((int)Math.Min(stream.Length - readPos, buffer.Length));

                    stream.Position = readPos;
                    stream.ReadExactly(bufferSpan[..blockLength]);

                    stream.Position = readPos + count;
                    stream.Write(bufferSpan[..blockLength]);

                    readPos += blockLength;
                }

                stream.SetLength(stream.Length + count);
                System.Buffers.ArrayPool<byte>.Shared.Return(buffer);
                return;
            }

            {
                // Growing copies backwards from the end so that each block is read before a
                // shifted write can overlap it; e.g. inserting 100 bytes at 1000 in a 5000-byte
                // stream moves bytes 1000..4999 to 1100..5099.
                var pos = stream.Length;

                while (pos > startPosition)
                {
                    var blockLength = checked((int)Math.Min(pos - startPosition, buffer.Length));

                    var readPos = pos - blockLength;
                    stream.Position = readPos;

                    stream.ReadExactly(bufferSpan[..blockLength]);

                    var writePos = readPos + count;
                    stream.Position = writePos;

                    stream.Write(bufferSpan[..blockLength]);

                    pos -= blockLength;
                }
            }

            // Cleared so the same buffer can fill the gap from startPosition to startPosition +
            // count with zeros.
            bufferSpan.Clear();
            stream.Position = startPosition;
            {
                while (stream.Position < startPosition + count)
                {
                    var blockLength = checked((int)Math.Min((startPosition + count) - stream.Position, buffer.Length));
                    stream.Write(bufferSpan[..blockLength]);
                }
            }

            System.Buffers.ArrayPool<byte>.Shared.Return(buffer);
        }
        finally
        {
            stream.Position = originalPosition;
        }
    }

    public void Dispose()
    {
    }
}
